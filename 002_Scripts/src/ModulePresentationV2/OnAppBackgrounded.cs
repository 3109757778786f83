/*
 * Active condition that evaluates each time the lifecycle monitor raises Backgrounded, passing its
 * resolution code to the base. The monitor is hooked in the constructor, so it must be non-null
 * then, and CleanupConditions unhooks it.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnAppBackgrounded : AbstractActiveCondition
    {
        private IBackgroundedMonitor _lifecycleMonitor;
        public OnAppBackgrounded(IBackgroundedMonitor lifecycleMonitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _lifecycleMonitor = lifecycleMonitor;
            _lifecycleMonitor.Backgrounded += HandleBackgrounded;
        }

        private void HandleBackgrounded(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_lifecycleMonitor != null)
            {
                _lifecycleMonitor.Backgrounded -= HandleBackgrounded;
            }
        }
    }
}
