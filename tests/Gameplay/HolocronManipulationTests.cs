/*
 * Checks the three ways a player handles the cube. A held touch turns it, a mouse fling sets it
 * spinning until it slows to a stop, and a click on a holocron raises the static dismissal event
 * with its card id and destroys it. The manipulator is destroyed before the swipe control is
 * added, so only one input script moves the cube at a time.
 */
using Scripts.ForceAwarenessInventory;
using UnityEngine;
using Xunit;

namespace Tests.Gameplay
{
    public class HolocronManipulationTests : EngineTest
    {
        [Fact]
        public void AHeldTouchTurnsTheCubeAFlingKeepsItSpinningUntilItSlowsAndAClickDismissesIt()
        {
            var camera = Make<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            var cube = new GameObject("Holocron");
            Make<HolocronManipulatorBehaviour>("_holocronCube", cube.transform);
            var spinning = Make<HolocronSpin>();
            // A stationary touch at three quarters of the screen width, held for 50 frames, turns
            // the cube to 330 degrees (minus 30) and the spin object to 30.
            EngineHost.SetTouches(new Touch { position = new Vector2(Screen.width * 0.75f, Screen.height / 2f), phase = TouchPhase.Stationary });
            EngineHost.RunFrames(50);
            EngineHost.SetTouches();
            Assert.Equal(330f, cube.transform.eulerAngles.y, 0);
            Assert.Equal(30f, spinning.transform.eulerAngles.y, 0);

            Object.Destroy(Object.FindObjectOfType<HolocronManipulatorBehaviour>());
            Make<HolocronSwipeControl>("_holocronCube", cube.transform);
            EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
            EngineHost.PressKey(KeyCode.Mouse0);
            // Drags from half to about nine tenths of the screen width in steps of 0.05, one frame
            // per step, so the release carries speed.
            for (var x = 0.5f; x < 0.9f; x += 0.05f)
            {
                EngineHost.SetMousePosition(new Vector3(Screen.width * x, Screen.height / 2f, 0f));
                EngineHost.RunFrame();
            }

            EngineHost.ReleaseKey(KeyCode.Mouse0);
            EngineHost.RunFrames(2);
            var released = cube.transform.rotation;
            EngineHost.RunFrames(5);
            // The cube still turns after release, and after 500 more frames it has stopped.
            Assert.NotEqual(released, cube.transform.rotation);
            EngineHost.RunFrames(500);
            var stopped = cube.transform.rotation;
            EngineHost.RunFrames(5);
            Assert.Equal(stopped, cube.transform.rotation);

            var dismissed = 0;
            // Records the card id from the event. The event is static, so the handler is removed
            // right after the click to keep it off other tests.
            System.EventHandler<HolocronDismissedEventArgs> onDismissed = (sender, e) => dismissed = e.CardDefID;
            HolocronBehaviour.HolocronDismissed += onDismissed;
            var holocron = Make<HolocronBehaviour>();
            // The id given here is the one the dismissal event is expected to carry.
            holocron.SetCardUID(7);
            holocron.SendMessage("OnMouseDown");
            HolocronBehaviour.HolocronDismissed -= onDismissed;
            EngineHost.RunFrame();
            Assert.Equal(7, dismissed);
            // By the next frame the clicked holocron has been destroyed.
            Assert.True(holocron == null);
        }
    }
}
