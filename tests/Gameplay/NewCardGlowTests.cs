/*
 * Checks the first-time glow over two showings of the inventory screen, reading both the Glow
 * objects and the "NewCardsList" PlayerPrefs string. Touching a glowing card turns its glow off. A
 * copy of card 5 added while the screen is hidden makes that card glow at the next showing, while
 * card 29 stays dark.
 */
using System.Linq;
using ForceAwareness;
using Scripts.ForceAwarenessInventory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Gameplay
{
    public class NewCardGlowTests : EngineTest
    {
        private static CardTouchedReportedBehaviour Socket(string icon)
        {
            // Single throws unless exactly one socket shows the named icon, so the lookup also
            // proves that icon appears once.
            return Object.FindObjectsOfType<CardTouchedReportedBehaviour>().Single(s => s.GetComponent<Image>().sprite != null && s.GetComponent<Image>().sprite.name == icon);
        }

        private static bool Glowing(CardTouchedReportedBehaviour socket)
        {
            return socket.transform.Find("Glow").gameObject.activeSelf;
        }

        [Fact]
        public void ACardGlowsFromItsFirstShowingUntilItIsTouchedAndACardAddedLaterGlowsInTurn()
        {
            var rig = new InventoryScreenRig();
            rig.Factory.Show();
            EngineHost.RunFrames(2);
            Assert.True(Glowing(Socket("FA_CARD_ICON_29")));
            // After the first showing the stored list holds card 29 with False and card 5 with
            // True.
            Assert.Contains("29,False", PlayerPrefs.GetString("NewCardsList"));
            Assert.Contains("5,True", PlayerPrefs.GetString("NewCardsList"));

            Socket("FA_CARD_ICON_29").OnTouched();
            Assert.False(Glowing(Socket("FA_CARD_ICON_29")));
            rig.Factory.Hide();
            EngineHost.RunFrame();
            // The copy is added while the screen is hidden, so it takes effect at the next Show.
            CardInventorySingletonBehaviour.Instance.DBG_AddUnopenedCardOfId(5);
            rig.Factory.Show();
            EngineHost.RunFrames(2);

            Assert.False(Glowing(Socket("FA_CARD_ICON_29")));
            Assert.True(Glowing(Socket("FA_CARD_ICON_5")));
            Assert.Contains("5,False", PlayerPrefs.GetString("NewCardsList"));
        }
    }
}
