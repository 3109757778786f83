/*
 * Shows the first weapon card, one that has a combat training definition, in the card dialog with
 * its gestures enabled. It checks that only that card's gesture animations come up alongside the
 * weapon back. Horizontal touches hide and then restore them, and a report from the monitor fakes
 * a tap that closes the card. The closed dialog hides the gestures and puts them back under the
 * dialog's gesture root.
 */
using System.Linq;
using Assets.Scripts.UI;
using CombatTraining;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class WeaponCardGestureTests : EngineTest
    {
        [Fact]
        public void AWeaponCardsGestureAnimationsShowWithItsBackAndAreTakenBackWhenAFakedTapClosesIt()
        {
            var card = new CardDialogRig();
            var close = Make<MonitorReportedBehaviour>();
            Make<FakeATapToCloseCardOnMonitorReportedBehaviour>("_monitor", close, "_cardManipulator", card.Manipulator);
            var weapon = StaticDataProvider.Instance.ForceAwarenessCardDefinitions.Values.First(c => c.CombatTrainingDef != null);
            // The gesture paths are the keys into the dialog's gesture animations, so they pick
            // out which animations should show.
            var keys = StaticDataProvider.Instance.GetGestureDefinitionsForCombatTrainingCardID(weapon.CombatTrainingDef.Id).Select(g => g.GesturePath).ToList();
            card.Dialog.ShowCombatTrainingGestures = true;
            card.Dialog.DisplayCardInfo(weapon);
            EngineHost.RunFrames(3);

            var gestures = keys.Select(key => card.GestureAnimations[key]).ToList();
            Assert.True(card.WeaponBack.activeSelf);
            // Each expected animation is active and now under a parent whose name starts with "S".
            Assert.All(gestures, g => Assert.True(g.activeSelf && g.transform.parent.name.StartsWith("S")));
            Assert.All(card.GestureAnimations.Values.Except(gestures), g => Assert.False(g.activeSelf));
            // After touches at x -0.5 and then 0.5, fifteen frames apart, the gestures are hidden.
            // One more touch at 0.5 brings them back.
            card.Touch(-0.5f, 0.1f);
            EngineHost.RunFrames(15);
            card.Touch(0.5f, 0.1f);
            EngineHost.RunFrames(15);
            Assert.All(gestures, g => Assert.False(g.activeSelf));
            card.Touch(0.5f, 0.1f);
            EngineHost.RunFrames(15);
            Assert.All(gestures, g => Assert.True(g.activeSelf));

            // The monitor's report makes the fake-tap behaviour close the card through the
            // dialog's manipulator.
            close.Report();
            EngineHost.RunFrames(2);
            Assert.False(card.Dialog.IsShowing);
            Assert.All(gestures, g => Assert.False(g.activeSelf));
            Assert.All(gestures, g => Assert.Same(card.Gestures.transform, g.transform.parent));
        }
    }
}
