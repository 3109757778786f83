/*
 * Action that sets the connection adapter's ConnectOnDiscovery flag to _connectOnDiscovery and
 * ends successfully immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection.Behaviours;
using Scripts.Connection;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetConnectionOnDiscoveryActionTask : ActionTask
    {
        private IConnectionAdapter _connectionAdapter;

        [RequiredField]
        public bool _connectOnDiscovery = true;

        /// <summary>
        /// Resolves the adapter from the AbstractConnectionAdapterBehaviour singleton on first use
        /// and caches it for later executions of this task instance, so the singleton must exist by
        /// the time the task first runs.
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
            ConnectionAdapter.ConnectOnDiscovery = _connectOnDiscovery;

            EndAction(true);

            base.OnExecute();
        }
    }
}
