/*
 * Builds a ForceBandModeActiveCondition from a serialized expected mode and any-change flag.
 */
using ConditionsV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandModeActiveConditionBehaviour : AbstractActiveConditionBehaviour<ForceBandModeActiveConditionBehaviour>
    {
        [SerializeField]
        private SystemMode _expectedMode;

        [SerializeField]
        private bool _doesEvaluateForAnyModeChange;

        protected override IActiveCondition GetCondition()
        {
            // The resolution code is left at its default of 0.
            return new ForceBandModeActiveCondition(_expectedMode, _doesEvaluateForAnyModeChange);
        }
    }
}
