/*
 * Checks the graph pieces that gate the holocron flow. These are the action and the condition that
 * ask whether an unopened holocron is held on the band or in the card inventory, the
 * card-dismissed and auto-dismissed conditions, and the behaviour that stores force awareness as
 * seen once a monitor reports. Both tests begin from GameplayScene.ForceAwareness, which connects
 * the band with set holocron counts and creates the inventory singleton.
 */
using System;
using Assets.Scripts.UI;
using ForceAwareness;
using ForceAwarenessInventory;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.ForceAwareness;
using Scripts.ForceAwarenessInventory;
using Scripts.Settings;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class HolocronChecksTests : EngineTest
    {
        [Fact]
        public void GraphsAskWhetherTheBandOrTheInventoryHoldsAnUnopenedHolocron()
        {
            // The band holds no holocrons at this point, and the inventory is empty.
            var band = GameplayScene.ForceAwareness();
            var replies = 0;
            band.HolocronCountReceived += (sender, e) => replies++;
            var action = new HasUnopenedHolocronsActionTask();
            Assert.Equal(Status.Failure, GameplayScene.Finish(action, band));
            Assert.False(action._hasunopenedHolocrons.value);
            // An unopened card in the inventory alone turns the action to Success and sets its
            // output variable.
            CardInventorySingletonBehaviour.Instance.DBG_AddUnopenedCardOfId(7);
            Assert.Equal(Status.Success, GameplayScene.Finish(action, band));
            Assert.True(action._hasunopenedHolocrons.value);
            CardInventorySingletonBehaviour.Instance.DBG_OpenAllCards();
            Sim.SIM_set("rare", "1");
            // With every inventory card opened, a single rare holocron on the band is enough for
            // Success.
            Assert.Equal(Status.Success, GameplayScene.Finish(action, band));

            Sim.SIM_set("rare", "0");
            var condition = new HasUnOpenedHolocronsConditionTask();
            var before = replies;
            // The first check sends a count request. The test waits for the band's reply before
            // the next check reads false from the zero count.
            condition.CheckCondition(band, null);
            RunUntil(() => replies > before, "the condition's count request");
            Assert.False(condition.CheckCondition(band, null));
            Sim.SIM_set("legendary", "1");
            // Disable lets the condition ask again. The loop keeps checking until the new
            // legendary count reaches it.
            condition.Disable();
            RunUntil(() => condition.CheckCondition(band, null), "the condition to see the band's holocron");
        }

        [Fact]
        public void DismissingACardOrItsAutomaticFlipMeetsTheConditionsAndAReportMarksForceAwarenessDone()
        {
            GameplayScene.ForceAwareness();
            var source = Make<BandToAppHolocronTransferBehaviour>();
            var card = new CardDialogRig();
            var dismissed = Make<CardDismissedActiveConditionBehaviour>();
            card.Dialog.DisplayCardInfo(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(29));
            EngineHost.RunFrames(3);
            Assert.False(dismissed.IsMet);
            card.CloseButton.Report();
            EngineHost.RunFrames(2);
            Assert.True(dismissed.IsMet);

            var auto = Make<AutoFlipAndDismissBehaviour>("_cardManipulator", card.Manipulator, "_backButton", new GameObject("Back"));
            var autoDismissed = Make<OnAutoDismissedActiveConditionBehaviour>("_autoDismisser", auto);
            EngineHost.RunFrame();
            var start = Time.time;
            // Opens card 29 through the band source, as a solved cube would, so the auto-dismisser
            // has a card to flip and dismiss.
            GameplayScene.OpenedCube(source, 29);
            EngineHost.RunFrames(100);
            Assert.False(autoDismissed.IsMet);
            RunUntil(() => autoDismissed.IsMet, "the automatic dismissal");
            // Even after 100 frames the dismissal has not happened. It lands between 5.25 and 5.4
            // seconds after the cube appears.
            Assert.InRange(Time.time - start, 5.25f, 5.4f);

            var done = Make<MonitorReportedBehaviour>();
            var seen = Make<HasSeenForceAwarenessStorageBehaviour>("_defaultKey", "HasSeenForceAwareness", "_defaultValue", true);
            Make<SetHasCompletedForceAwarenessOnMonitorReportedBehaviour>("_monitor", done, "_settingsStorage", seen);
            done.Report();
            // A single report stores 1 under the storage key.
            Assert.Equal(1, PlayerPrefs.GetInt("HasSeenForceAwareness"));
        }
    }
}
