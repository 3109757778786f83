/*
 * Presentation tests for driving and its settings screens. Most tests build a DriveRig, steer it
 * with arrow keys, waypoints, a behaviour-tree task or the side keys read as calibration, then
 * check the switcher's output velocity, the body's motion and the events that fire. Two further
 * tests cover the swipeable drive tutorial and the droid speed slider saved in PlayerPrefs.
 * AssertNear is shared with other test classes for tolerant vector checks.
 */
using System.Collections.Generic;
using Assets.Scripts.BehaviorTreeTasks;
using Connection;
using Drive;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.Drive;
using Scripts.Effects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Presentation
{
    public class DriveTests : EngineTest
    {
        /// <summary>
        /// Passes only when the distance between the vectors is strictly below the tolerance; the
        /// failure message shows both vectors.
        /// </summary>
        internal static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void ArrowKeysBecomeACameraRelativeVelocityUntilAWaypointTakesOver()
        {
            var rig = DriveRig.Build();
            var events = new List<string>();
            rig.Switcher.BeganAutoDrive += (s, e) => events.Add("began");
            rig.Switcher.ReachedWaypoint += (s, e) => events.Add("reached");

            // After ten frames the velocity should equal the flattened camera forward, (1, 0, 0),
            // not the camera's downward-tilted forward.
            DriveRig.Hold(KeyCode.UpArrow);
            AssertNear(rig.Forward, rig.Switcher.Velocity);

            // Kinematic, so the body stays where the test puts it while auto-drive runs, and
            // arrival can be staged by moving it by hand.
            rig.Body.isKinematic = true;
            var waypoint = rig.Body.transform.position + new Vector3(0f, 5f, 3f);
            rig.Switcher.SetWayPoint(waypoint, 1f, 2f);
            EngineHost.RunFrame();
            // The waypoint lies 5 up and 3 along z. The expected (0, 0, 2) keeps only the z
            // direction, at length 2, so the vertical offset does not appear.
            AssertNear(new Vector3(0f, 0f, 2f), rig.Switcher.Velocity);

            rig.Body.transform.position = waypoint;
            // The up arrow is still held from earlier, so once the waypoint is reached the
            // velocity returns to the keyboard's Forward.
            EngineHost.RunFrames(2);
            Assert.Equal(new[] { "began", "reached" }, events);
            AssertNear(rig.Forward, rig.Switcher.Velocity);
        }

        [Fact]
        public void AvoidancePointsPushTheVelocityAwayAndKeepEachAxisWithinOne()
        {
            var obstacle = new GameObject("Obstacle").transform;
            var rig = DriveRig.Build(new AvoidancePoint { Transform = obstacle, _noGoRadius = 1f, _radius = 3f });
            // The obstacle sits 1.5 ahead, between its no-go radius of 1 and its outer radius of
            // 3.
            obstacle.position = rig.Body.transform.position + rig.Forward * 1.5f;

            DriveRig.Hold(KeyCode.UpArrow, 1);
            var velocity = rig.Switcher.Velocity;

            // A clear path would give a component of 1 along Forward, so anything below 1 shows
            // the obstacle cut the drive.
            Assert.True(Vector3.Dot(velocity, rig.Forward) < 1f, "the obstacle ahead slows the drive: " + velocity);
            // Y must be exactly zero, and each ground axis is bounded by 1 even after the
            // avoidance push.
            Assert.True(Mathf.Abs(velocity.x) <= 1f && Mathf.Abs(velocity.z) <= 1f && velocity.y == 0f);
        }

        [Fact]
        public void APushLatchesDrivingTowardTheArrowAndTheStopThatFollowsEndsIt()
        {
            var rig = DriveRig.Build();
            var reports = new List<string>();
            Make<ReportOnDrivingStartedBehaviour>("_velocityDriver", rig.Driver).Reported += (s, e) => reports.Add("started");
            Make<ReportOnDrivingStoppedBehaviour>("_velocityDriver", rig.Driver).Reported += (s, e) => reports.Add("stopped");
            var start = rig.Body.transform.position;

            // Twenty frames of driving should have moved the body more than 1 unit ahead and
            // brought its speed to 10 along Forward, within 0.1.
            DriveRig.Hold(KeyCode.UpArrow, 20);
            Assert.True(rig.Driver.IsDriving);
            Assert.True(Vector3.Dot(rig.Body.transform.position - start, rig.Forward) > 1f);
            AssertNear(rig.Forward * 10f, rig.Body.velocity, 0.1f);

            DriveRig.Release(KeyCode.UpArrow);
            Assert.False(rig.Driver.IsDriving);
            // Exactly one start and one stop, despite ten frames with the key released.
            Assert.Equal(new[] { "started", "stopped" }, reports);
        }

        [Fact]
        public void DrivingIntoADirectionTheGraphForbidsIsReportedOnceAsAViolation()
        {
            var rig = DriveRig.Build();
            var allowForwardOnly = new SetAllowedDrivingDirectionsActionTask
            {
                _restrictedVelocityProvider = new BBParameter<RestrictedVelocityProviderBehaviour>(rig.Restricted),
                _driveDirection = DriveDirection.Forward,
            };
            // The task runs directly with no agent or blackboard and should narrow the allowed set
            // to Forward only.
            Assert.Equal(Status.Success, allowForwardOnly.ExecuteAction(null, null));
            var violations = 0;
            Make<RestrictedDriveViolationReporterBehaviour>("_velocityDriver", rig.Driver).Reported += (s, e) => violations++;

            DriveRig.Hold(KeyCode.UpArrow);
            Assert.Equal(0, violations);

            // ReleaseKey rather than Release, so no frame passes between dropping up and pressing
            // down.
            EngineHost.ReleaseKey(KeyCode.UpArrow);
            DriveRig.Hold(KeyCode.DownArrow);
            // Ten frames of backward input count as a single violation, not one per frame, and the
            // output velocity is held at zero.
            Assert.Equal(1, violations);
            Assert.Equal(Vector3.zero, rig.Switcher.Velocity);
        }

        [Theory]
        [InlineData(KeyCode.RightArrow, 1f, 0f)]
        [InlineData(KeyCode.LeftArrow, -1f, 0f)]
        [InlineData(KeyCode.DownArrow, 0f, -1f)]
        public void APushWithASideKeyOrAPullCalibratesWhereTheWristPoints(KeyCode key, float right, float forward)
        {
            var rig = DriveRig.Build();
            Make<GyroAdjustedHeadingCalibraterBehaviour>("_forcePushGestureReporter", rig.Push, "_forcePullGestureReporter", rig.Pull);

            DriveRig.Hold(key);

            // With Forward (1, 0, 0), up × forward gives (0, 0, -1), so the right arrow expects
            // -Z, the left arrow expects +Z and the down arrow expects (-1, 0, 0).
            var cameraRight = Vector3.Cross(Vector3.up, rig.Forward);
            AssertNear(cameraRight * right + rig.Forward * forward, rig.Switcher.Velocity);
        }

        [Fact]
        public void TheKeyboardSendsCameraRelativeRollCommandsToTheBandAdapterAndOneStop()
        {
            DriveRig.Build();
            var commands = new List<string>();
            ForceBandRollCommandStreamingAdapterBehaviour.Instance.RollCommandReceived += (s, e) => commands.Add(e.Heading + "@" + e.Speed);

            DriveRig.Hold(KeyCode.RightArrow, 3);
            DriveRig.Release(KeyCode.RightArrow, 5);

            // Each command is recorded as heading@speed. Three held frames give three 90@1
            // commands, and five released frames give a single 0@0.
            Assert.Equal(new[] { "90@1", "90@1", "90@1", "0@0" }, commands);
        }
    
        [Fact]
        public void TheDriveTutorialSwipesThroughItsThreePagesAndWrapsAround()
        {
            // Two separate 1x1 sprites, so Assert.Same can tell the page-line dot from the solid
            // page-line mark.
            var dot = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            var solid = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            var lines = new[] { Add<Image>(new GameObject("L0")), Add<Image>(new GameObject("L1")), Add<Image>(new GameObject("L2")) };
            var caption = Add<TextMesh>(new GameObject("Caption"));
            var body = CameraTests.TriggerAnimator(new GameObject("Body"), "roll", "turn", "stop");
            var tutorial = Make<TryDrivingModuleBehaviour>("_pagelineImages", lines, "_pageline", dot, "_pagelineSolid", solid, "_bodyAnimator", body,
                "_triggerNames", new[] { "roll", "turn", "stop" }, "_captions", new[] { "Roll", "Turn", "Stop" }, "_text", caption);
            // A swipe puts the pointer down at (500, 500), lifts it dx pixels to the side, then
            // runs a frame so the page change shows.
            System.Action<float> swipe = dx =>
            {
                tutorial.SetStartPos(new PointerEventData(null) { position = new Vector2(500f, 500f) });
                tutorial.SwipePresentation(new PointerEventData(null) { position = new Vector2(500f + dx, 500f) });
                EngineHost.RunFrame();
            };
            EngineHost.RunFrame();
            Assert.Equal("Roll", caption.text);

            // A leftward drag of 200 advances from Roll to Turn, marks the second page line solid
            // and sets the animator to its turn state.
            swipe(-200f);
            Assert.Equal("Turn", caption.text);
            Assert.Same(solid, lines[1].sprite);
            Assert.True(CameraTests.InState(body, "turn"));
            // Two rightward drags go back from Turn past Roll and wrap to Stop, the last page,
            // leaving only the third line solid.
            swipe(200f);
            swipe(200f);
            Assert.Equal("Stop", caption.text);
            Assert.Equal(new[] { dot, dot, solid }, new[] { lines[0].sprite, lines[1].sprite, lines[2].sprite });
        }

        [Fact]
        public void TheDroidSpeedSettingShowsTheSavedSpeedAndSavesTheSlider()
        {
            // Saved before the setting exists, so the first frame must load 0.3 into both the
            // slider and the fill.
            PlayerPrefs.SetFloat("DroidSpeed", 0.3f);
            var slider = Add<Slider>(new GameObject("Speed"));
            var fill = Add<Image>(new GameObject("Fill"));
            var setting = Make<DriveSettingPresentationBehaviour>("_slider", slider, "_mask", new GameObject("Mask", typeof(RectTransform)).transform, "_image", fill);
            slider.onValueChanged.AddListener(value => setting.SetDroidSpeedFromSlider(slider));

            EngineHost.RunFrame();
            Assert.Equal(new[] { 0.3f, 0.3f }, new[] { slider.value, fill.fillAmount });
            // Setting the value raises onValueChanged, so the listener saves 0.8 without a frame
            // being run.
            slider.value = 0.8f;

            Assert.Equal(0.8f, PlayerPrefs.GetFloat("DroidSpeed"));
            Assert.Equal(0.8f, fill.fillAmount);
        }
    }
}
