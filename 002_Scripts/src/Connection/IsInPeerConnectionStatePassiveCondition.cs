/*
 * A passive condition that compares the peer connection adapter's current state with an expected
 * state each time IsMet is read. No events are subscribed, so CleanupConditions has nothing to
 * release.
 */
using ConditionsV2;
using Debug = UnityEngine.Debug;

namespace Connection {
    public class IsInPeerConnectionStatePassiveCondition : AbstractCondition {
        private readonly IPeerConnectionAdapter _peerConnectionAdapter;
        private readonly PeerConnectionState _expectedConnectionState;

        public IsInPeerConnectionStatePassiveCondition(IPeerConnectionAdapter peerConnectionAdapter, PeerConnectionState expectedConnectionState) {
            _peerConnectionAdapter = peerConnectionAdapter;
            _expectedConnectionState = expectedConnectionState;
        }

        public override bool IsMet {
            get {
                // Every query logs both states, so frequent polling produces one log line per
                // check.
                Debug.Log("IsInPeerConnectionStatePassiveCondition + Checking condition, current state: " + _peerConnectionAdapter.CurrentState
                          + " expected state: " + _expectedConnectionState);
                return _peerConnectionAdapter.CurrentState == _expectedConnectionState;
            }
        }

        protected override void CleanupConditions() { }
    }
}
