/*
 * Action that tells the singleton connection adapter to stop scanning and ends successfully in the
 * same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection.Behaviours;
using Scripts.Connection;

namespace BehaviorTreeTasks
{
    public class StopScanningActionTask : ActionTask
    {
        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Resolves the adapter from the AbstractConnectionAdapterBehaviour singleton on first
        /// access and keeps it for later runs of this task instance.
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
            ConnectionAdapter.StopScanning();

            EndAction(true);

            base.OnExecute();
        }
    }
}
