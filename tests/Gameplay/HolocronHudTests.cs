/*
 * Checks the holocron text displays. One shows the band's unopened total, which falls from 2 to 1
 * when a cube is opened. The other shows the opened card's name, category and rarity, and clears
 * when a holocron is clicked.
 */
using System.Linq;
using ForceAwareness;
using Scripts.ForceAwarenessInventory;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Gameplay
{
    public class HolocronHudTests : EngineTest
    {
        [Fact]
        public void ShowsTheBandsHolocronTotalAndTheOpenedCardsNameCategoryAndRarity()
        {
            var rig = new HolocronRig("rare", "uncommon");
            var remaining = Make<Text>();
            var details = Make<Text>();
            Make<ShowRemainingUnoppenedHolocronBehaviour>("_textField", remaining, "_bandToAppHolocrons", rig.Source);
            Make<HolocronOpeningGUIBehaviour>("_display", details);
            // "2" is the rare and uncommon holocrons the rig puts on the band.
            RunUntil(() => remaining.text == "2", "the band's total");

            rig.ShowCube();
            Assert.True(EngineHost.RunUntil(() => rig.Card.Dialog.IsShowing, 10f), "the card to show");
            RunUntil(() => remaining.text == "1", "the total after opening");
            // The opened card is the only owned card with an id other than 29.
            var opened = CardInventorySingletonBehaviour.Instance.GetCardsOwned().Single(c => c.Id != 29);
            Assert.Equal(Rarity.Uncommon, opened.Rarity.Rarity);
            Assert.Equal("Name: " + opened.CardDef.Name + "\nCategory: " + opened.Category.Name + "\nRarity: " + opened.Rarity.Name, details.text);

            // Clicking a fresh holocron blanks every value but keeps the three labels.
            Make<HolocronBehaviour>().SendMessage("OnMouseDown");
            Assert.Equal("Name:\nCategory:\nRarity:", details.text);
        }
    }
}
