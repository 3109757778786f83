/*
 * Stays running until the connection adapter reports a discovered toy whose name equals the stored
 * band name, then succeeds. OnExecute subscribes to ToyDiscovered through a lazily cached adapter.
 * Each discovery records the toy's name and calls Evaluate, which ends the action only on a match,
 * and OnStop unsubscribes. A toy that does not match leaves the action running, and there is no
 * timeout.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Scripts.AppFlow.Behaviours;
using Settings;

namespace BehaviorTreeTasks {

    [Category("Sytavan Tasks")]
    public class OnDiscoveredToyIsMyForceBandActionTask : ActionTask {

        /// <summary>
        /// Holds only the most recent discovered name, because each event overwrites it.
        /// </summary>
        string _latestDiscoveredToyName = string.Empty;

        private IConnectionAdapter _connectionAdapter;

        private IForceBandNamePrefManager _namePrefManager;

        private bool _shouldEndOnEvaluation = false;

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // Resolved from the singleton on first use and then cached. OnStop checks this
                // cached field, so it unsubscribes only if OnExecute has already gone through this
                // property.
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }

                return _connectionAdapter;
            }
        }

        private IForceBandNamePrefManager NamePrefManager
        {
            get
            {
                if (_namePrefManager == null)
                {
                    // Looked up on the first Evaluate and cached after that. MyForceBandName is
                    // still read again on every comparison.
                    _namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
                }

                return _namePrefManager;
            }
        }


        protected override void OnExecute()
        {
            ConnectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;

            base.OnExecute();
        }


        private void ConnectionAdapter_ToyDiscovered(object sender, ToyDiscoveredEventArgs e)
        {
            Debug.Log("OnDiscoveredToyIsMyForceBandActionTask + Toy discovered: " + e.ToyName);

            _latestDiscoveredToyName = e.ToyName;

            Evaluate();
        }


        void Evaluate()
        {
            // Runs after each discovery. A mismatch does nothing, so the action keeps waiting for
            // the next discovery.
            if (_latestDiscoveredToyName == NamePrefManager.MyForceBandName)
            {
                Debug.Log("OnDiscoveredToyIsMyForceBandActionTask + Ending action: " + (_latestDiscoveredToyName == NamePrefManager.MyForceBandName));

                EndAction(true);
            }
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
