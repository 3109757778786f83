/*
 * Active condition that subscribes to an IMonitor and calls Evaluate on every Reported event,
 * without looking at the event arguments. Cleanup removes the handler if a monitor was given.
 */
using ModulePresentationV2;
using System;

namespace AppFlow.Conditions
{
    public class MonitorReportedActiveCondition : ConditionsV2.AbstractActiveCondition
    {
        private IMonitor _monitor;

        public MonitorReportedActiveCondition(IMonitor monitor, int resolutionCode = 0) : base(resolutionCode)
        {
            _monitor = monitor;
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
