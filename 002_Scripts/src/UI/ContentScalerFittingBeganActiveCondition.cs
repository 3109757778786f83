/*
 * Re-evaluates the condition each time the given text scaler raises its fitting-began event. The
 * constructor subscribes at once, so the scaler must not be null there; CleanupConditions
 * unsubscribes.
 */
using System;
using ConditionsV2;

namespace UI
{
    public class ContentScalerFittingBeganActiveCondition : AbstractActiveCondition
    {
        private TextMeshContentScalerBehaviour _contentScaler;

        /// <summary>
        /// resolutionCode defaults to 0 and is handed to the base condition.
        /// </summary>
        public ContentScalerFittingBeganActiveCondition(TextMeshContentScalerBehaviour contentScaler, int resolutionCode = 0) : base(resolutionCode)
        {
            _contentScaler = contentScaler;

            _contentScaler.ContentFittingBegan += ContentScalerOnContentFittingBegan;
        }

        private void ContentScalerOnContentFittingBegan(object sender, EventArgs eventArgs)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_contentScaler != null)
            {
                _contentScaler.ContentFittingBegan -= ContentScalerOnContentFittingBegan;
            }
        }
    }
}
