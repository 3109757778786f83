/*
 * Fires the condition's evaluation once the provider's count of unique cards reaches a minimum.
 * The constructor subscribes to the provider's CardCountUpdated event and also checks the current
 * count, so a threshold already reached at creation calls Evaluate without waiting for an update.
 * CleanupConditions removes the subscription.
 */
using ConditionsV2;

namespace CombatTraining
{
    public class HasMinimumUniqueCombatCardCountActiveCondition : AbstractActiveCondition
    {
        private IUniqueCardCountProvider _combatCardCountProvider;
        private int _expectedCount;

        public HasMinimumUniqueCombatCardCountActiveCondition(IUniqueCardCountProvider cardCountProvider, int expectedCount, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _combatCardCountProvider = cardCountProvider;
            _combatCardCountProvider.CardCountUpdated += CombatCardCountProvider_CardCountUpdated;
            _expectedCount = expectedCount;

            // Example: with an expected count of 2, a current count of 3 calls Evaluate here,
            // while a count of 1 waits for an update event.
            if (_combatCardCountProvider.GetUniqueCardCount() >= _expectedCount)
            {
                Evaluate();
            }
        }

        private void CombatCardCountProvider_CardCountUpdated(object sender, CardCountUpdatedEventArgs e)
        {
            // Counts below the threshold are ignored, and each update at or above it calls
            // Evaluate again. With 2 expected, updates of 2 and then 3 each evaluate.
            if (e.CardCount >= _expectedCount)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (null != _combatCardCountProvider)
            {
                _combatCardCountProvider.CardCountUpdated -= CombatCardCountProvider_CardCountUpdated;
            }
        }
    }
}
