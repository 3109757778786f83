/*
 * Active condition that evaluates each time the lifecycle monitor raises UnBackgrounded, with its
 * resolution code going to the base. It subscribes in the constructor, which therefore needs a
 * non-null monitor, and unsubscribes in CleanupConditions.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnAppResumed : AbstractActiveCondition
    {
        private IBackgroundedMonitor _lifecycleMonitor;
        public OnAppResumed(IBackgroundedMonitor lifecycleMonitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _lifecycleMonitor = lifecycleMonitor;
            _lifecycleMonitor.UnBackgrounded += HandleUnBackgrounded;
        }

        private void HandleUnBackgrounded(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_lifecycleMonitor != null)
            {
                _lifecycleMonitor.UnBackgrounded -= HandleUnBackgrounded;
            }
        }
    }
}
