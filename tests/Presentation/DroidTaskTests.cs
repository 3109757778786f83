/*
 * Runs behaviour-tree tasks outside any graph, with scene objects wrapped in BBParameter and a
 * null agent and blackboard. ExecuteAction and CheckCondition are called directly, or through
 * EffectsTests.RunTask for tasks that keep running, and the scene is checked afterwards. The tests
 * cover auto-driving to a target, physics tasks on a rigidbody, searching for a simulated toy,
 * tasks tied to a trigger volume, hacking with light and progress-bar feedback, and deactivating a
 * fragment. The private Droid helper sets up the body and volume shared by the trigger-based
 * tests.
 */
using System.Collections.Generic;
using Assets.Scripts.BehaviorTreeTasks;
using BehaviorTreeTasks;
using BehaviourTreeTasks;
using Connection.Behaviours;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using Scripts.Drive;
using Scripts.Effects;
using UI;
using UnityEngine;
using Utilities;
using Xunit;

namespace Tests.Presentation
{
    public class DroidTaskTests : EngineTest
    {
        [Fact]
        public void TheGraphDrivesTheDroidToAWaypointWatchesItDriveAndSwitchesTheDriverOff()
        {
            var rig = DriveRig.Build();
            var target = new GameObject("Charger").transform;
            target.position = new Vector3(0f, 0f, 4f);
            // One parameter is shared by the condition, the auto-drive task and the toggle task,
            // so all three see the rig's driver.
            var driver = new BBParameter<VelocityDriverBehaviour>(rig.Driver);
            var isDriving = new IsDrivingConditionTask { _velocityDriver = driver };
            var autoDrive = new AutoDriveDroidActionTask
            {
                _velocityDriver = driver,
                _driveModeSwitcher = new BBParameter<DriveModeSwitcherVelocityProviderBehaviour>(rig.Switcher),
                _target = new BBParameter<Transform>(target),
                _waitForDestinationReached = true,
            };
            Assert.False(isDriving.CheckCondition(null, null));

            // With waiting enabled, the task succeeds only once the droid is close to the target
            // at (0, 0, 4), within 0.6.
            Assert.Equal(Status.Success, EffectsTests.RunTask(autoDrive));
            Assert.True(Vector3.Distance(target.position, rig.Body.transform.position) < 0.6f);
            Assert.True(isDriving.CheckCondition(null, null));

            Assert.Equal(Status.Success, new ToggleVelocityDriverActionTask { _velocityDriver = driver, TurnVelocityDriverOn = false }.ExecuteAction(null, null));
            // One frame after switching the driver off, the condition must be false and the body's
            // velocity exactly zero.
            EngineHost.RunFrame();
            Assert.False(isDriving.CheckCondition(null, null));
            Assert.Equal(Vector3.zero, rig.Body.velocity);
        }

        [Fact]
        public void PhysicsTasksPushKnockOverAndSpinTheirBody()
        {
            var crate = Add<Rigidbody>(new GameObject("Crate"));
            crate.useGravity = false;
            // A 1 by 2 by 1 box, so its top sits a full unit above the centre where the knock-over
            // force tips it.
            Add<BoxCollider>(crate.gameObject).size = new Vector3(1f, 2f, 1f);

            new PushObjectActionTask { _forceVector = new BBParameter<Vector3>(new Vector3(1f, 0f, 0f)), _force = 5f }.ExecuteAction(crate, null);
            // Equals 5 × fixedDeltaTime to four decimals; at a 0.02 s step that is 0.1.
            Assert.Equal(5f * Time.fixedDeltaTime, crate.velocity.x, 4);
            new KnockOverObjectActionTask { _force = new BBParameter<Vector3>(new Vector3(0f, 0f, 50f)) }.ExecuteAction(crate, null);
            // A +z force applied above the centre, r = (0, h, 0), gives torque r × F = (50h, 0,
            // 0), so the spin about x is positive.
            Assert.True(crate.angularVelocity.x > 0f, "the push at the top tips it forward: " + crate.angularVelocity);
            new RotateObjectActionTask { _rotationalForce = new Vector3(0f, 100f, 0f) }.ExecuteAction(crate, null);
            Assert.True(crate.angularVelocity.y > 0f);
        }

