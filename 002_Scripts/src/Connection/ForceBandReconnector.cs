/*
 * Reconnects automatically. Whenever the connection adapter reports a state other than Connected
 * while the tracker expects Connected, it calls Connect again. Cleanup stops this by detaching the
 * handler.
 */
using Scripts.Connection;
using AppFlow;
using Sytavan;

namespace Connection {
    public class ForceBandReconnector : Utilities.ICleanable {
        private IConnectionAdapter _connectionAdapter;
        private IExpectedConnectionStateTracker _expectedConnectionStateTracker;
        public ForceBandReconnector(IConnectionAdapter connectionAdapter, IExpectedConnectionStateTracker expectedConnectionStateTracker) {
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
            _expectedConnectionStateTracker = expectedConnectionStateTracker;
        }
        
        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
            // Every non-Connected report triggers a new Connect. For example, Disconnected
            // followed by Connecting calls Connect twice.
            if (_expectedConnectionStateTracker.CurrentExpectedConnectionState == ExpectedConnectionState.Connected && e.ConnectionState != ConnectionState.Connected) {
                _connectionAdapter.Connect();
            }
        }
        
		public void Cleanup () {
			if (_connectionAdapter != null) {
	            _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}
		}
	}
}
