/*
 * Behaviour-tree action that tells the connection adapter singleton to disconnect and succeeds in
 * the same call, without waiting for a state change.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class DisconnectForceBandActionTask : ActionTask
    {
        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Resolves the singleton on the first execution and keeps it for as long as the task
        /// exists.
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
            ConnectionAdapter.Disconnect();
            EndAction(true);
            base.OnExecute();
        }
    }
}
