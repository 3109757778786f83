/*
 * Builds a ForceBandConnectionActiveCondition from the inspector's expected connection state and
 * reverse flag; that condition subscribes to the connection adapter singleton itself, so the
 * singleton must exist whenever GetCondition runs.
 */
using ConditionsV2;
using UnityEngine;
using Connection;
using Scripts.Connection;
using Scripts;

namespace Scripts.AppFlow.Behaviours
{
    public class ForceBandConnectionActiveConditionBehaviour : AbstractActiveConditionBehaviour<ForceBandConnectionActiveConditionBehaviour>
    {
        [SerializeField]
        private Scripts.Connection.ConnectionState _expectedState;

        [SerializeField]
        private bool _reverseCondition;

        protected override IActiveCondition GetCondition()
        {
            return new Scripts.AppFlow.Conditions.ForceBandConnectionActiveCondition(_expectedState, _reverseCondition);
        }
    }
}
