/*
 * Succeeds on the next toy discovery reported by the connection adapter, whichever toy it is.
 * OnExecute subscribes through a lazily cached singleton adapter. OnStop removes the handler, but
 * only when the adapter has been cached.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using System;

namespace BehaviorTreeTasks {

    [Category("Sytavan Tasks")]
    public class OnToyDiscoveredActionTask : ActionTask {

        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter {
            get {
                // The field is filled here on first use. OnStop checks the field directly, so it
                // skips unsubscribing if this property was never read.
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }

                return _connectionAdapter;
            }
        }

        protected override void OnExecute() {
            ConnectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;
        }

        void ConnectionAdapter_ToyDiscovered(object sender, EventArgs e) {
            EndAction(true);
        }

        protected override void OnStop()
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ToyDiscovered -= ConnectionAdapter_ToyDiscovered;
            }

            base.OnStop();
        }
    }
}
