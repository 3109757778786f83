/*
 * Tests the monitors, reporters and condition tasks of the force-awareness tutorial, each of which
 * writes what it sees to a blackboard. The first test feeds the band's arm rotation, holocron
 * distance, lock and grab events, a button press and the USB state through the simulator, and
 * waits for each key or condition. The second test starts from saved tutorial progress and a
 * holocron rig. It checks the unlock and auto-enter flags, the opening monitors and the gesture
 * conditions. The third test checks delayed, one-at-a-time gesture animations and a hint image's
 * alpha fade.
 */
using System.Collections.Generic;
using System.Linq;
using Connection.Behaviours;
using ForceAwarenessFTUE;
using Scripts.Gestures.Behaviours;
using Settings;
using NodeCanvas.Framework;
using Scripts.ForceAwareness.ForceAwarenessFTUE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Gameplay
{
    public class ForceAwarenessTutorialTests : EngineTest
    {
        [Fact]
        public void TheBandsArmAngleHolocronAngleLockGrabButtonAndUsbWriteTheTutorialsBlackboard()
        {
            var band = GameplayScene.ForceAwareness();
            var blackboard = Make<Blackboard>();
            Make<ForceBandStreamingAdapterBehaviour>();
            var rotation = Make<ForceBandRotationStreamingAdapterBehaviour>();
            // The arm counts as raised when its angle lies within 60 to 120, measured against the
            // reference transform.
            var arm = Make<ArmHeightMonitorBehaviour>("_rotationStreamingAdapter", rotation, "_referenceTransformObject", new GameObject("Arm").transform,
                "_armDetectionRange", new Vector2(60f, 120f), "_blackboard", blackboard, "_blackBoardValueName", "ArmRaised");
            // With a target angle distance of 20, a distance of 45 must keep InProximity false for
            // 100 frames, and a distance of 10 must make it true.
            var proximity = Make<HolocronInProximityMonitorBehaviour>("_targetAngleDistance", 20f, "_blackboard", blackboard, "_blackBoardValueName", "InProximity");
            var reporter = Make<ForceAwarenessReporterBehaviour>("_blackboard", blackboard);
            Make<ForceBandButtonPressAdapterBehaviour>();
            Make<ForceBandButtonPressedMonitorBehaviour>("_blackboard", blackboard, "_blackBoardValueName", "ButtonPressed");
            Make<ForceBandBatteryStatusProviderBehaviour>();
            var usb = new USBPluggedInConditionTask();
            EngineHost.RunFrame();

            rotation.StartListening();
            arm.StartCheckingAngle();
            RunUntil(() => blackboard.GetValue<bool>("ArmRaised"), "the raised arm");
            Sim.SIM_set("dist", "45");
            proximity.StartCheckingAngle();
            EngineHost.RunFrames(100);
            Assert.False(blackboard.GetValue<bool>("InProximity"));
            Sim.SIM_set("dist", "10");
            RunUntil(() => blackboard.GetValue<bool>("InProximity"), "the holocron in reach");

            // Force-awareness events are enabled and the reporter is registered before the
            // simulator sends events; events sent before that would not reach the blackboard.
            band.EnableForceAwarenessEvents();
            reporter.RegisterForLockedOnEvent();
            reporter.RegisterForHolocronGrabbedEvent();
            Sim.SIM_set("event", "lockeditem");
            RunUntil(() => blackboard.GetValue<bool>("HolocronLocked"), "the lock");
            // A lock alone does not set HolocronGrabbed.
            Assert.False(blackboard.GetValue<bool>("HolocronGrabbed"));
            Sim.SIM_set("event", "grabbeditem");
            RunUntil(() => blackboard.GetValue<bool>("HolocronGrabbed"), "the grab");

            Sim.SIM_pressButton("click");
            RunUntil(() => blackboard.GetValue<bool>("ButtonPressed"), "the button");
            Sim.SIM_set("usbstate", "con");
            // The condition stays false right after the USB state changes and becomes true only
            // after frames run.
            Assert.False(usb.CheckCondition(band, blackboard));
            RunUntil(() => usb.CheckCondition(band, blackboard), "the plugged-in cable");
        }
    
        [Fact]
        public void TheTutorialsFlowMonitorsAndConditionsReactToOpeningsReportsGesturesAndSavedProgress()
        {
            // Progress is stored before the rig and the behaviours are made, so the auto-enter
            // flag is there to be read on start.
            new TutorialProgressStorage().Set(TutorialProgressMask.ShouldAutoEnterHolocronVault, true);
            var rig = new HolocronRig();
            Make<SytavanProductionStateProvider>();
            var blackboard = Make<Blackboard>();
            var opened = Make<HolocronOpenedMonitorBehaviour>("_blackboard", blackboard, "_blackBoardValueName", "Opened");
            Make<HolocronOpeningEndedMonitorBehaviour>("_holocronOpeningMonitor", rig.Factory, "_blackboard", blackboard, "_blackboardValueName", "Ended");
            var vault = Make<MainMenuItemBehaviour>("_menuItemMask", MainMenuItemMask.HolocronVault, "_lockedUI", new GameObject("Locked"), "_unlockedUI", new GameObject("Unlocked"));
            // The vault is unlocked before the first frame, so both Unlocked and AutoEnter are
            // true after it.
            vault.IsUnlocked = true;
            Make<SetUnlockBoolOnBlackboardBehaviour>("_blackboard", blackboard, "_blackBoardValueName", "Unlocked", "_mainMenuItem", vault);
            Make<SetAutoEnterBoolOnBlackboardBehaviour>("_blackboard", blackboard, "_blackBoardValueName", "AutoEnter", "_mainMenuItem", vault).
                _tutorial = TutorialProgressMask.ShouldAutoEnterHolocronVault;
            var gesture = Make<ButtonGestureReporterBehaviour>();
            var gestured = new GestureHappenedConditionTask { _gestureReporter = gesture };
            var reported = new OnReporterReportedConditionTask { _monitorReporter = gesture };
            EngineHost.RunFrame();
            Assert.True(blackboard.GetValue<bool>("Unlocked") && blackboard.GetValue<bool>("AutoEnter"));
            Assert.False(gestured.CheckCondition(gesture, blackboard) || reported.CheckCondition(gesture, blackboard));

            rig.Factory.Show();
            // Showing the factory with no card opened first ends an empty opening, which sets
            // Ended before any cube opens.
            RunUntil(() => blackboard.GetValue<bool>("Ended"), "the empty opening to end");
            GameplayScene.OpenedCube(rig.Source, 29);
            RunUntil(() => blackboard.GetValue<bool>("Opened"), "the cube to open");
            // The reset clears the Opened value that the cube set.
            opened.ResetOpenedHolocronBool();
            Assert.False(blackboard.GetValue<bool>("Opened"));
            gesture.Report();
            Assert.True(gestured.CheckCondition(gesture, blackboard));
            Assert.True(reported.CheckCondition(gesture, blackboard));
            // The reporter condition is true once after a report and false on the next check,
            // while the gesture condition stays true.
            Assert.False(reported.CheckCondition(gesture, blackboard));
        }
    
        [Fact]
        public void GestureAnimationsPlayOneAtATimeAfterTheirDelayAndHintsFadeInAndOut()
        {
            var controller = ComponentsHost.CreateAnimatorController("Gestures");
            ComponentsHost.AddState(controller, "Idle");
            var animators = new[] { "Push", "Pull" }.Select(name =>
            {
                ComponentsHost.AddState(controller, name);
                var animator = new GameObject(name).AddComponent<Animator>();
                animator.runtimeAnimatorController = controller;
                return animator;
            }).ToList();
            // One delay of 0.5 s is given for both animators.
            var player = Make<ForceAwarenessGestureAnimationPlayerBehaviour>("_animators", animators, "_delayTimes", new List<float> { 0.5f });
            var hint = Make<Image>();
            hint.color = Color.clear;
            var fader = Make<AnimateAlphaBehaviour>("_image", hint, "_fadeInTime", 0.4f, "_fadeOutTime", 0.2f);

            player.PlayAnimation(0);
            fader.FadeIn();
            // The assertions place the 0.5 s delay between 24 and 26 frames, and expect the 0.4 s
            // fade-in to be nearly complete at 24 frames and complete at 26.
            EngineHost.RunFrames(24);
            Assert.False(animators[0].GetCurrentAnimatorStateInfo(0).IsName("Push"));
            Assert.InRange(hint.color.a, 0.9f, 1f);
            EngineHost.RunFrames(2);
            Assert.True(animators[0].GetCurrentAnimatorStateInfo(0).IsName("Push"));
            Assert.Equal(1f, hint.color.a);
            // While the first animation plays, the second animator's object stays inactive.
            Assert.False(animators[1].gameObject.activeSelf);

            player.PlayAnimation(1);
            fader.FadeOut();
            EngineHost.RunFrames(11);
            // Playing index 1 deactivates the first animator's object, and the 0.2 s fade-out
            // reaches zero alpha within 11 frames.
            Assert.Equal(new[] { false, true }, animators.Select(a => a.gameObject.activeSelf));
            Assert.True(animators[1].GetCurrentAnimatorStateInfo(0).IsName("Pull"));
            Assert.Equal(0f, hint.color.a);
        }
    }
}
