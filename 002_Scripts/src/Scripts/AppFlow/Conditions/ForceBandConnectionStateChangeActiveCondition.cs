/*
 * Active condition that listens to peer connection changes on the
 * ForceBandPeerConnectionAdapterBehaviour singleton. It calls Evaluate when the new state matches
 * the expected one, or, with reverseCondition set, when the new state is any other state. The
 * singleton is resolved in the constructor, so it must exist when the condition is built.
 */
using Connection;
using Connection.Behaviours;
using ConditionsV2;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandConnectionStateChangeActiveCondition : AbstractActiveCondition
    {
        private ForceBandPeerConnectionAdapterBehaviour _fbAdapter;

        private PeerConnectionState _expectedState;

        private bool _reverseCondition;

        public ForceBandConnectionStateChangeActiveCondition(PeerConnectionState expectedState, bool reverseCondition, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _reverseCondition = reverseCondition;
            _expectedState = expectedState;
            _fbAdapter = SingletonBehaviour<ForceBandPeerConnectionAdapterBehaviour>.Instance;
            _fbAdapter.PeerConnectionStateChanged += FbAdapter_PeerConnectionStateChanged;
        }

        private void FbAdapter_PeerConnectionStateChanged(object sender, PeerConnectionStateChangedEventArgs e)
        {
            // Example: with reverseCondition true, a change to the expected state is ignored and a
            // change to any other state evaluates. With it false, only a change to the expected
            // state evaluates.
            if (_reverseCondition)
            {
                if (e.NewConnectionState != _expectedState)
                {
                    Evaluate();
                }
            }
            else if (e.NewConnectionState == _expectedState)
            {
                Evaluate();
            }
        }

        /// <summary>
        /// Removes the peer-state handler so the adapter no longer keeps this condition alive.
        /// </summary>
        protected override void CleanupConditions()
        {
            _fbAdapter.PeerConnectionStateChanged -= FbAdapter_PeerConnectionStateChanged;
        }
    }
}
