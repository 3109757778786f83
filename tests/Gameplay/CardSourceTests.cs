/*
 * Checks the order in which the band-to-app transfer behaviour hands out cards. First comes the
 * priority card, then an unopened inventory card, then a holocron from a band reporting one
 * uncommon. A request after that fails with NoCardsLeft.
 */
using System.Collections.Generic;
using ForceAwareness;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class CardSourceTests : EngineTest
    {
        [Fact]
        public void HandsOutTheTutorialCardThenUnopenedCardsThenTheBandsHolocronsUntilNoneAreLeft()
        {
            var band = GameplayScene.ForceAwareness("uncommon");
            var uncommon = -1;
            band.HolocronCountReceived += (sender, e) => uncommon = e.RarityCounts[Rarity.Uncommon];
            var source = Make<BandToAppHolocronTransferBehaviour>();
            var found = new List<ForceAwarenessCardDefinition>();
            GetCardFailureEventArgs failure = null;
            source.FoundCard += (sender, e) => found.Add(e.Card);
            source.FailedToGetCard += (sender, e) => failure = e;
            // The test waits for the band's counts before queuing cards, so the band's uncommon
            // holocron is known when requests start.
            RunUntil(() => uncommon == 1, "the band's holocron counts");
            CardInventorySingletonBehaviour.Instance.DBG_AddUnopenedCardOfId(7);
            source.EnqueuePriorityCard(3);

            // Each card found is opened before the next request is made.
            for (var i = 0; i < 3; i++)
            {
                source.RequestCard();
                source.OpenCard(found[i]);
            }

            // The band's uncommon count drops to 0 once its holocron has been taken, and only then
            // is the last request expected to fail.
            RunUntil(() => uncommon == 0, "the band's holocron to be taken");
            source.RequestCard();
            Assert.Equal(new[] { 3, 7 }, new[] { found[0].Id, found[1].Id });
            Assert.Equal(Rarity.Uncommon, found[2].RarityEnum);
            Assert.Equal(GetCardFailureEventArgs.FailureReason.NoCardsLeft, failure.Reason);
            Assert.Equal(0, CardInventorySingletonBehaviour.Instance.CountUnopenedHolocrons());
        }
    }
}
