/*
 * Creates a streaming initiator in Start from the streaming adapter and connection adapter
 * singletons, and cleans it up in OnDestroy.
 */
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Scripts.Connection.Behaviours {
    public class InitiateStreamingOnStartBehaviour : MonoBehaviour {
        private IStreamingAdapter _streamingAdapter;
        /// <summary>
        /// Both adapters are cached after their first non-null lookup, which happens when Start
        /// builds the initiator.
        /// </summary>
        private IStreamingAdapter StreamingAdapter {
            get {
                if(_streamingAdapter == null) {
                    _streamingAdapter = ForceBandStreamingAdapterBehaviour.Instance;
                }
                return _streamingAdapter;
            }
        }

        private IConnectionAdapter _connectionAdapter;
        private IConnectionAdapter ConnectionAdapter {
            get {
                if(_connectionAdapter == null) {
                    _connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
                }
                return _connectionAdapter;
            }
        }

        StreamingInitiator _streamingInitiator;

        private void Start() {
            _streamingInitiator = new StreamingInitiator(StreamingAdapter, ConnectionAdapter);
        }

        private void OnDestroy() {
            // Null when the object is destroyed before Start has run, so there is nothing to clean
            // up.
            if(_streamingInitiator != null) {
                _streamingInitiator.Cleanup();
            }
        }
    }
}
