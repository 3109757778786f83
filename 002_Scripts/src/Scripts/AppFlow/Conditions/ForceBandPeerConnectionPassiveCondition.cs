/*
 * Passive condition that is met while the ForceBandPeerConnectionAdapterBehaviour singleton's
 * current state equals the expected peer connection state. The singleton is captured once at
 * construction, and the comparison runs on every IsMet read.
 */
using ConditionsV2;
using Connection;
using Connection.Behaviours;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandPeerConnectionPassiveCondition : AbstractCondition
    {
        private PeerConnectionState _expectedState;

        private ForceBandPeerConnectionAdapterBehaviour _forceBandPeerConnection;

        public ForceBandPeerConnectionPassiveCondition(PeerConnectionState expectedState)
        {
            _forceBandPeerConnection = SingletonBehaviour<ForceBandPeerConnectionAdapterBehaviour>.Instance;
            _expectedState = expectedState;
        }

        public override bool IsMet
        {
            get
            {
                return _expectedState == _forceBandPeerConnection.CurrentState;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
