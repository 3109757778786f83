/*
 * Supplies the active-condition base class with a MonitorReportedActiveCondition built around the
 * inspector-assigned monitor.
 */
using ModulePresentationV2;
using ConditionsV2;
using UnityEngine;
using AppFlow.Conditions;

namespace AppFlow.Behaviours
{
    public class MonitorReportedActiveConditionBehaviour : AbstractActiveConditionBehaviour<MonitorReportedActiveCondition>
    {
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;
        

        /// <summary>
        /// Makes a new condition on every call and passes _monitor exactly as assigned.
        /// </summary>
        protected override IActiveCondition GetCondition()
        {
            return new MonitorReportedActiveCondition(_monitor);
        }
    }
}
