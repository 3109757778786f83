/*
 * Passive condition that is met once the given level loader reports enough load progress. It holds
 * no subscriptions, so cleanup does nothing.
 */
using ConditionsV2;

namespace AppFlow.Conditions
{
    public class AsyncLevelLoaderCompletedPassiveCondition : AbstractCondition
    {
        private IAsyncLevelLoader _levelLoader;

        private bool _levelLoadCompleted;

        public AsyncLevelLoaderCompletedPassiveCondition(IAsyncLevelLoader levelLoader)
        {
            _levelLoader = levelLoader;
        }

        public override bool IsMet
        {
            get
            {
                // Example: progress 0.89 gives false, and 0.9 or 1.0 gives true.
                return _levelLoader.LoadProgress >= 0.9f;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
