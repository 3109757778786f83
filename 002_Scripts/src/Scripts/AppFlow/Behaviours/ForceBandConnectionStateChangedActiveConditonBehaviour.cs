/*
 * Supplies the active-condition base with a ForceBandConnectionStateChangeActiveCondition set up
 * from an expected PeerConnectionState and a reverse flag, both read from the inspector when
 * GetCondition is called.
 */
using Connection;
using ConditionsV2;
using UnityEngine;
using Scripts.AppFlow.Conditions;

namespace Scripts.AppFlow.Behaviours
{
    public class ForceBandConnectionStateChangedActiveConditonBehaviour : AbstractActiveConditionBehaviour<ForceBandConnectionStateChangedActiveConditonBehaviour>
    {
        [SerializeField]
        private PeerConnectionState _expectedState;

        [SerializeField]
        private bool _reverseCondition;


        protected override IActiveCondition GetCondition()
        {
            return new ForceBandConnectionStateChangeActiveCondition(_expectedState, _reverseCondition);
        }
    }
}
