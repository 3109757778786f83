/*
 * Checks the visual effect behaviours and the behaviour-tree tasks that drive them. These cover
 * fog tweens, light intensity and colour animations, material and sprite colours, a lock that
 * turns and unwinds, billboards, scrolling textures, ticker text, image fades, and tasks that
 * toggle objects, cameras, animators and transforms. Each test sets an effect up, starts it
 * directly or through a task, advances a counted number of frames and compares the resulting
 * engine state. RunTask is shared with the other test classes so they can tick any action task to
 * completion.
 */
using System.Collections.Generic;
using Assets.Scripts.BehaviorTreeTasks;
using BehaviorTreeTasks;
using Effects;
using GraphicsUtilities;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using Scripts.Effects;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.Presentation
{
    public class EffectsTests : EngineTest
    {
        /// <summary>Ticks the task once a frame, as a graph does, until it finishes.</summary>
        internal static Status RunTask(ActionTask task, Component agent = null)
        {
            // The first tick starts the task, and its status is carried into the loop below.
            var status = task.ExecuteAction(agent, null);
            // The condition short-circuits: once a tick has returned anything but Running the task
            // is not ticked again; otherwise it is ticked once per check and the new status is
            // stored. The task's name labels the wait.
            RunUntil(() => status != Status.Running || (status = task.ExecuteAction(agent, null)) != Status.Running, task.name);
            return status;
        }

        /// <summary>
        /// Both keys are opaque, black at 0 and white at 1, so a gradient value t gives a grey with
        /// red t: 0.5 yields red 0.5.
        /// </summary>
        private static Gradient BlackToWhite()
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            return gradient;
        }

        [Fact]
        public void FogTasksTweenTheSceneFogAndFinishWithTheTween()
        {
            var fog = Make<WorldFogControlerBehaviour>();
            // The colour tween takes 1 s and the density tween 0.5 s, and both wait until they
            // finish, so each returns Running on its first tick.
            var color = new ChangeGlobalFogColorBehaviour { _controller = new BBParameter<WorldFogControlerBehaviour>(fog), _newFogColor = Color.red, _waitTillFinish = true, _interpalationLength = 1f };
            var density = new FogDensitySetterTask { _controler = new BBParameter<WorldFogControlerBehaviour>(fog), _fogDensity = 0.5f, _waitTillFinish = true, _interpalationLength = 0.5f };

            Assert.Equal(Status.Running, color.ExecuteAction(null, null));
            Assert.Equal(Status.Running, density.ExecuteAction(null, null));
            // 13 frames, about 0.26 s, is roughly half of the 0.5 s density tween.
            EngineHost.RunFrames(13);
            Assert.InRange(RenderSettings.fogDensity, 0.2f, 0.3f);
            Assert.Equal(Status.Success, RunTask(density));
            Assert.Equal(0.5f, RenderSettings.fogDensity);
            // The colour tween runs twice as long, so it is still running after the density tween
            // has finished.
            Assert.Equal(Status.Running, color.ExecuteAction(null, null));
            Assert.Equal(Status.Success, RunTask(color));
            Assert.Equal(Color.red, RenderSettings.fogColor);
        }

        [Fact]
        public void LightsPulseAlongTheirCurvesAndAStoppedPulseFadesBackToTheSceneIntensity()
        {
            var light = Add<Light>(new GameObject("Lamp"));
            light.intensity = 0.3f;
            // The pulse curve rises to 2 at the middle of its 1 s duration and settles at 1; it is
            // started through a task instead of on Start.
            var pulse = Add<LightAnimationBehaviour>(light.gameObject, "_light", light, "_animateOnStart", false, "_animationDuration", 1f,
                "_curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 2f), new Keyframe(1f, 1f)));
            // The colour animation samples the black-to-white gradient up to 0.5 over 0.5 s.
            var colour = Add<LightColorAnimaitonBehaviour>(light.gameObject, "_light", light, "_grad", BlackToWhite(), "_endValue", 0.5f, "_animationDuration", 0.5f);
            var others = new[] { Add<Light>(new GameObject("A")), Add<Light>(new GameObject("B")) };
            // The two other lights share an intensity animator that scales a linear 0-to-1 curve
            // by 4, and a colour animator that fades from black to blue.
            var intensity = Make<LightIntensityAnimatorBehaviour>("_lights", new List<Light>(others), "_multiplier", 4f, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            var tint = Make<LightColorAnimatorBehaviour>("_lights", new List<Light>(others), "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_fadeStartColor", Color.black, "_fadeEndColor", new Color(0f, 0f, 1f, 1f));
            EngineHost.RunFrame();

            Assert.Equal(Status.Success, new LightAnimatorControlTask { _light = pulse, _start = true }.ExecuteAction(null, null));
            new LightAnimationPlayerTask { _light = new BBParameter<LightColorAnimaitonBehaviour>(colour) }.ExecuteAction(null, null);
            // Fading in over 0.5 s and playing the intensity interpolators forward for 0.5 s from
            // a reset time both end at the ends of their curves.
            new FadeInEffectActionTask { _effectInterpolators = new BBParameter<List<AbstractClampedInterpolatorBehaviour>>(new List<AbstractClampedInterpolatorBehaviour> { tint }), _duration = 0.5f }.ExecuteAction(null, null);
            new PlayInterpolatorsForDurationActionTask { _interpolators = new BBParameter<List<AbstractClampedInterpolatorBehaviour>>(new List<AbstractClampedInterpolatorBehaviour> { intensity }), _duration = 0.5f, _playForward = true, _resetTime = true }.ExecuteAction(null, null);
            // 26 frames is about 0.52 s: the pulse is near its peak of 2, and the 0.5 s animations
            // have finished at intensity 1 * 4 = 4, full blue and red 0.5.
            EngineHost.RunFrames(26);
            Assert.InRange(light.intensity, 1.8f, 2f);
            Assert.Equal(new[] { 4f, 4f }, new[] { others[0].intensity, others[1].intensity });
            Assert.Equal(new Color(0f, 0f, 1f, 1f), others[1].color);
            Assert.Equal(0.5f, light.color.r, 2);

            // Stopping the pulse is expected to ease the lamp back to the 0.3 intensity it had
            // before animating, within 60 frames.
            new LightAnimatorControlTask { _light = pulse, _start = false }.ExecuteAction(null, null);
            EngineHost.RunFrames(60);
            Assert.Equal(0.3f, light.intensity, 2);
        }

        [Fact]
        public void MaterialsAndSpritesTakeTheirAnimatedColours()
        {
            var cube = Add<MeshRenderer>(new GameObject("Cube"));
            cube.material = new Material(Shader.Find("Standard"));
            // The lerp task moves the cube material's colour to red over 0.5 s.
            var lerp = new MaterialColorLerperActionTask { _meshRenderer = new BBParameter<MeshRenderer>(cube), _endColor = Color.red, _duration = 0.5f };
            var source = new Material(Shader.Find("UI"));
            var image = Add<Image>(new GameObject("Image"));
            // The manager gives the image its own material instance built from source, so
            // animating it leaves the source material untouched.
            var manager = Add<ImageMaterialManagerBehaviour>(image.gameObject, "_materialSource", source, "_image", image);
            Add<AnimateManagedMaterailColorBehaviour>(image.gameObject, "_materialManager", manager, "_colorName", "_TintColor", "_animationDuration", 0.5f,
                "_grad", BlackToWhite(), "_endValue", 1f, "_playOnStart", true);
            var sprites = new[] { Add<SpriteRenderer>(new GameObject("S0")), Add<SpriteRenderer>(new GameObject("S1")), Add<SpriteRenderer>(new GameObject("S2")) };
            // The three sprites are animated one after another for 0.1 s each, up to gradient
            // value 0.5; after a full pass the list reports and, with _endAnimationAfterReport
            // set, stops.
            var list = Make<SpriteRendererListColorAnimatorBehaviour>("_gradient", BlackToWhite(), "_sprites", sprites, "_animationDuration", 0.1f, "_endValue", 0.5f,
                "_itterate", true, "_playOnStart", true, "_reportAfterFullItteration", true, "_endAnimationAfterReport", true);
            var laps = 0;
            list.Reported += (s, e) => laps++;

            Assert.Equal(Status.Success, RunTask(lerp));
            Assert.Equal(Color.red, cube.material.color);
            Assert.Same(manager.MaterialInstance, image.material);
            Assert.NotSame(source, image.material);
            // The image animation runs for 0.5 s to gradient value 1, which is white, and it has
            // already finished while the lerp task ran.
            Assert.Equal(Color.white, image.material.GetColor(Shader.PropertyToID("_TintColor")));
            // 30 more frames would allow another pass if the list kept going, yet only one lap is
            // expected, and sprites 1 and 2 each keep red 0.5.
            EngineHost.RunFrames(30);
            Assert.Equal(1, laps);
            Assert.Equal(new[] { 0.5f, 0.5f }, new[] { sprites[1].color.r, sprites[2].color.r });
        }

        [Fact]
        public void AnInterruptedLockTurnsBackToZero()
        {
            // The lock turner goes on an object that also carries an AudioSource.
            var turner = Add<LockTurner>(Add<AudioSource>(new GameObject("Lock")).gameObject);
            turner.StartUnlocking();
            EngineHost.RunFrames(50);
            // After 50 frames, about 1 s, the lock has turned between 20 and 25 degrees about z.
            Assert.InRange(turner.transform.eulerAngles.z, 20f, 25f);

            // Setting the public _interrupt field reverses the turn, which is expected to be back
            // at exactly 0 degrees within 110 frames.
            turner._interrupt = true;
            EngineHost.RunFrames(110);
            Assert.Equal(0f, turner.transform.eulerAngles.z);
        }

        [Fact]
        public void GraphicHelpersFaceTheCameraScrollTextureRevealTickerTextAndFadeImages()
        {
            var camera = Make<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // The camera sits at z = -10, and the billboard is expected to end up facing down -z,
            // checked within a tolerance by DriveTests.AssertNear.
            var board = Make<BillboardBehaviour>("_camera", camera);
            var belt = Add<MeshRenderer>(new GameObject("Belt"));
            belt.material = new Material(Shader.Find("Belt"));
            // The scroller offsets the main texture by its speeds times elapsed time, so after t
            // seconds the offset is (0.5 t, t).
            Add<TextureScrollerBehaviour>(belt.gameObject, "xSpeed", 0.5f, "ySpeed", 1f);
            var text = Add<Text>(new GameObject("Ticker"));
            var ticker = Add<AurebeshTextRevealBehavour>(text.gameObject, "text", text);
            // The alpha curve runs from 1 to 0 over 0.5 s, so after 50 frames the Image on this
            // object is fully transparent.
            var alpha = Add<AnimateImageAlphaBehaviour>(new GameObject("Fade"), "_animationInterpolationCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f), "_animationTime", 0.5f);

            // The task hands the message to the reveal behaviour; after 50 frames the text must
            // equal the exact markup string asserted below.
            new MissionTickerUpdateActionTask { _missionTicker = new BBParameter<AurebeshTextRevealBehavour>(ticker), _message = "GO" }.ExecuteAction(null, null);
            EngineHost.RunFrames(50);

            DriveTests.AssertNear(Vector3.back, board.transform.forward);
            Assert.Equal(new Vector2(Time.time * 0.5f, Time.time), belt.material.mainTextureOffset);
            Assert.Equal("G<font=\"AUREBESH2 SDF\"><size=18>O<", text.text);
            Assert.Equal(0f, alpha.GetComponent<Image>().color.a);
        }

        [Fact]
        public void SceneObjectTasksSwitchObjectsAnimatorsCamerasAndTransforms()
        {
            // The door animator comes from CameraTests.TriggerAnimator and has open, close and
            // wave triggers.
            var door = CameraTests.TriggerAnimator(new GameObject("Door"), "open", "close", "wave");
            var props = new List<GameObject> { new GameObject("P1"), new GameObject("P2") };
            var cameraA = Make<Camera>();
            var cameraB = Make<Camera>();
            cameraB.transform.localPosition = new Vector3(1f, 2f, 3f);
            var mover = new GameObject("Mover").transform;
            var target = new GameObject("Target").transform;
            target.position = new Vector3(2f, 0f, 0f);
            // One frame runs so the new objects have started before the tasks act on them.
            EngineHost.RunFrame();

            Assert.Equal(Status.Success, new ActivateGameObjectActionTask { _gameObjectParam = new BBParameter<GameObject>(props[0]), _bActivate = false }.ExecuteAction(null, null));
            Assert.Equal(Status.Success, new SetGameObjectsActiveActionTask { _gameObjects = new BBParameter<List<GameObject>>(props), _shouldEnable = true }.ExecuteAction(null, null));
            // The door and camera tasks take effect on the next frame, which is checked after the
            // RunFrame below.
            new TriggerDoorAnimationStateActionTask { _doorAnimator = new BBParameter<Animator>(door), _state = new BBParameter<TriggerDoorAnimationStateActionTask.DoorState>(TriggerDoorAnimationStateActionTask.DoorState.Open) }.ExecuteAction(null, null);
            new SwitchCameraActionTask { _cameraToEnable = new BBParameter<Camera>(cameraB), _cameraToDisable = new BBParameter<Camera>(cameraA) }.ExecuteAction(null, null);
            new SetTransformRotationTask { _moveable = new BBParameter<Transform>(mover), _newRoation = new Vector3(0f, 90f, 0f) }.ExecuteAction(null, null);
            EngineHost.RunFrame();
            Assert.True(props[0].activeSelf && props[1].activeSelf);
            Assert.True(CameraTests.InState(door, "open"));
            Assert.False(cameraA.gameObject.activeSelf);
            // Switching cameras is expected to reset the enabled camera's local position to zero
            // as well as deactivate the other camera's object.
            Assert.Equal(Vector3.zero, cameraB.transform.localPosition);
            // A 90 degree turn about y points the mover's forward along +x.
            DriveTests.AssertNear(Vector3.right, mover.forward);

            new TriggerAnimationActionTask { _animator = new BBParameter<Animator>(door), _triggerName = "wave" }.ExecuteAction(null, null);
            EngineHost.RunFrame();
            Assert.True(CameraTests.InState(door, "wave"));
            // The translate task moves the mover at rate 2 toward a target 2 units away and
            // succeeds only once it has arrived exactly.
            var translate = new TranslateTransformToTransformActionTask { MovingTransform = new BBParameter<Transform>(mover), TargetTransform = new BBParameter<Transform>(target), TranslationRate = 2f };
            Assert.Equal(Status.Success, RunTask(translate));
            Assert.Equal(target.position, mover.position);
            // The move task places the mover on the target immediately, without running any
            // frames.
            new MoveTransformToTransformTask { _moveable = new BBParameter<Transform>(mover), _target = new BBParameter<Transform>(cameraB.transform) }.ExecuteAction(null, null);
            Assert.Equal(cameraB.transform.position, mover.position);
        }
    }
}
