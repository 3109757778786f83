/*
 * Inspector wrapper that builds a new fitting-began condition for the assigned scaler, with
 * resolution code 0, on each GetCondition call.
 */
using ConditionsV2;
using UnityEngine;
using Attributes;

namespace UI
{
    public class ContentScalerFittingBeganActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [Require]
        [SerializeField]
        private TextMeshContentScalerBehaviour _contentScaler;

        protected override IActiveCondition GetCondition()
        {
            return new ContentScalerFittingBeganActiveCondition(_contentScaler);
        }
    }
}
