/*
 * Condition that compares the connection adapter singleton's current state with _expectedState. It
 * fetches the singleton again on every check instead of caching it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace BehaviorTreeTasks
{
    public class ForceBandConnectionStateConditionTask : ConditionTask
    {
        [RequiredField]
        public ConnectionState _expectedState;

        protected override bool OnCheck()
        {
            AbstractConnectionAdapterBehaviour _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
            return _connectionAdapter.ConnectionState == _expectedState;
        }
    }
}
