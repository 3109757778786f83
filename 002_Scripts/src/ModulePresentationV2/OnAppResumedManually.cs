/*
 * Active condition that evaluates each time the lifecycle monitor raises ManuallyUnBackgrounded,
 * an event separate from the UnBackgrounded used by OnAppResumed. The constructor subscribes, so
 * the monitor must be non-null there, and CleanupConditions unsubscribes.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnAppResumedManually : AbstractActiveCondition
    {
        private IBackgroundedMonitor _lifecycleMonitor;
        public OnAppResumedManually(IBackgroundedMonitor lifecycleMonitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _lifecycleMonitor = lifecycleMonitor;
            _lifecycleMonitor.ManuallyUnBackgrounded += HandleManuallyUnBackgrounded;
        }

        private void HandleManuallyUnBackgrounded(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_lifecycleMonitor != null)
            {
                _lifecycleMonitor.ManuallyUnBackgrounded -= HandleManuallyUnBackgrounded;
            }
        }
    }
}
