/*
 * Sets the ForceBand toy to a configured system mode as soon as a connection exists. The
 * connection adapter is fetched in Awake. Start either writes the mode at once when already
 * Connected, or subscribes to ConnectionStateChanged. The handler then writes the mode on each
 * later transition into Connected.
 */
using UnityEngine;

#pragma warning disable 649
namespace Scripts.Connection.Behaviours {
    public class SetForceBandSystemModeOnStartBehaviour : MonoBehaviour {
        [SerializeField]
        private Sytavan.ForceBandToy.SystemMode _setMode;

        private IConnectionAdapter _fbConnectionAdapterBehavior;
        /// <summary>
        /// True when the mode was written directly in Start. OnDestroy only unsubscribes when this
        /// is false, because only then was a handler attached.
        /// </summary>
        private bool _wasSetOnStart;

        private void Awake() {
            _fbConnectionAdapterBehavior = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
        }

        private void Start() {
            if (_fbConnectionAdapterBehavior.ConnectionState == ConnectionState.Connected) {
                _fbConnectionAdapterBehavior.ForceBandToy.Mode = _setMode;
                _wasSetOnStart = true;
            } else {
                _fbConnectionAdapterBehavior.ConnectionStateChanged += FbConnectionAdapterBehavior_ConnectionStateChanged;
            }
        }

        private void FbConnectionAdapterBehavior_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
            // Other states are ignored. A disconnect followed by a reconnect sets the mode again
            // on the new Connected event.
            if (e.ConnectionState == ConnectionState.Connected) {
                Debug.Log("SetForceBandSystemModeOnStartBehaviour + Setting mode to: " + _setMode);
                _fbConnectionAdapterBehavior.ForceBandToy.Mode = _setMode;
            }
        }

        private void OnDestroy() {
            if (_fbConnectionAdapterBehavior != null && !_wasSetOnStart) {
                _fbConnectionAdapterBehavior.ConnectionStateChanged -= FbConnectionAdapterBehavior_ConnectionStateChanged;
            }
        }
    }
}
