/*
 * Starts listening on the roll command streaming adapter once the ForceBand is connected. If the
 * connection adapter already reports Connected in Start, listening begins immediately. Otherwise
 * the behaviour subscribes to ConnectionStateChanged and starts listening from that handler. Both
 * adapters are singletons resolved lazily and cached in their fields.
 */
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartRollCommandListeningOnStartBehaviour : MonoBehaviour {

        private IRollCommandStreamingAdapter _rollCommandAdapter;
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// True only when listening began directly in Start, which means no ConnectionStateChanged
        /// handler was attached. OnDestroy reads this flag to decide whether there is anything to
        /// unsubscribe.
        /// </summary>
        private bool _startedOnStart;

        private IRollCommandStreamingAdapter RollCommandAdapter {
            get {
                if(_rollCommandAdapter == null) {
                    _rollCommandAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }
                return _rollCommandAdapter;
            }
        }
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private void Start() {
            if (ConnectionAdapter.ConnectionState == Scripts.Connection.ConnectionState.Connected) {
                Debug.Log("StartRollCommandListeningOnStartBehaviour + RollCommandAdapter StartListening called! ");
                RollCommandAdapter.StartListening();
                _startedOnStart = true;
            } else {
                ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            }
        }

        /// <summary>
        /// Runs for every state change reported after Start, whatever the new state in the event
        /// arguments is. Each run calls StartListening again.
        /// </summary>
        private void ConnectionAdapter_ConnectionStateChanged(object sender, Scripts.Connection.ConnectionEventArgs e) {
            Debug.Log("StartRollCommandListeningOnStartBehaviour + RollCommandAdapter StartListening called! ");
            RollCommandAdapter.StartListening();
        }

        /// <summary>
        /// The field is checked rather than the property, so teardown does not trigger a fresh
        /// singleton lookup.
        /// </summary>
        private void OnDestroy() {
            if(_connectionAdapter != null && !_startedOnStart) {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
