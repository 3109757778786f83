/*
 * Re-evaluates the condition each time the given text scaler raises its fitting-finished event.
 * The constructor subscribes at once, so the scaler must not be null there; CleanupConditions
 * unsubscribes.
 */
using System;
using ConditionsV2;

namespace UI
{
    public class ContentScalerFinishedScalingActiveCondition : AbstractActiveCondition
    {
        private TextMeshContentScalerBehaviour _contentScaler;

        /// <summary>
        /// resolutionCode defaults to 0 and is handed to the base condition.
        /// </summary>
        public ContentScalerFinishedScalingActiveCondition(TextMeshContentScalerBehaviour contentScaler, int resolutionCode = 0) : base(resolutionCode)
        {
            _contentScaler = contentScaler;
            _contentScaler.ContentFittingFinished += ContentScalerOnContentFittingFinished;
        }

        private void ContentScalerOnContentFittingFinished(object sender, EventArgs eventArgs)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_contentScaler != null)
            {
                _contentScaler.ContentFittingFinished -= ContentScalerOnContentFittingFinished;
            }
        }
    }
}
