/*
 * Supplies a passive condition that checks a peer connection adapter, assigned in the inspector
 * rather than looked up as a singleton, against the expected connection state.
 */
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace Connection.Behaviours {
    public class IsInPeerConnectionStatePassiveConditionBehaviour : AbstractPassiveConditionBehaviour {
        [Attributes.Require, SerializeField]
        private ForceBandPeerConnectionAdapterBehaviour _peerConnectionAdapter;

        [SerializeField]
        private PeerConnectionState _expectedConnectionState;

        protected override ICondition GetCondition() {
            return new IsInPeerConnectionStatePassiveCondition(_peerConnectionAdapter, _expectedConnectionState);
        }
    }
}
