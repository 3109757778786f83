/*
 * Exposes a passive condition built from a robot connection and an expected state. The condition
 * object is created in Awake and rebuilt whenever RobotConnection is assigned, so callers can
 * change which connection is checked at runtime.
 */
using ConditionsV2;
using UnityEngine;
using Scripts.AppFlow.Conditions;
using Scripts.Connection;

namespace Scripts.AppFlow.Behaviours
{
    public class RobotConnectionPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<RobotConnectionPassiveConditionBehaviour>
    {
        [SerializeField]
        private ConnectionState _expectedState;

        [SerializeField]
        private AbstractRobotConnectionBehaviour _robotConnection;

        private RobotConnectionPassiveCondition _condition;

        private void Awake()
        {
            // Until Awake runs, GetCondition returns null.
            _condition = new RobotConnectionPassiveCondition(_robotConnection, _expectedState);
        }

        public AbstractRobotConnectionBehaviour RobotConnection
        {
            set
            {
                _robotConnection = value;
                // Rebuilt with the current _expectedState, so the new connection takes effect at
                // once.
                _condition = new RobotConnectionPassiveCondition(_robotConnection, _expectedState);
            }
        }
        protected override ICondition GetCondition()
        {
            return _condition;
        }
    }
}
