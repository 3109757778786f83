/*
 * Shows the holocron inventory once the inventory holds extra copies of two cards. It checks three
 * things: there is one panel per category definition, the panels sit in rows of at most two under
 * the rig's parent, and only the owned cards' sockets show icons. Touching a socket must open the
 * shared card dialog on that card.
 */
using System.Linq;
using ForceAwareness;
using ForceAwarenessInventory;
using Scripts.ForceAwarenessInventory;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Gameplay
{
    public class InventoryScreenTests : EngineTest
    {
        [Fact]
        public void LaysOutAPanelPerCategoryInTwoColumnsWithOwnedCardsAndTheirCountsAndATouchShowsTheCard()
        {
            var rig = new InventoryScreenRig();
            // The first frame lets the inventory singleton start before cards are added to it.
            EngineHost.RunFrame();
            var inventory = CardInventorySingletonBehaviour.Instance;
            inventory.DBG_AddUnopenedCardOfId(29);
            inventory.DBG_AddUnopenedCardOfId(29);
            inventory.DBG_AddUnopenedCardOfId(5);
            rig.Factory.Show();
            // Two frames let the shown module create and lay out its panels.
            EngineHost.RunFrames(2);

            var panels = Object.FindObjectsOfType<InventoryCategoryBehaviour>();
            Assert.Equal(StaticDataProvider.Instance.NumCategoryDefinitions, panels.Length);
            // Panels on one row share a y position. With 7 categories, for example, (7 + 1) / 2
            // gives 4 rows, the last holding one panel.
            var rows = panels.GroupBy(p => p.transform.position.y).ToList();
            Assert.Equal((panels.Length + 1) / 2, rows.Count);
            Assert.All(rows, row => Assert.InRange(row.Count(), 1, 2));
            Assert.True(panels.All(p => p.transform.parent.parent == rig.Parent));
            // Sockets without a sprite are left out, which leaves only those showing a card icon.
            var sockets = panels.SelectMany(p => p.GetComponentsInChildren<CardTouchedReportedBehaviour>()).Where(s => s.GetComponent<Image>().sprite != null).ToList();
            Assert.Equal(new[] { "FA_CARD_ICON_29", "FA_CARD_ICON_5" }, sockets.Select(s => s.GetComponent<Image>().sprite.name).OrderBy(name => name));
            var socket = sockets.Single(s => s.GetComponent<Image>().sprite.name == "FA_CARD_ICON_29");
            // GetComponentsInChildren skips inactive objects, so this counts only the dots
            // switched on.
            Assert.Equal(3, socket.GetComponentsInChildren<Image>().Count(i => i.name == "Dot"));

            // A touch on the card 29 socket must open the dialog with that card's front name.
            socket.OnTouched();
            Assert.True(rig.Card.Dialog.IsShowing);
            Assert.Equal(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(29).Name, rig.Card.FrontName.text);
        }
    }
}
