/*
 * An active condition that calls Evaluate when the peer connection adapter reports a change into
 * the expected state. It subscribes in the constructor and unsubscribes in CleanupConditions, and
 * changes to any other state are logged and ignored. The current state is not read at
 * construction: only a change event reaching this handler calls Evaluate.
 */
using Debug = UnityEngine.Debug;

namespace Connection {
    public class PeerConnectionStateChangedActiveCondition : ConditionsV2.AbstractActiveCondition {
        private IPeerConnectionAdapter _peerConnectionAdapter;
        private PeerConnectionState _expectedConnectionState;

        public PeerConnectionStateChangedActiveCondition(IPeerConnectionAdapter peerConnectionAdapter, PeerConnectionState expectedConnectedState, int resolutionCode = 0) 
            : base(resolutionCode) {
            _peerConnectionAdapter = peerConnectionAdapter;
            _peerConnectionAdapter.PeerConnectionStateChanged += PeerConnectionAdapter_PeerConnectionStateChanged;
            _expectedConnectionState = expectedConnectedState;
        }

        private void PeerConnectionAdapter_PeerConnectionStateChanged(object sender, PeerConnectionStateChangedEventArgs e) {
            Debug.Log("PeerConnectionStateChangedActiveCondition + Peer connection state changed, new state: " + e.NewConnectionState + " expected: " + _expectedConnectionState);
            if (e.NewConnectionState == _expectedConnectionState) {
                Evaluate();
            }
        }

        protected override void CleanupConditions() {
            if (_peerConnectionAdapter != null) {
                _peerConnectionAdapter.PeerConnectionStateChanged -= PeerConnectionAdapter_PeerConnectionStateChanged;
            }
        }
    }
}
