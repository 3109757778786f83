/*
 * Inspector wrapper that builds an OnAppResumed over the assigned lifecycle monitor component,
 * with resolution code 0.
 */
using ConditionsV2;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnAppResumedConditionBehaviour : AbstractActiveConditionBehaviour<OnAppResumed>
    {
        [SerializeField] private AbstractBackgroundedMonitorBehaviour _lifecycleMonitor;

        protected override IActiveCondition GetCondition()
        {
            return new OnAppResumed(_lifecycleMonitor);
        }
    }
}
