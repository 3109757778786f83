/*
 * Behaviour-tree action that waits until the band connection adapter reports the Connected state,
 * then succeeds. On each execution it subscribes to state changes and checks the current state,
 * and OnStop detaches the handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ForceBandConnectedActionTask : ActionTask
    {
        private IConnectionAdapter _connectionAdapter;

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
            // Subscribing before the current state is read means a change that lands between the
            // two steps is still seen.
            ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_value_ConnectionStateChanged;
            // A band that is connected already ends the task at once.
            if (ConnectionAdapter.ConnectionState == ConnectionState.Connected)
            {
                EndAction(true);
            }
            
            base.OnExecute();
        }

        /// <summary>
        /// Every other state is ignored, so the task keeps running until a Connected report
        /// arrives.
        /// </summary>
        private void ConnectionAdapter_value_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if (e.ConnectionState == ConnectionState.Connected)
            {
                EndAction(true);
            }
        }

        protected override void OnStop()
        {
            // The cached field is tested here instead of the property, so stopping never triggers
            // a singleton lookup.
            if(_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_value_ConnectionStateChanged;
            }
            base.OnStop();
        }
    }
}
