/*
 * Inspector wrapper that builds a new fitting-finished condition for the assigned scaler, with
 * resolution code 0, on each GetCondition call.
 */
using ConditionsV2;
using UnityEngine;
using Attributes;

namespace UI
{
    public class ContentScalerFinishedScalingActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [Require]
        [SerializeField]
        private TextMeshContentScalerBehaviour _contentScaler;

        protected override IActiveCondition GetCondition()
        {
            return new ContentScalerFinishedScalingActiveCondition(_contentScaler);
        }
    }
}
