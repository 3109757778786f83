/*
 * Tests the visual and device-dependent behaviours one at a time, each on its own objects with its
 * fields set. Time comes from EngineHost frames. The expected values assume that five frames make
 * up about 0.1 s: five frames reach the middle of a 0.2 s curve, and 26 frames reach the middle of
 * a 1 s curve. The cases cover scale, colour, alpha and material animations and what they restore
 * on destroy, low-end and slow-device switching, layout sizing, UI controls, particles and sound,
 * scene and haptic start-up actions, and two physics pushes.
 */
using System.Collections.Generic;
using Effects;
using NodeCanvas.Framework;
using Scripts.Drive;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.TopLevel.TopLevelScene;

namespace Tests.TopLevel
{
    public class EffectTests : EngineTest
    {
        /// <summary>
        /// Shared by the tests that need a material. Only its colour and float properties are used.
        /// </summary>
        private static readonly Shader Unlit = Shader.Find("Unlit/Color");

        [Fact]
        public void PressingAButtonPlaysItsDownScaleReleasingItTheUpScaleAndItsEndSetsTheBadgeScale()
        {
            var button = new GameObject("button");
            button.AddComponent<Button>();
            var icon = new GameObject("icon").transform;
            var badge = new GameObject("badge").transform;
            // Down runs the icon's scale from 1 to 0.8 and up runs it from 0.8 to 1, each over 0.2
            // s.
            var down = Add<AnimateTransfromScaleBehaviour>(button, "_transform", icon, "_curve", AnimationCurve.Linear(0f, 1f, 1f, 0.8f), "_animationDuration", 0.2f);
            var up = Add<AnimateTransfromScaleBehaviour>(button, "_transform", icon, "_curve", AnimationCurve.Linear(0f, 0.8f, 1f, 1f), "_animationDuration", 0.2f);
            Add<AnimateAbstractAnimationEvaluatorOnPointerActionBehaviour>(button, "_down", Add<ReportOnPointerDownBehaviour>(button),
                "_downEvaluation", down, "_up", Add<ReportOnPointerUpBehaviour>(button), "_upEvaluation", up);
            Add<SetScaleOnAbstractAnimationEvaluationEndedEventBehaviour>(button, "_animation", up, "_transfromToScale", badge,
                "_SetScale", new Vector3(2f, 2f, 2f), "_lerpTime", 0.07f);
            var pointer = new PointerEventData(EventSystem.current);

            ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerDownHandler);
            EngineHost.RunFrames(5);
            // Five frames take the down curve about halfway, from 1 to 0.9.
            AssertNear(Vector3.one * 0.9f, icon.localScale);

            ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerUpHandler);
            // Pointer up jumps straight to the up curve's start of 0.8 before any frame runs. It
            // does not continue from the halfway 0.9.
            AssertNear(Vector3.one * 0.8f, icon.localScale, 0.001f);
            EngineHost.RunFrames(20);
            Assert.Equal(Vector3.one, icon.localScale);
            // The up animation ends within twenty frames. Its end event then sets the badge to the
            // given scale of 2.
            Assert.Equal(new Vector3(2f, 2f, 2f), badge.localScale);
        }

        [Fact]
        public void GradientEvaluatorsColourATextMeshAndAMaterialThatGoesBackToTheStartColourOnDestroy()
        {
            var material = new Material(Unlit);
            var text = new GameObject("title").AddComponent<TextMesh>();
            var textFade = Add<TextMeshColorGradientEvauluatorBehaviour>(text.gameObject, "_mesh", text, "_grad", Fade(Color.red, Color.green), "_animationDuration", 0.4f);
            // Both gradients last 0.4 s, so the 30 frames below run past their end and leave the
            // final colours.
            var glow = Make<MaterialsColorGradientEvalutionAniamtionBehaviour>("_mat", material, "_grad", Fade(Color.black, Color.white), "_animationDuration", 0.4f);

            textFade.Animate();
            glow.Animate();
            EngineHost.RunFrames(30);
            Assert.Equal(Color.green, text.color);
            Assert.Equal(Color.white, material.color);

            // The material animator puts the material back to its gradient's start colour, black,
            // when it is destroyed.
            Object.Destroy(glow.gameObject);
            EngineHost.RunFrame();
            Assert.Equal(Color.black, material.color);
        }

        [Fact]
        public void AnAlphaFadeChangesOnlyTheAlphaOfImagesTextsSpritesAndMaterialsAndTheMaterialIsPutBackOnDestroy()
        {
            var panel = new GameObject("panel");
            var image = Child(panel, "image").AddComponent<Image>();
            image.color = new Color(1f, 0f, 0f, 1f);
            var text = Child(panel, "text").AddComponent<Text>();
            text.color = new Color(0f, 1f, 0f, 1f);
            var sprite = Child(panel, "sprite").AddComponent<SpriteRenderer>();
            sprite.color = new Color(0f, 0f, 1f, 1f);
            var material = new Material(Unlit);
            var tint = Shader.PropertyToID("_Tint");
            material.SetColor(tint, new Color(1f, 1f, 0f, 1f));
            // The four setters work through the shared color base type, so one gradient fades all
            // of them. The material one changes _Tint, not the main color.
            var things = new AbstractThingWithColorBehaviour[]
            {
                Add<ImageAlphaSetterBehaviour>(panel, "_images", new[] { image }),
                Add<TextAlphaColorSetterBehaviour>(panel, "_text", new[] { text }),
                Add<SpriteRendererColorSetterBehaviour>(panel, "_renderers", new[] { sprite }),
                Add<MaterialWithColorPropertyAlphaSetterBehaviour>(panel, "_material", material, "_colorPropertyName", "_Tint")
            };
            var fade = Add<ThingsWithColorAlphaGradientAnimationBehaviour>(panel, "_gradient", Fade(Color.white, new Color(1f, 1f, 1f, 0f)),
                "_thingsWithAlpha", things, "_animationDuration", 0.5f);

            fade.Animate();
            // The fade clears its coroutine field when it ends, so the test waits on that field
            // and not on a frame count.
            RunUntil(() => fade._animationCoroutine == null, "the end of the fade");

            // Only alpha goes to 0 and every red, green and blue value stays as it was set. Once
            // the panel is destroyed, only the material gets its alpha back.
            Assert.Equal(new Color(1f, 0f, 0f, 0f), image.color);
            Assert.Equal(new Color(0f, 1f, 0f, 0f), text.color);
            Assert.Equal(new Color(0f, 0f, 1f, 0f), sprite.color);
            Assert.Equal(new Color(1f, 1f, 0f, 0f), material.GetColor(tint));
            Object.Destroy(panel);
            EngineHost.RunFrame();
            Assert.Equal(new Color(1f, 1f, 0f, 1f), material.GetColor(tint));
        }

        [Fact]
        public void AMaterialColourPlaysOnStartAlongTheGradientLoopsAndStopsOnReset()
        {
            var material = new Material(Unlit);
            var glowId = Shader.PropertyToID("_Glow");
            // _playOnStart starts the animation without a call, and _loop makes it run the 1 s
            // black-to-white gradient again and again.
            var glow = Make<AnimateMaterialColorBehaviour>("_material", material, "_colorName", "_Glow", "_animationDuration", 1f,
                "_grad", Fade(Color.black, Color.white), "_endValue", 1f, "_playOnStart", true, "_loop", true);

            // 26 frames reach about halfway, so red is near 0.5. 26 more frames pass the end and
            // wrap to the start of the next loop, so red is near 0.
            EngineHost.RunFrames(26);
            Assert.InRange(material.GetColor(glowId).r, 0.45f, 0.55f);
            EngineHost.RunFrames(26);
            Assert.InRange(material.GetColor(glowId).r, 0f, 0.05f);

            // ResetColor stops the loop. The colour read right after it must not change over the
            // ten frames that follow.
            glow.ResetColor();
            var stopped = material.GetColor(glowId);
            EngineHost.RunFrames(10);
            Assert.Equal(stopped, material.GetColor(glowId));
        }

        [Fact]
        public void AMaterialFloatIsZeroedAnimatedAlongItsCurveAndRestoredWhenTheObjectGoes()
        {
            var material = new Material(Unlit);
            material.SetFloat("_Dissolve", 0.7f);
            // The curve climbs from 0 to 2 over 0.5 s. The float starts at 0.7 and is zeroed when
            // animation starts.
            var dissolve = Make<AnimateMaterialProperrtyBehaviour>("_material", material, "_propertyName", "_Dissolve", "_animationDuration", 0.5f,
                "_animationInterpolationCurve", AnimationCurve.Linear(0f, 0f, 1f, 2f), "_endValue", 1f, "_animateOnStart", true);

            EngineHost.RunFrames(14);
            // Fourteen frames are about halfway, near 1 on the curve. Twenty more pass the end,
            // and the float holds the curve's final 2.
            Assert.InRange(material.GetFloat("_Dissolve"), 0.9f, 1.1f);
            EngineHost.RunFrames(20);
            Assert.Equal(2f, material.GetFloat("_Dissolve"));

            Object.Destroy(dissolve.gameObject);
            EngineHost.RunFrame();
            // Destroying the object puts back the 0.7 the material had before the animation.
            Assert.Equal(0.7f, material.GetFloat("_Dissolve"));
        }

        [Theory]
        [InlineData(512, true)]
        [InlineData(1024, false)]
        public void ADeviceWithAtMost512MBSwapsInTheLowMaterialAndUnloadsTheListedAssets(int memory, bool lowEnd)
        {
            // A device with 512 MB counts as low end and one with 1024 MB does not. The swapper
            // begins with _highEnd true, so the low case shows it being overridden.
            EngineHost.SetSystemMemory(memory);
            var swapper = Make<HighAndLowEndMaterialSwapperBehaviour>("_highEnd", true);
            var mesh = new GameObject("hologram");
            mesh.AddComponent<MeshRenderer>().material = new Material(Unlit) { name = "high" };
            Add<MeshMaterialHiAndLowMaterialSwitcherBehaviour>(mesh, "_lowMaterial", new Material(Unlit) { name = "low" });
            var heavyMaterial = new Material(Unlit);
            var heavyTexture = new Texture2D(4, 4);
            Make<UnloadMaterialsFromMemoryIfLowEndBehaviour>("_materials", new[] { heavyMaterial });
            // The null entry in the texture list must be skipped while the real texture is
            // unloaded.
            Make<UnloadTexturesFromMemoryIfLowEndDeviceBehaviour>("_texutres", new Texture[] { heavyTexture, null });

            EngineHost.RunFrame();

            Assert.Equal(!lowEnd, swapper.HighEnd);
            Assert.StartsWith(lowEnd ? "low" : "high", mesh.GetComponent<MeshRenderer>().material.name);
            // Unity's equality operator treats destroyed objects as null. In the low-end case both
            // heavy assets must have been destroyed after one frame.
            Assert.Equal(lowEnd, heavyMaterial == null);
            Assert.Equal(lowEnd, heavyTexture == null);
        }

        [Theory]
        [InlineData(RuntimePlatform.OSXEditor, true)]
        [InlineData(RuntimePlatform.Android, false)]
        public void OutsideTheEditorTheObjectsForPowerfulDevicesAreTurnedOff(RuntimePlatform platform, bool kept)
        {
            EngineHost.SetPlatform(platform);
            var particles = new GameObject("ambient particles");

            // No frame runs before the assert, so the particles are already off or kept when Make
            // returns.
            Make<SetGameObjectInactiveIfSlowDeviceBehaviour>("_objects", new[] { particles });

            Assert.Equal(kept, particles.activeSelf);
        }

        [Fact]
        public void TheVignetteIsTurnedOffOrOnAndItsAlphaHeldWhileTheSetterLives()
        {
            var vignette = new GameObject("vignette").AddComponent<Image>();
            vignette.color = new Color(0.2f, 0.1f, 0f, 1f);
            Make<VignetteOverlayControlerBehaviour>("_vignette", vignette);

            // Each toggler acts as soon as it is made. The second one turns the vignette on again
            // after the first turned it off.
            Make<VignetteTogglerBehaviour>("_setActive", false);
            Assert.False(vignette.gameObject.activeSelf);
            Make<VignetteTogglerBehaviour>("_setActive", true);
            Assert.True(vignette.gameObject.activeSelf);

            // The setter changes only alpha, keeping the colour's red, green and blue. Destroying
            // it puts back the alpha of 1.
            var setter = Make<SetVignetteAlphaBehaviour>("_alpha", 0.3f);
            Assert.Equal(new Color(0.2f, 0.1f, 0f, 0.3f), vignette.color);
            Object.Destroy(setter.gameObject);
            EngineHost.RunFrame();
            Assert.Equal(new Color(0.2f, 0.1f, 0f, 1f), vignette.color);
        }

        [Fact]
        public void AnAlphaFilteredImageTakesRaycastsOnlyOnItsOpaquePixels()
        {
            // A 4 by 2 texture whose right half, x of 2 and above, is the opaque part.
            var texture = Png(4, 2, (x, y) => x >= 2);
            var image = new GameObject("round button").AddComponent<Image>();
            image.sprite = Sprite.Create(texture, new Rect(0f, 0f, 4f, 2f), new Vector2(0.5f, 0.5f));
            image.rectTransform.sizeDelta = new Vector2(100f, 50f);
            var filter = Add<AlphaRaycastFilterBehaviour>(image.gameObject);
            EngineHost.RunFrame();

            // The image is 100 by 50 with its pivot at the centre, so local x of 25 falls in the
            // opaque right half and -25 in the clear left half. A y of 40 is above the 25
            // half-height, outside the sprite, and is rejected too.
            Assert.True(filter.IsRaycastLocationValid(new Vector2(25f, 0f), null));
            Assert.False(filter.IsRaycastLocationValid(new Vector2(-25f, 0f), null));
            Assert.False(filter.IsRaycastLocationValid(new Vector2(25f, 40f), null));
        }

        [Fact]
        public void RectsAreSizedToTheReferenceWidthAtTheAspectAndToTheirTargetPlusPadding()
        {
            var scaler = new GameObject("canvas").AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(1920f, 1080f);
            var background = new GameObject("background").AddComponent<RectTransform>();
            Add<FillScreenWithAspectRatioBehaviour>(background.gameObject, "_canvasScaler", scaler, "_aspectRatio", 4f / 3f);
            var label = new GameObject("label").AddComponent<RectTransform>();
            label.sizeDelta = new Vector2(200f, 100f);
            var frame = new GameObject("frame").AddComponent<RectTransform>();
            Make<ScaleRectTransformBasedOnTargetSizeBehaviour>("_transformToScale", frame, "_targetTransform", label, "_heightPadding", 10f, "_widthPadding", 20f);

            EngineHost.RunFrame();

            // The background takes the reference width of 1920 and a height of 1920 divided by
            // 4/3, which is 1440. The frame is the label's 200 by 100 plus 20 and 10 of padding,
            // which is 220 by 110.
            Assert.Equal(new Vector2(1920f, 1440f), background.sizeDelta);
            Assert.Equal(new Vector2(220f, 110f), frame.sizeDelta);
        }

        [Fact]
        public void ControlsRecolourTheSliderHandleDimTheLabelOfADisabledButtonAndClearThePlaceholder()
        {
            var slider = new GameObject("volume").AddComponent<Slider>();
            slider.maxValue = 60f;
            var handle = new GameObject("handle").AddComponent<Image>();
            Make<SliderHandleColorChangerOnValueChangedBehaviour>("_slider", slider, "_sliderHandle", handle, "_valueGradient", Fade(Color.black, Color.white));
            var button = new GameObject("ok").AddComponent<Button>();
            var label = Child(button.gameObject, "label").AddComponent<Text>();
            label.color = new Color(1f, 1f, 1f, 0.9f);
            Add<UpdateTextAlphaWithButtonInteractableStateBehaviour>(label.gameObject, "_button", button, "_disabledAlpha", 0.3f);
            var placeholder = new GameObject("placeholder").AddComponent<Text>();
            placeholder.text = "Your name";
            var field = Make<OnClickClearInputFeildPlaceHolderTextBehaviour>("_inputPlaceHolderText", placeholder);

            // 30 of a 60 maximum is the middle of the black-to-white gradient, so the handle's red
            // is about 0.5. This takes effect at once, from the value-changed event.
            slider.value = 30f;
            Assert.InRange(handle.color.r, 0.49f, 0.51f);
            button.interactable = false;
            EngineHost.RunFrame();
            // A disabled button dims its label to 0.3 after a frame. Enabling it again brings back
            // the label's own 0.9, not full opacity.
            Assert.Equal(0.3f, label.color.a);
            button.interactable = true;
            EngineHost.RunFrame();
            Assert.Equal(0.9f, label.color.a);
            ExecuteEvents.Execute(field.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.Equal(string.Empty, placeholder.text);
        }

        [Fact]
        public void AnEffectPlaysAndStopsItsParticlesWithItsSoundsAndAFollowerCopiesTheChosenAxes()
        {
            var sparks = new GameObject("sparks").AddComponent<ParticleSystem>();
            var crackle = Sound("crackle");
            // The sound list has a null entry, which Play and Stop must skip while the real sound
            // still starts and stops.
            var effect = Make<AnimationClipParticleControlerBehaviour>("_particles", new[] { sparks }, "_soundFX", new[] { crackle, null });
            var lead = new GameObject("lead").transform;
            var follower = new GameObject("follower").transform;
            // With _y false the follower copies only x and z. Its y of 5 stays while x and z
            // follow the lead to 1 and 3.
            Make<MatchTransformPositionToTransformBehaviour>("_lead", lead, "_follower", follower, "_y", false);

            effect.Play();
            Assert.True(sparks.isPlaying);
            Assert.True(crackle.IsPlaying);
            effect.Stop();
            Assert.False(sparks.isPlaying);
            Assert.False(crackle.IsPlaying);

            follower.position = new Vector3(0f, 5f, 0f);
            lead.position = new Vector3(1f, 2f, 3f);
            EngineHost.RunFrame();
            Assert.Equal(new Vector3(1f, 5f, 3f), follower.position);
        }

        [Fact]
        public void OnStartAnOverlaySceneIsUnloadedAndThePhoneVibratesOnceAndAnAnimatorStopsAfterItsIntro()
        {
            // The registered Overlay scene is loaded additively and checked to be loaded first.
            // Only then does unloading it on start mean anything.
            EngineHost.RegisterScene("Overlay", () => new GameObject("overlay content"));
            SceneManager.LoadScene("Overlay", LoadSceneMode.Additive);
            EngineHost.RunFrame();
            Assert.True(SceneManager.GetSceneByName("Overlay").isLoaded);
            var controller = ComponentsHost.CreateAnimatorController("door");
            ComponentsHost.AddState(controller, "Intro", 0.1f);
            ComponentsHost.AddState(controller, "Idle");
            ComponentsHost.AddExitTimeTransition(controller, "Intro", "Idle");
            // The state behaviour is attached to Intro alone. Leaving Intro after its 0.1 s turns
            // the animator off, so ten frames are enough.
            ComponentsHost.AddStateMachineBehaviour(controller, new DisableAnimatorOnStateExitBehaviour(), "Intro");
            var animator = new GameObject("door").AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;

            Make<UnloadSceneOnStartBehaviour>("_sceneName", "Overlay");
            Make<VibrateHapticOnStartBehaviour>();
            // Within the same ten frames the overlay is unloaded, and the haptic behaviour
            // vibrates exactly once no matter how many frames run.
            EngineHost.RunFrames(10);

            Assert.False(SceneManager.GetSceneByName("Overlay").isLoaded);
            Assert.Equal(1, ComponentsHost.VibrationCount);
            Assert.False(animator.enabled);
        }

        [Fact]
        public void ABB8EnteringTheBumperIsThrownAwayAndItsDriverPausedForHalfASecond()
        {
            // The bumper finds the driver on the global blackboard under velocityDriver. The key
            // has to be set before the first frame.
            var board = Make<GlobalBlackboard>();
            var driverHolder = new GameObject("driver holder");
            driverHolder.SetActive(false);
            var driver = driverHolder.AddComponent<VelocityDriverBehaviour>();
            board.SetValue("velocityDriver", driver);
            var bumper = new GameObject("bumper");
            bumper.AddComponent<BoxCollider>().isTrigger = true;
            Add<ThrowBB8OnTriggerEntered>(bumper, "_throwSpeed", 5f, "_throwHeight", 2f, "_stunTime", 0.5f);
            var bb8 = new GameObject("BB-8");
            // BB-8 starts at x of 0.8, close enough that its sphere overlaps the bumper's trigger
            // box on the first frame.
            bb8.transform.position = new Vector3(0.8f, 0f, 0f);
            bb8.AddComponent<SphereCollider>();
            var body = bb8.AddComponent<Rigidbody>();
            body.useGravity = false;

            EngineHost.RunFrame();
            AssertNear(new Vector3(4f, 2f, 0f), body.velocity);
            // After one frame the ball has been thrown, and the driver it found on the blackboard
            // is disabled.
            Assert.False(driver.enabled);
            // 26 frames pass the 0.5 s stun, and the driver is enabled again.
            EngineHost.RunFrames(26);
            Assert.True(driver.enabled);
        }

        [Fact]
        public void HoldingUpGivesTheBallOneImpulse()
        {
            var ball = new GameObject("ball");
            var body = ball.AddComponent<Rigidbody>();
            body.useGravity = false;
            Add<FirstPush>(ball);

            // The up arrow is held for five frames, but the expected velocity of 70 on z is one
            // push. Holding the key must not add another push each frame.
            EngineHost.PressKey(KeyCode.UpArrow);
            EngineHost.RunFrames(5);

            AssertNear(new Vector3(0f, 0f, 70f), body.velocity);
        }
    }
}
