/*
 * Passive condition that compares a robot connection behaviour's State with an expected connection
 * state each time IsMet is read. No events are used, so cleanup is empty.
 */
using Scripts.Connection;

namespace Scripts.AppFlow.Conditions
{
    public class RobotConnectionPassiveCondition : ConditionsV2.AbstractCondition
    {
        private ConnectionState _expectedState;

        private Behaviours.AbstractRobotConnectionBehaviour _robotConnection;

        public RobotConnectionPassiveCondition(Behaviours.AbstractRobotConnectionBehaviour robotConnection, ConnectionState state)
        {
            _robotConnection = robotConnection;
            _expectedState = state;
        }

        protected override void CleanupConditions()
        {
        }

        public override bool IsMet
        {
            get
            {
                // A null robot connection makes the condition false instead of throwing.
                if (_robotConnection != null)
                {
                    return _expectedState == _robotConnection.State;
                }
                return false;
            }
        }
    }
}
