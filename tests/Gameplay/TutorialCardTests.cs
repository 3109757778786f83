/*
 * Checks that a tutorial card grant adds its card only while the grant's tutorial step is not yet
 * set, and that it marks that step. A second Armory grant, made after a frame, leaves card 3 at
 * one copy. The HolocronVault grant of card 29 adds a copy to the one already owned.
 */
using ForceAwareness;
using Scripts.Cards;
using Settings;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class TutorialCardTests : EngineTest
    {
        [Fact]
        public void GrantsTheCardOnceUntilItsTutorialIsDoneAndAddsACopyOfAnOwnedCard()
        {
            var inventory = GameplayScene.Inventory();
            EngineHost.RunFrame();

            Make<AddCardToPlayerInventoryBehaviour>("cardID", 3, "_tutorial", TutorialProgressMask.Armory);
            Make<AddCardToPlayerInventoryBehaviour>("cardID", 29, "_tutorial", TutorialProgressMask.HolocronVault);
            EngineHost.RunFrame();
            // The Armory step was set in the previous frame, so this second grant of card 3 must
            // have no effect.
            Make<AddCardToPlayerInventoryBehaviour>("cardID", 3, "_tutorial", TutorialProgressMask.Armory);
            EngineHost.RunFrame();

            ICard card;
            Assert.True(inventory.TryGetCard(3, out card));
            // One owned and one opened copy shows that the second grant added nothing.
            Assert.Equal(new[] { 1, 1 }, new[] { card.NumOwned, card.NumOpened });
            Assert.True(inventory.TryGetCard(29, out card));
            Assert.Equal(2, card.NumOwned);
            // A fresh storage object reads the stored progress, so the flag was saved and is not
            // only held in memory.
            Assert.True(new TutorialProgressStorage().IsSet(TutorialProgressMask.Armory));
        }
    }
}
