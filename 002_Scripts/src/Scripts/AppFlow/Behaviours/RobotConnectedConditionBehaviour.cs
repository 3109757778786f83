/*
 * Supplies the active-condition base with a RobotConnectedCondition built around the
 * inspector-assigned robot connection, making a new condition on every GetCondition call.
 */
using ConditionsV2;
using UnityEngine;
using Scripts.AppFlow.Conditions;

namespace Scripts.AppFlow.Behaviours
{
    public class RobotConnectedConditionBehaviour : AbstractActiveConditionBehaviour<RobotConnectedCondition>
    {
        [SerializeField]
        private AbstractRobotConnectionBehaviour _robotReporter;

        protected override IActiveCondition GetCondition()
        {
            return new RobotConnectedCondition(_robotReporter);
        }
    }
}
