/*
 * Behaviour-tree action that asks the connection adapter singleton to connect and succeeds right
 * away, without waiting for the connection state to change.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Connection")]
    public class ConnectForceBandActionTask : ActionTask
    {
        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Looks up the singleton on first use and keeps it in the field for later executions.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            ConnectionAdapter.Connect();
            EndAction(true);
        }
    }
}
