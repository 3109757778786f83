/*
 * Supplies an active condition that compares the peer connection state with an inspector-chosen
 * expected state, handing it the peer connection adapter singleton.
 */
using ConditionsV2;
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace AssemblyCSharp {
    public class PeerConnectionStateChangedActiveConditionBehaviour : AbstractActiveConditionBehaviour {
        [Attributes.Require, SerializeField]
        private PeerConnectionState _expectedConnectionState;

        private IPeerConnectionAdapter _peerConnectionAdapter;
        /// <summary>
        /// Looks up the singleton on first read and keeps it; if Instance returns null, the lookup
        /// repeats on the next read.
        /// </summary>
        private IPeerConnectionAdapter PeerConnectionAdapter {
            get {
                if(_peerConnectionAdapter == null) {
                    _peerConnectionAdapter = ForceBandPeerConnectionAdapterBehaviour.Instance;
                }
                return _peerConnectionAdapter;
            }
        }

        /// <summary>
        /// Builds a new condition on every call.
        /// </summary>
        protected override IActiveCondition GetCondition() {
            return new PeerConnectionStateChangedActiveCondition(PeerConnectionAdapter, _expectedConnectionState);
        }
    }
}
