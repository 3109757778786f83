/*
 * Runs each debug inventory action in turn on one started inventory and checks the counts that
 * each action leaves.
 */
using ForceAwareness;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class DebugInventoryTests : EngineTest
    {
        [Fact]
        public void UnlocksOpensAddsAndRemovesCardsAndPreparesTheCongratulationsScreen()
        {
            var inventory = GameplayScene.Inventory();
            var debug = Make<DebugCardInventoryModifierBehaviour>();
            EngineHost.RunFrame();
            var all = StaticDataProvider.Instance.ForceAwarenessCardDefinitions.Count;

            debug.UnlockAllCards();
            Assert.Equal(all, inventory.CountUnopenedHolocrons());
            debug.OpenAllCards();
            Assert.True(inventory.DoesUserOwnAndHasOpenedAllHolocrons());
            // After all cards are opened, two extra holocrons and a second card 29 make all + 3
            // owned, of which 3 are unopened.
            debug.AddUnopenedHolocrons(2);
            debug.AddUnopenedCardOfId(29);
            Assert.Equal(all + 3, inventory.CountCardsOwned());
            Assert.Equal(3, inventory.CountUnopenedHolocrons());

            debug.RemoveAllCards();
            // Removing all cards still leaves card 29 owned.
            Assert.Equal(new[] { 29 }, inventory.GetIdsOwned());
            PlayerPrefs.SetInt("HasSeenHolocronCelebrationScreen", 1);
            // The setup with 2 is expected to delete the seen-celebration key and leave all - 2 to
            // all - 1 cards owned, every one of them opened.
            debug.PrepCongratulationsTest(2);
            Assert.False(PlayerPrefs.HasKey("HasSeenHolocronCelebrationScreen"));
            Assert.InRange(inventory.CountCardsOwned(), all - 2, all - 1);
            Assert.Equal(0, inventory.CountUnopenedHolocrons());
            Assert.False(inventory.DoesUserOwnAndHasOpenedAllHolocrons());
        }
    }
}
