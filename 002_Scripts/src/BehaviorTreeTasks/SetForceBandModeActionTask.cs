/*
 * Action that sets the connection adapter's ForceBandToy mode to _systemMode when a toy is present
 * and logs an error otherwise; it ends successfully in both cases.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection.Behaviours;
using Scripts.Connection;
using UnityEngine;
using Sytavan;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetForceBandModeActionTask : ActionTask
    {
        public ForceBandToy.SystemMode _systemMode;

        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Lazy lookup of the connection adapter singleton, cached after the first access.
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
            // A missing toy is reported but does not fail the action, so the tree carries on as if
            // the mode had been set.
            if (ConnectionAdapter.ForceBandToy != null)
            {
                ConnectionAdapter.ForceBandToy.Mode = _systemMode;
            }
            else
            {
                Debug.LogError("SetForceBandModeActionTask.OnExecute - ConnectionAdapter.ForceBandToy is null.");
            }

            base.OnExecute();
            EndAction(true);
        }
    }
}
