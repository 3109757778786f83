/*
 * Inspector wrapper that builds a MonitorReportedCondition over the assigned monitor component,
 * leaving the resolution code at its default of 0.
 */
using ConditionsV2;
using UnityEngine;

namespace ModulePresentationV2
{
    public class MonitorReportedConditionBehaviour : AbstractActiveConditionBehaviour<MonitorReportedConditionBehaviour>
    {
        [SerializeField] private AbstractMonitorBehaviour _monitor;

        protected override IActiveCondition GetCondition()
        {
            MonitorReportedCondition condition = new MonitorReportedCondition(_monitor);
            return condition;
        }
    }
}
