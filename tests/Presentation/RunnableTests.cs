/*
 * Exercises the small runnable, trigger and condition behaviours by building each scene in code
 * and checking the effect each one has on particles, renderers, objects, animators, materials and
 * audio. The first test chains seven runnables in one sequence started from Start. The second
 * fires animator triggers three ways and enables an object after a delay. The third links a slider
 * to particle speed, a manual condition to audio, and the platform to an animator bool.
 */
using System.Collections.Generic;
using AssetCopier;
using ParticlePlayground;
using Runnables;
using Scripts.Animation;
using Scripts.Animations;
using Scripts.Effects;
using Scripts.Effects.ForceEffects;
using Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Presentation
{
    public class RunnableTests : EngineTest
    {
        [Fact]
        public void RunnablesStartEffectsHideThingsAndFireTriggersWhenRun()
        {
            var sparks = Add<ParticleSystem>(new GameObject("Sparks"));
            var smoke = Add<ParticleSystem>(new GameObject("Smoke"));
            // Smoke starts playing and the playground starts with emit off, so the stop and play
            // runnables each flip a state the final assert can see.
            smoke.Play();
            var playground = Make<PlaygroundParticlesC>();
            playground.emit = false;
            var mesh = Add<MeshRenderer>(new GameObject("Mesh"));
            // The door is left active, as new objects are, so the toggler's false value is what
            // turns it off.
            var door = new GameObject("Door");
            var animator = CameraTests.TriggerAnimator(new GameObject("Droid"), "go");
            var glow = new Material(Shader.Find("Glow"));
            // A linear curve over 0.2 that ends at 0.5 means that once the animation has run its
            // course, _Glow is exactly 0.5, which the last assert compares with no tolerance.
            var glowAnimator = Make<AnimateMaterialProperrtyBehaviour>("_material", glow, "_propertyName", "_Glow", "_animationDuration", 0.2f,
                "_animationInterpolationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_endValue", 0.5f);
            var sequence = Make<RunRunnablesInSequenceBehaviour>("_runnables", new AbstractRunnableBehaviour[]
            {
                Make<PlayParticlesRunnableBehaviour>("_particles", new[] { sparks }),
                Make<StopParticlesRunnableBehaviour>("_particles", new[] { smoke }),
                Make<PlayParticlePlayGroundRunnableBehaviour>("_particles", new[] { playground }),
                Make<DisableMeshRendererRunnableBehaviour>("_meshRenderers", new List<MeshRenderer> { mesh }),
                Make<GameObjectTogglerRunnableBehaviour>("_object", door, "_active", false),
                Make<SetAnimationTriggerRunnableBehaviour>("_animator", animator, "_triggerName", "go"),
                Make<PlayAnimateMaterialRunnableBehaviour>("_materialPropertyAnimator", glowAnimator),
            });
            // Nothing runs the sequence directly. RunRunnableOnStartBehaviour starts it from Start
            // during the frames run below.
            Make<RunRunnableOnStartBehaviour>("_runnable", sequence);

            // 15 frames give the material animation time to reach its end value.
            EngineHost.RunFrames(15);

            Assert.True(sparks.isPlaying && !smoke.isPlaying && playground.emit);
            Assert.False(mesh.enabled || door.activeSelf);
            Assert.True(CameraTests.InState(animator, "go"));
            Assert.Equal(0.5f, glow.GetFloat("_Glow"));
        }

        [Fact]
        public void TriggerHelpersFireTheirAnimatorTriggersAndEnableObjectsLater()
        {
            var animator = CameraTests.TriggerAnimator(new GameObject("Title"), "SplashScreenOver", "fire", "relay");
            var later = new GameObject("Later");
            later.SetActive(false);
            Make<SplashScreenEndedTriggerAnimation>("_animator", animator);
            // The object must stay inactive after 4 frames and be active 22 frames later, so the
            // 0.5 delay falls between those counts.
            Make<EnableAfterDelayBehaviour>("_delay", 0.5f, "_gameObject", later);
            var relay = Add<SetAnimatorTriggerBehaviour>(animator.gameObject);

            // SplashScreenEndedTriggerAnimation fires its trigger on its own within two frames.
            // The other two triggers are fired by explicit calls.
            EngineHost.RunFrames(2);
            Assert.True(CameraTests.InState(animator, "SplashScreenOver"));
            Make<AnimationTriggerSetter>("_animator", animator, "_triggerName", "fire").FireTrigger();
            EngineHost.RunFrame();
            Assert.True(CameraTests.InState(animator, "fire"));
            relay.SetTrigger("relay");
            EngineHost.RunFrame();
            Assert.True(CameraTests.InState(animator, "relay"));
            Assert.False(later.activeSelf);
            EngineHost.RunFrames(22);
            Assert.True(later.activeSelf);
        }

        [Fact]
        public void SlidersAudioAndConditionsDriveParticleSpeedSoundAndAnimatorFlags()
        {
            var slider = Add<Slider>(new GameObject("Speed"));
            var particles = Add<ParticleSystemRenderer>(new GameObject("Stars"));
            // The curve maps slider values 0 to 1 onto 0 to 4. So velocityScale reads 0 before the
            // toggle and 4, the curve's value at 1, after it.
            var speed = Make<ParticleSystemSpeedScaleSetterBehaviour>("_particle", particles, "_normiliazedCurve", AnimationCurve.Linear(0f, 0f, 1f, 4f));
            Make<SliderSpeedScaleSetterControlBehaviour>("_slider", slider, "_speed", speed);
            var source = Add<AudioSource>(new GameObject("Beep"));
            // 1000 samples at 1000 Hz make a one-second clip, so the source has something to play
            // when isPlaying is checked.
            source.clip = AudioClip.Create("beep", 1000, 1, 1000, false);
            var start = Make<ModulePresentationV2.StartManuallyConditionBehaviour>();
            Make<PlayAudioOnConditionMetBehaviour>("_audio", source, "_conditions", new List<ConditionsV2.AbstractActiveConditionBehaviour> { start });
            var flagged = new GameObject("Flagged");
            var controller = ComponentsHost.CreateAnimatorController("Flag");
            ComponentsHost.AddState(controller, "device");
            ComponentsHost.AddState(controller, "android");
            // Both transitions pass null as their source and switch on the same notAndroid bool:
            // true leads to device and false leads to android.
            ComponentsHost.AddBoolTransition(controller, null, "device", "notAndroid", true);
            ComponentsHost.AddBoolTransition(controller, null, "android", "notAndroid", false);
            Add<Animator>(flagged).runtimeAnimatorController = controller;
            Add<SetAnimationBooleanOnPassiveConditionMetBehaviour>(flagged, "_condition", Make<IsNotAndroidAbstractPassiveConditionBehaviour>(), "_boolName", "notAndroid");

            Assert.Equal(0f, particles.velocityScale);
            Make<ToggleSettingSlider>("_slider", slider).ToggleSlider();
            Assert.Equal(4f, particles.velocityScale);
            // The audio only plays once the manual condition is started, and the check follows the
            // call with no frame run between them.
            start.StartCondition();
            Assert.True(source.isPlaying);
            var click = Add<AudioSource>(new GameObject("Click"));
            click.clip = source.clip;
            Make<PlayAudioBehaviour>("_audio", click).PlayAudio();
            Assert.True(click.isPlaying);
            EngineHost.RunFrames(2);
            Assert.True(CameraTests.InState(flagged.GetComponent<Animator>(), "device"));
            // Switching the platform to Android makes the passive condition false. Two frames let
            // the behaviour set the bool and the animator take the transition.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            EngineHost.RunFrames(2);
            Assert.True(CameraTests.InState(flagged.GetComponent<Animator>(), "android"));
        }
    }
}
