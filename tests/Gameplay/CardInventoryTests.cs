/*
 * Tests the card inventory singleton. One test identifies a holocron of a requested rarity, opens
 * it, and then finds it still owned and opened after the inventory object is destroyed and started
 * again. The other test checks which rarity a draw comes from once whole rarities are already
 * owned.
 */
using System.Linq;
using ForceAwareness;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class CardInventoryTests : EngineTest
    {
        /// <summary>
        /// One frame runs so the inventory's start-up has happened before it is read; a fresh
        /// inventory owns only card 29.
        /// </summary>
        private static CardInventorySingletonBehaviour StartedInventory()
        {
            var inventory = GameplayScene.Inventory();
            EngineHost.RunFrame();
            return inventory;
        }

        [Fact]
        public void IdentifiesAHolocronOfTheBandsRarityAndKeepsItsOpeningAcrossRestarts()
        {
            var inventory = StartedInventory();
            Assert.Equal(new[] { 29 }, inventory.GetIdsOwned());
            ICard identified = null;
            var updates = 0;
            inventory.IdentifiedHolocron += (sender, e) => identified = e._identifiedCard;
            inventory.InventoryUpdated += (sender, e) => updates++;

            inventory.IdentifyHolocronsClientSide(Rarity.Rare);
            Assert.Equal(Rarity.Rare, identified.Rarity.Rarity);
            Assert.Equal(1, updates);
            Assert.Same(identified, inventory.GetUnopenedHolocrons().Single());
            inventory.OpenCardAsync(identified);

            // Object.Destroy takes effect at the end of the frame, so a frame runs before a new
            // inventory is started.
            Object.Destroy(inventory.gameObject);
            EngineHost.RunFrame();
            inventory = StartedInventory();
            // The ids are sorted so card 29 comes first whatever order the inventory returns them
            // in.
            Assert.Equal(new[] { 29, identified.Id }, inventory.GetIdsOwned().OrderBy(id => id == 29 ? 0 : 1));
            Assert.Equal(0, inventory.CountUnopenedHolocrons());
            // Only two cards are owned, so not all holocrons are owned and opened.
            Assert.False(inventory.DoesUserOwnAndHasOpenedAllHolocrons());
        }

        /// <summary>
        /// Each row gives the requested rarity, the rarities made complete beforehand and the
        /// rarity expected. With Rare requested and Rare and Superior complete, the draw is
        /// Ultimate. With Ultimate also complete, it is Uncommon. With all five complete, it is a
        /// Common duplicate.
        /// </summary>
        [Theory]
        [InlineData(Rarity.Rare, new[] { Rarity.Rare, Rarity.Superior }, Rarity.Ultimate)]
        [InlineData(Rarity.Rare, new[] { Rarity.Rare, Rarity.Superior, Rarity.Ultimate }, Rarity.Uncommon)]
        [InlineData(Rarity.Superior, new[] { Rarity.Superior }, Rarity.Ultimate)]
        [InlineData(Rarity.Common, new[] { Rarity.Common, Rarity.Uncommon, Rarity.Rare, Rarity.Superior, Rarity.Ultimate }, Rarity.Common)]
        public void DrawsFromTheNextIncompleteRarityAndGivesDuplicatesOnlyWhenAllAreOwned(Rarity requested, Rarity[] complete, Rarity drawn)
        {
            var inventory = StartedInventory();
            ICard owned;
            // An unopened card is added for each card of the complete rarities that is not yet
            // owned, so card 29 is not given twice.
            foreach (var card in complete.SelectMany(StaticDataProvider.Instance.GetCardsByRarity).Where(card => !inventory.TryGetCard(card.Id, out owned)))
            {
                inventory.DBG_AddUnopenedCardOfId(card.Id);
            }

            var count = inventory.CountCardsOwned();
            ICard identified = null;
            inventory.IdentifiedHolocron += (sender, e) => identified = e._identifiedCard;
            inventory.IdentifyHolocronsClientSide(requested);

            Assert.Equal(drawn, identified.Rarity.Rarity);
            Assert.Equal(count + 1, inventory.CountCardsOwned());
            // A duplicate, with NumOwned of 2, is expected only in the row where all five rarities
            // are complete.
            Assert.Equal(complete.Length == 5, identified.NumOwned == 2);
        }
    }
}
