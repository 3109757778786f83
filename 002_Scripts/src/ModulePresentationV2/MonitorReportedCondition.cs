/*
 * Active condition that evaluates each time the given monitor raises Reported, subscribing in the
 * constructor and unsubscribing in CleanupConditions.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class MonitorReportedCondition : AbstractActiveCondition
    {
        private IMonitor _monitor;

        public MonitorReportedCondition(IMonitor monitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _monitor = monitor;
            // The monitor is dereferenced here, so it must be non-null at construction.
            _monitor.Reported += HandleReported;
        }

        private void HandleReported(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= HandleReported;
            }
        }
    }
}
