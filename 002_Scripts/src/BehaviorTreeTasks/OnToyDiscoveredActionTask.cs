using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using System;

namespace BehaviorTreeTasks {

    /// <summary>
    /// Action that ends with success on the next toy discovery after init.
    /// </summary>
    [Category("Sytavan Tasks")]
    public class OnToyDiscoveredActionTask : ActionTask {

        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }

                return _connectionAdapter;
            }
        }

        protected override string OnInit() {
            // Subscribed at init, not on execute, so discoveries while idle also call EndAction.
            ConnectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;

            return base.OnInit();
        }

        void ConnectionAdapter_ToyDiscovered(object sender, EventArgs e) {
            EndAction(true);
        }

        protected override void OnStop()
        {
            // Removing the handler on stop means a later run gets no discovery events unless init
            // runs again.
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ToyDiscovered -= ConnectionAdapter_ToyDiscovered;
            }

            base.OnStop();
        }
    }
}
