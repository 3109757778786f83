/*
 * Switches the ForceBand toy to a configured system mode when the application is paused or
 * resumed. A serialized flag chooses which of the two transitions triggers the change. The
 * connection adapter singleton is looked up on first use and cached.
 */
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SetForceBandModeOnAppBackgroundStatusChangedBehaviour : MonoBehaviour {
        [SerializeField]
        private Sytavan.ForceBandToy.SystemMode _setToMode;
        [SerializeField]
        private bool _setOnBackgrounded = true;

        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        private Scripts.Connection.IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Unity passes true on pause and false on resume. With _setOnBackgrounded true, only
        /// pausing sets the mode; with it false, only resuming does. Nothing happens when no toy
        /// object exists.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus == _setOnBackgrounded && ConnectionAdapter.ForceBandToy != null) {
                ConnectionAdapter.ForceBandToy.Mode = _setToMode;
            }
        }
    }
}
