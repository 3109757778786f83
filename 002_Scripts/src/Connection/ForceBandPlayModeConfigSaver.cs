/*
 * Saves the band's firmware configuration each time play modes are unlocked. It keeps the
 * connection adapter's current band, taken at construction and refreshed on each Connected event.
 * It calls SaveFirmwareConfiguration when the play-mode adapter raises PlayModesUnlocked, and
 * Cleanup detaches both handlers.
 */
using Scripts.Connection;
using Sytavan;

namespace Connection {
    public class ForceBandPlayModeConfigSaver : Utilities.ICleanable {
        private IConnectionAdapter _connectionAdapter;
        private IPlayModeChangeAdapter _playModeChangeAdapter;
        private ForceBandToy _forceBand;
        
        public ForceBandPlayModeConfigSaver(IConnectionAdapter connectionAdapter, IPlayModeChangeAdapter playModeChangeAdapter) {
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            if (_connectionAdapter.ForceBandToy != null) {
                _forceBand = _connectionAdapter.ForceBandToy;
            }
            this._playModeChangeAdapter = playModeChangeAdapter;
            this._playModeChangeAdapter.PlayModesUnlocked += PlayModeChangeAdapter_PlayModesUnlocked;
        }
        
        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
            // The reference is not cleared on disconnect, so after a drop it still points at the
            // last band seen.
            if (e.ConnectionState == ConnectionState.Connected && _connectionAdapter.ForceBandToy != null) {
                _forceBand = _connectionAdapter.ForceBandToy;
            }
        }
        
        private void PlayModeChangeAdapter_PlayModesUnlocked(object sender, System.EventArgs e) {
            // If no band has been seen yet, an unlock event saves nothing.
            if (_forceBand != null) {
                _forceBand.SaveFirmwareConfiguration();
            }
        }
        
		public void Cleanup () {
			if (_connectionAdapter != null) {
	            _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
            if (_playModeChangeAdapter != null) {
                _playModeChangeAdapter.PlayModesUnlocked -= PlayModeChangeAdapter_PlayModesUnlocked;
            }
		}
	}
}
