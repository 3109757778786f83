/*
 * Inspector wrapper that builds an OnAppResumedManually over the assigned lifecycle monitor
 * component, keeping the default resolution code 0.
 */
using ConditionsV2;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnAppResumedManuallyConditionBehaviour : AbstractActiveConditionBehaviour<OnAppResumedManually>
    {
        [SerializeField] private AbstractBackgroundedMonitorBehaviour _lifecycleMonitor;

        protected override IActiveCondition GetCondition()
        {
            return new OnAppResumedManually(_lifecycleMonitor);
        }
    }
}
