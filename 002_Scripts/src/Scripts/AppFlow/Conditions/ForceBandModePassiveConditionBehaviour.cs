/*
 * Creates a ForceBandModePassiveCondition for the serialized expected system mode. The condition
 * looks up the adapter singleton itself.
 */
using ConditionsV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandModePassiveConditionBehaviour : AbstractPassiveConditionBehaviour<ForceBandModePassiveConditionBehaviour>
    {
        [SerializeField]
        private SystemMode _expectedState;

        protected override ICondition GetCondition()
        {
            return new ForceBandModePassiveCondition(_expectedState);
        }
    }
}
