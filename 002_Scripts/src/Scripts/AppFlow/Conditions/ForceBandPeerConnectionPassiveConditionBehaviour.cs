/*
 * Creates a ForceBandPeerConnectionPassiveCondition for the serialized expected peer connection
 * state. The condition does the singleton lookup itself.
 */
using ConditionsV2;
using Connection;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandPeerConnectionPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<ForceBandPeerConnectionPassiveConditionBehaviour>
    {
        [SerializeField]
        private PeerConnectionState _expectedState;

        protected override ICondition GetCondition()
        {
            return new ForceBandPeerConnectionPassiveCondition(_expectedState);
        }
    }
}
