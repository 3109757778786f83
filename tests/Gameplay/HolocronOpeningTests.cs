/*
 * Runs the whole opening screen on a HolocronRig. The streamed wrist turns the cube until its
 * hidden face meets the camera. The cube then plays its open animation, the card dialog shows, the
 * cube is destroyed and the card moves into the inventory. Closing the dialog ends the screen. A
 * second test turns off the automatic next request and asks for the next cube by hand.
 */
using System.Linq;
using ForceAwareness;
using Scripts.ForceAwarenessInventory;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class HolocronOpeningTests : EngineTest
    {
        [Fact]
        public void TheWristTurnsTheCubeUntilItsHiddenFaceMeetsTheCameraThenTheCardShowsAndTheScreenEnds()
        {
            var rig = new HolocronRig("rare");
            var ended = false;
            rig.Factory.Ended += (sender, e) => ended = true;
            RunUntil(() => rig.Source.UnopenedHolocronCount == 1, "the band's holocron count");

            var cube = rig.ShowCube();
            Assert.True(EngineHost.RunUntil(() => rig.Card.Dialog.IsShowing, 10f), "the card to show");
            // When the card shows, the cube is already in its open state.
            Assert.True(cube.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Holocron_Open"));
            RunUntil(() => cube == null, "the opened cube to go");
            Assert.Equal(Rarity.Rare, CardInventorySingletonBehaviour.Instance.GetCardsOwned().Single(c => c.Id != 29).Rarity.Rarity);
            // Opening consumes the only holocron, leaving no unopened count in the inventory.
            Assert.Equal(0, CardInventorySingletonBehaviour.Instance.CountUnopenedHolocrons());
            rig.Card.CloseButton.Report();
            RunUntil(() => ended, "the screen to end");
        }

        [Fact]
        public void TheFactoryAsksTheOpeningItShowsForTheNextCube()
        {
            var rig = new HolocronRig("rare");
            // Turns off the request that would follow a dismissed card, so only the explicit
            // RequestNextCard below spawns a new cube.
            SetField(rig.Factory, "_shouldRequestCardAfterCardDismissed", false);
            RunUntil(() => rig.Source.UnopenedHolocronCount == 1, "the band's holocron count");
            var first = rig.ShowCube();

            rig.Factory.RequestNextCard();
            EngineHost.RunFrame();
            // Asking for the next card destroys the first cube and spawns another within one
            // frame.
            Assert.True(first == null);
            Assert.NotNull(Object.FindObjectOfType<HolocronCubeBehaviour>());
        }
    }
}