        [Theory]
        [InlineData(true, Status.Success)]
        [InlineData(false, Status.Failure)]
        public void SearchingForTheDroidSucceedsWhenOneIsNearAndTimesOutOtherwise(bool droidNear, Status expected)
        {
            if (droidNear)
            {
                // A simulated toy is added only in the near case, before the detector is created.
                Sim.SIM_addToy(2, "BB-8", -40);
            }

            var detector = Make<RobotDetectionAdapterBehaviour>("_startScanningOnStart", false);
            var search = new SearchForBB8ActionTask { _robotDetectionAdapter = new BBParameter<RobotDetectionAdapterBehaviour>(detector), _timeoutDuration = 1f };

            Assert.Equal(expected, EffectsTests.RunTask(search));
            // A found droid finishes before 0.9 s. Otherwise the 1 s timeout gives Failure between
            // 1 and 1.1 s.
            Assert.InRange(Time.time, droidNear ? 0f : 1f, droidNear ? 0.9f : 1.1f);
        }

        /// <summary>The droid, outside a trigger volume on its left.</summary>
        private static Rigidbody Droid(out FireEventsOnTriggerBehaviour volume)
        {
            var droid = Add<Rigidbody>(new GameObject("Droid"));
            droid.useGravity = false;
            droid.transform.position = new Vector3(-3f, 0f, 0f);
            Add<SphereCollider>(droid.gameObject);
            var zone = new GameObject("Zone");
            Add<BoxCollider>(zone).size = new Vector3(2f, 2f, 2f);
            volume = Add<FireEventsOnTriggerBehaviour>(zone);
            return droid;
        }

        [Fact]
        public void TriggerTasksFollowTheDroidIntoAVolumeUntilItStopsAndOutAgain()
        {
            FireEventsOnTriggerBehaviour zone;
            var droid = Droid(out zone);
            var trigger = new BBParameter<FireEventsOnTriggerBehaviour>(zone);
            var enter = new OnTriggerEnterActionTask { _trigger = trigger };
            var exit = new OnTriggerExitActionTask { _trigger = trigger };
            var entered = new FiredTriggerEventOnEnterConditionTask { _trigger = trigger };
            var stoppedInside = new InTriggerConditionTask { _trigger = trigger, _bb8Collider = new BBParameter<Collider>(droid.GetComponent<Collider>()), _requireStopped = true };
            Assert.False(entered.CheckCondition(null, null));

            // Moving at +4 along x, the sphere's edge crosses into the box after 1.5 units of
            // travel, which lets the enter task finish.
            droid.velocity = new Vector3(4f, 0f, 0f);
            Assert.Equal(Status.Success, EffectsTests.RunTask(enter));
            Assert.True(entered.CheckCondition(null, null));
            // The droid is inside but still moving, and the stopped-inside condition requires it
            // to be at rest.
            Assert.False(stoppedInside.CheckCondition(null, null));
            droid.velocity = Vector3.zero;
            Assert.True(stoppedInside.CheckCondition(null, null));
            Assert.Equal(Status.Success, EffectsTests.RunTask(new OnTriggerStayActionTask { _trigger = trigger, _onStayDelay = 0.2f }));

            // Reversing at -4 carries the droid back out on the side it came from, so the exit
            // task can succeed.
            droid.velocity = new Vector3(-4f, 0f, 0f);
            Assert.Equal(Status.Success, EffectsTests.RunTask(exit));
            Assert.False(stoppedInside.CheckCondition(null, null));
        }

