/*
 * Tests camera behaviours and the behaviour-tree tasks that drive them. A path task snaps the
 * camera to the start, runs it along a three-point path and looks at a target. The drive camera
 * follows a moving rigidbody, and a trigger volume changes its offset. Camera effects are played
 * through an animator built with one trigger per state. The main camera is handed to a canvas
 * along with bloom settings and culling mask, and a condition turns blur on.
 */
using Assets.Scripts.BehaviorTreeTasks;
using BehaviorTreeTasks;
using Cameras;
using Effects;
using GyroRecording;
using ModulePresentationV2;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.Animations;
using Scripts.Effects;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Utilities;
using Xunit;

namespace Tests.Presentation
{
    public class CameraTests : EngineTest
    {
        /// <summary>An animator with an idle state and one state per trigger, entered from any state.</summary>
        internal static Animator TriggerAnimator(GameObject gameObject, params string[] triggers)
        {
            var controller = ComponentsHost.CreateAnimatorController("Triggers");
            ComponentsHost.AddState(controller, "idle");
            foreach (var trigger in triggers)
            {
                ComponentsHost.AddState(controller, trigger);
                // A transition named after the trigger leads to the state of the same name from a
                // null source state.
                ComponentsHost.AddTriggerTransition(controller, null, trigger, trigger);
            }

            var animator = Add<Animator>(gameObject);
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        internal static bool InState(Animator animator, string state)
        {
            // Reads only layer 0, the one layer the built controller has.
            return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        [Fact]
        public void APathTaskSnapsTheCameraToThePathStartEasesItAlongAndEndsAtThePathEnd()
        {
            var gameCamera = Make<Camera>();
            // The game camera starts inactive so the check below shows that the path task switches
            // it on.
            gameCamera.gameObject.SetActive(false);
            var pathCamera = Make<PathCameraBehaviour>();
            Make<CameraProviderBehaviour>("_pathingCamera", pathCamera, "_gameCamera", gameCamera);
            var target = new GameObject("Target").transform;
            target.position = new Vector3(3f, 4f, 10f);
            // The path runs (0,0,0), (3,0,0), (3,4,0), 7 units in all, and looks at the target
            // with no offset.
            var path = Make<LineSegmentsPathBehaviour>("_points", new[] { Vector3.zero, new Vector3(3f, 0f, 0f), new Vector3(3f, 4f, 0f) },
                "_speed", 50f, "_snapToBeginning", true,
                "_sampler", Make<ElapsedTimeSamplingValueEvaluatorBehaviour>("_duration", 1f),
                "_lookAtPath", Make<OffsetFromTransformPathBehaviour>("_target", target, "_offset", Vector3.zero));
            // The path object sits at z = 1, so the camera starts at (0,0,1) and ends at (3,4,1).
            path.transform.position = new Vector3(0f, 0f, 1f);
            var task = new SetCameraPathStuffActionTask { _path = new BBParameter<AbstractCameraPathBehaviour>(path), _waitForPathEnd = new BBParameter<bool>(true) };

            // With wait-for-end set, the task reports Running while the camera moves.
            Assert.Equal(Status.Running, task.ExecuteAction(null, null));
            Assert.Equal(new Vector3(0f, 0f, 1f), pathCamera.transform.position);
            Assert.True(gameCamera.gameObject.activeSelf);
            EngineHost.RunFrames(25);
            // (3, 0.5, 1) lies 3.5 of the path's 7 units along, just past the corner.
            DriveTests.AssertNear(new Vector3(3f, 0.5f, 1f), pathCamera.transform.position, 0.2f);
            var status = Status.Running;
            // The task is polled once a frame until it stops returning Running.
            RunUntil(() => (status = task.ExecuteAction(null, null)) != Status.Running, "the path's end");

            Assert.Equal(Status.Success, status);
            DriveTests.AssertNear(new Vector3(3f, 4f, 1f), pathCamera.transform.position, 0.05f);
            // From (3,4,1) the target at (3,4,10) lies 9 units straight along +z, so the camera
            // faces Vector3.forward.
            DriveTests.AssertNear(Vector3.forward, pathCamera.transform.forward, 0.05f);
            var gyroCamera = Make<SetGyroCameraToPathLastFrameBehaviour>("_cameraPath", path);
            gyroCamera.SnapToPathEnd();
            Assert.Equal(new Vector3(3f, 4f, 1f), gyroCamera.transform.position);
        }

        [Fact]
        public void TheDriveCameraFollowsItsTargetAndATriggerVolumeChangesItsOffset()
        {
            var droid = Add<Rigidbody>(new GameObject("Droid"));
            droid.useGravity = false;
            Add<SphereCollider>(droid.gameObject);
            var camera = Make<DynamicCameraBehaviour>("_target", droid.transform, "_cameraOffset", new Vector3(0f, 0f, -1f), "_speed", 50f);
            // With the droid at the origin, the (0,0,-1) offset scaled to 5 units places the
            // camera at (0,0,-5).
            Assert.Equal(new Vector3(0f, 0f, -5f), camera.transform.position);
            var volume = new GameObject("Volume");
            volume.transform.position = new Vector3(3f, 0f, 0f);
            Add<BoxCollider>(volume);
            Add<SetDriveCameraOffsetBehaviour>(volume, "_dynamicCameraBehaviour", camera, "_cameraOffset", new Vector3(0f, 1f, -1f));

            // At 10 units a second along x, the droid passes the volume at x = 3 within the 30
            // frames.
            droid.velocity = new Vector3(10f, 0f, 0f);
            EngineHost.RunFrames(30);
            // The new offset normalizes to about (0, 0.71, -0.71); at 5 units the camera sits
            // about 3.54 above and 3.54 behind the droid.
            var offset = new Vector3(0f, 1f, -1f).normalized;
            DriveTests.AssertNear(droid.transform.position + offset * 5f, camera.transform.position, 0.05f);
            DriveTests.AssertNear(-offset, camera.transform.forward, 0.05f);

            // With follow off, the camera stays where it is but keeps turning toward the droid as
            // it moves on.
            new ChangeCameraModeActionTask { _driveCamera = new BBParameter<DynamicCameraBehaviour>(camera), _follow = false, _cameraOffset = new BBParameter<Vector3>(Vector3.back) }.ExecuteAction(null, null);
            var parked = camera.transform.position;
            EngineHost.RunFrames(10);
            Assert.Equal(parked, camera.transform.position);
            DriveTests.AssertNear((droid.transform.position - parked).normalized, camera.transform.forward);
        }

        [Fact]
        public void CameraEffectsPlayByTriggerAndStopAfterTheirDuration()
        {
            var player = Add<CameraEffectsPlayerBehaviour>(TriggerAnimator(new GameObject("Effects"), "shake", "flash", "stop").gameObject);
            Make<CameraProviderBehaviour>("_environmentalEffectsPlayer", player);
            EngineHost.RunFrame();
            // The task plays "shake" for 0.5 seconds.
            var task = new PlayCameraEffectActionTask { _cameraEffectsPlayer = new BBParameter<CameraEffectsPlayerBehaviour>(player), _stateName = new BBParameter<string>("shake"), _duration = 0.5f };

            // The task succeeds at once, and the effect goes on without it.
            Assert.Equal(Status.Success, task.ExecuteAction(null, null));
            EngineHost.RunFrame();
            Assert.True(InState(player.GetComponent<Animator>(), "shake"));
            EngineHost.RunFrames(30);
            Assert.True(InState(player.GetComponent<Animator>(), "stop"));

            // The trigger is sent to the effects player registered with the camera provider.
            Make<SetEnvironmentalCameraEffectAnimatorTriggerBehaviour>("_triggerName", "flash").Run();
            EngineHost.RunFrame();
            Assert.True(InState(player.GetComponent<Animator>(), "flash"));
        }

        [Fact]
        public void TheMainCameraIsGivenToTheCanvasWithItsBloomAndBlurComesOnWithACondition()
        {
            var main = Make<Camera>();
            // The tag makes this camera the main camera that the injector finds.
            main.gameObject.tag = "MainCamera";
            var bloom = Add<BloomOptimized>(main.gameObject);
            var blur = Add<Blur>(main.gameObject);
            blur.enabled = false;
            var mask = Add<CacheAndSetCameraCullingMaskBehaviour>(main.gameObject);
            var configurator = Make<CameraBloomConfiguratorBehaviour>("_bloomSettings", new BloomSettings { Intensity = 2f, Threshold = 0.5f, BlurSize = 3f, BlurIterations = 4 });
            var canvasObject = new GameObject("Canvas");
            var canvas = Add<Canvas>(canvasObject);
            var scaler = Add<CanvasScaler>(canvasObject);
            Add<MainCameraCanvasInjectorBehaviour>(canvasObject, "_bloomConfigurator", configurator);
            var start = Make<StartManuallyConditionBehaviour>();
            Make<BlurCameraOnConditionMetBehaviour>("_startConditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { start }, "_blurCam", blur);

            // The injector has already set the canvas camera, the bloom values and a culling mask
            // of 0 before any frame runs. The canvas scaler comes on only after the first frame.
            Assert.Same(main, canvas.worldCamera);
            Assert.Equal(new[] { 2f, 0.5f, 3f, 4f }, new[] { bloom.intensity, bloom.threshold, bloom.blurSize, bloom.blurIterations });
            Assert.False(scaler.enabled);
            Assert.Equal(0, main.cullingMask);
            EngineHost.RunFrame();
            Assert.True(scaler.enabled);
            mask.ResetCullingMask();
            // -1 has every bit set, so the reset brings back all layers the camera culled before
            // the mask was cached.
            Assert.Equal(-1, main.cullingMask);

            // Starting the condition enables the Blur component that was switched off at setup.
            start.StartCondition();
            Assert.True(blur.enabled);
        }
    }
}