        [Theory]
        [InlineData(false, Status.Success)]
        [InlineData(true, Status.Failure)]
        public void HackingSucceedsWhileTheDroidHoldsStillInTheVolumeAndFailsWhenItMoves(bool moveAway, Status expected)
        {
            FireEventsOnTriggerBehaviour zone;
            var droid = Droid(out zone);
            // Placed at the origin, the droid starts inside the volume.
            droid.transform.position = Vector3.zero;
            var shield = Add<Light>(new GameObject("Shield"));
            var effect = Make<Effects.LightIntensityAnimatorBehaviour>("_lights", new List<Light> { shield }, "_multiplier", 1f, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            var prefab = EngineHost.CreatePrefab("Progress");
            Add<ProgressBarModuleBehaviour>(prefab, "_progressionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_progressBarFill", Add<UnityEngine.UI.Image>(new GameObject("Fill")),
                "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var progress = Make<ProgressBarModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<ProgressBarModuleBehaviour>());
            var hack = new HackActionTask
            {
                _bb8RigidBody = new BBParameter<Rigidbody>(droid), _trigger = new BBParameter<FireEventsOnTriggerBehaviour>(zone),
                _effectInterpolators = new BBParameter<List<AbstractClampedInterpolatorBehaviour>>(new List<AbstractClampedInterpolatorBehaviour> { effect }),
                _progressBarFactory = new BBParameter<ProgressBarModuleFactoryBehaviour>(progress), _hackSuccessDuration = 1f, _effectFadeOutDuration = 0.2f,
            };

            // The first call reports Running; the twenty frames after it create the progress bar,
            // and the light intensity is still expected to be 0.
            Assert.Equal(Status.Running, hack.ExecuteAction(null, null));
            EngineHost.RunFrames(20);
            Assert.NotNull(Object.FindObjectOfType<ProgressBarModuleBehaviour>());
            Assert.Equal(0f, shield.intensity);
            if (moveAway)
            {
                // Moving at 3 along x takes the droid out of the volume, so the hack is expected
                // to fail instead of lasting its 1 s.
                droid.velocity = new Vector3(3f, 0f, 0f);
            }

            Assert.Equal(expected, EffectsTests.RunTask(hack));
            EngineHost.RunFrame();
            // The progress bar is gone one frame after the task ends, whether it succeeded or
            // failed.
            Assert.Null(Object.FindObjectOfType<ProgressBarModuleBehaviour>());
        }

        [Fact]
        public void AFragmentGoesAwayOnceTheDroidHasStayedInItsVolume()
        {
            FireEventsOnTriggerBehaviour zone;
            var droid = Droid(out zone);
            var fragment = new GameObject("Fragment");
            var hum = Add<AudioSource>(new GameObject("Hum"));
            // 5000 samples on one channel at 1000 Hz is a 5 s clip, so it is still playing when
            // the task ends.
            hum.clip = AudioClip.Create("hum", 5000, 1, 1000, false);
            hum.Play();
            var deactivate = new DeactivateFragmentActionTask
            {
                _trigger = new BBParameter<FireEventsOnTriggerBehaviour>(zone), _audioSource = new BBParameter<AudioSource>(hum),
                _objectsToDeactivate = new BBParameter<List<GameObject>>(new List<GameObject> { fragment }), _stayDuration = 0.5f,
            };

            Assert.Equal(Status.Running, deactivate.ExecuteAction(null, null));
            // The droid drives toward the volume for 35 frames and then stops; the fragment is
            // still active because the 0.5 s stay has not yet been met.
            droid.velocity = new Vector3(3f, 0f, 0f);
            EngineHost.RunFrames(35);
            droid.velocity = Vector3.zero;
            Assert.True(fragment.activeSelf);

            Assert.Equal(Status.Success, EffectsTests.RunTask(deactivate));
            // Success has to both deactivate the fragment and stop the hum.
            Assert.False(fragment.activeSelf || hum.isPlaying);
        }
    }
}
