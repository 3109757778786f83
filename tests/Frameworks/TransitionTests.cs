/*
 * Builds transition screens in code and checks their full life cycle. A controller's child objects
 * scale and fade in when it starts and fade out on request. Starter buttons play the transition
 * sound, run the out-transition and then load a scene, report through a passthrough, or dismiss a
 * module. Screen sets up the shared transition settings, including the back-flow prefab, and
 * UiSounds supplies the transition clip. A last test checks how an animation evaluator's start and
 * end drive an animator's triggers.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using ConditionsV2;
using Effects;
using ModulePresentationV2;
using Scripts.SoundEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Frameworks.MonitorTests;

namespace Tests.Frameworks
{
    public class TransitionTests : EngineTest
    {
        /// <summary>
        /// A screen as a scene holds one: the transition settings (with the back-flow button
        /// prefab) and a controller whose child objects each scale themselves and fade a material.
        /// </summary>
        private static TransitionControlerBehaviour Screen(int objectCount, out Material[] materials)
        {
            // The back-flow prefab has MainMenu and Back groups and an empty transitions list. The
            // settings provider hands it to the screen.
            var flow = EngineHost.CreatePrefab("BackFlow");
            var mainMenu = Child(flow, "MainMenu");
            Add<FlowControlBehaviour>(flow, "_mainMenuGroup", mainMenu, "_backButtonGroup", Child(flow, "Back"), "_transitions", new List<AbstractTransitionStarterBehaviour>());
            // The in-transition fades from clear to white on a 0-to-1 curve, and the
            // out-transition runs the reverse. Both take 0.3 s, with a 0.2 s delay between
            // animation starts.
            Make<TransitionControlerSettingsProviderBehaviour>(
                "_delayBetweenAnimationStarts", 0.2f, "_backFlowPrefab", flow,
                "_transitionInGradient", Fade(Color.clear, Color.white), "_transitionInCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_transitionInAnimationDuration", 0.3f,
                "_transitionOutGradient", Fade(Color.white, Color.clear), "_transitionOutCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f), "_transitionOutAnimationDuration", 0.3f);
            var screen = Make<TransitionControlerBehaviour>();
            materials = new Material[objectCount];
            for (var i = 0; i < objectCount; i++)
            {
                var item = Child(screen.gameObject, "Item" + i);
                // Only the material's colour alpha is animated, so no shader is needed.
                materials[i] = new Material((Shader)null);
                var scale = Add<AnimateTransfromScaleBehaviour>(item, "_transform", item.transform);
                var alpha = Add<ThingsWithColorAlphaGradientAnimationBehaviour>(item, "_thingsWithAlpha", new AbstractThingWithColorBehaviour[] { Add<MaterialWithColorAlphaSetterBehaviour>(item, "_materials", new[] { materials[i] }) });
                // Ties each item's scale and alpha animators into one evaluator that the
                // controller drives.
                Add<TransitionObjectAnimatorEvaluatorControlerBehaviour>(item, "_transfromAnimatiors", new[] { scale }, "_alphaAniamtors", new[] { alpha });
            }

            return screen;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>The shared interface sounds, with a clip for the transition sound.</summary>
        private static AudioSource UiSounds()
        {
            var clip = new BankedClip();
            // A one-second mono clip: 44100 samples at 44100 Hz.
            SetField(clip, "_clip", AudioClip.Create("Whoosh", 44100, 1, 44100, false));
            var bank = new AudioBank();
            SetField(bank, "_clips", new List<BankedClip> { clip });
            var entry = new UISounds.SoundEntry();
            // Maps Sound.Transition to the bank, so a transition sound has a clip to play.
            SetField(entry, "_sound", Sound.Transition);
            SetField(entry, "_bank", bank);
            var source = Make<AudioSource>();
            Add<UISounds>(source.gameObject, "_soundSource", source, "_sounds", new List<UISounds.SoundEntry> { entry });
            return source;
        }

        private static void Click(Button button)
        {
            // Sends a click straight to the button with no event system present.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void AScreenTransitionsItsObjectsInOnStartAndOutOnRequestThenEnds()
        {
            Material[] materials;
            var screen = Screen(3, out materials);
            var ended = 0;
            screen.Ended += (sender, e) => ended++;
            // The child scale transforms are collected so every item can be checked after each
            // transition.
            var scales = screen.GetComponentsInChildren<AnimateTransfromScaleBehaviour>().Select(s => s.transform).ToList();

            EngineHost.RunFrame();
            // After one frame, at least one item is still near zero scale, so the in-transition
            // has only just begun.
            Assert.Contains(scales, s => s.localScale.x < 0.1f);
            // The first Ended marks the end of the in-transition, which leaves scale and alpha at
            // 1.
            RunUntil(() => ended == 1, "the in-transition");
            Assert.All(scales, s => Assert.Equal(1f, s.localScale.x, 3));
            Assert.All(materials, m => Assert.Equal(1f, m.color.a, 3));

            // The out-transition raises Ended a second time and leaves scale and alpha at 0.
            screen.SendTransitionOutData();
            RunUntil(() => ended == 2, "the out-transition");
            Assert.All(scales, s => Assert.Equal(0f, s.localScale.x, 3));
            Assert.All(materials, m => Assert.Equal(0f, m.color.a, 3));
        }

        [Fact]
        public void ClickingAStarterPlaysItsSoundAndTheOutTransitionThenLoadsItsScene()
        {
            // The scene is registered by name, so the starter can load "Menu" and the load creates
            // MenuRoot.
            EngineHost.RegisterScene("Menu", () => new GameObject("MenuRoot"));
            var sounds = UiSounds();
            Material[] materials;
            var screen = Screen(2, out materials);
            var play = Add<Button>(Child(screen.gameObject, "Play"));
            Add<LoadSceneOnTransitionEndedBehaviour>(play.gameObject, "_button", play, "_sceneName", "Menu");
            // With the back direction set, the back flow shows its Back group and hides MainMenu.
            Add<TransitionStarterControlerBehaviour>(screen.gameObject, "_transitionStarter", screen, "_backButtonDirection", FlowControlBehaviour.FlowDirection.Back);
            EngineHost.RunFrame();
            var backFlow = screen.GetComponentInChildren<FlowControlBehaviour>();
            Assert.True(backFlow.transform.Find("Back").gameObject.activeSelf);
            Assert.False(backFlow.transform.Find("MainMenu").gameObject.activeSelf);

            Click(play);
            // The sound starts on the click itself, before the out-transition runs.
            Assert.True(sounds.isPlaying);
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu", "the scene load");
            // The materials are fully faded out by the time the scene loads, so the out-transition
            // finished first.
            Assert.All(materials, m => Assert.Equal(0f, m.color.a, 3));
            Assert.NotNull(GameObject.Find("MenuRoot"));
        }

        [Fact]
        public void AfterTheOutTransitionAPassthroughStarterReportsAndAReportedStarterDismissesItsModule()
        {
            UiSounds();
            Material[] materials;
            var screen = Screen(2, out materials);
            // A module with no end conditions ends only when the close starter dismisses it.
            var module = Add<ModuleBehaviour>(screen.gameObject, "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var next = Add<Button>(Child(screen.gameObject, "Next"));
            Add<TransitionFinishPassthroughBehaviour>(next.gameObject, "_button", next);
            var close = Make<MonitorReportedBehaviour>();
            Add<OnMonitorReportedTransitionAndDismissModualPresentationBehaviour>(Child(screen.gameObject, "Close"), "_reporter", close, "_module", module);
            var passthrough = Make<TransitionPassthroughReporterBehaviour>();
            Add<TransitionStarterControlerBehaviour>(screen.gameObject, "_transitionStarter", screen, "_transitionPassthroughReporter", passthrough);
            var passed = 0;
            passthrough.Reported += (sender, e) => passed++;
            var dismissed = new List<int>();
            module.Dismissed += (sender, e) => dismissed.Add(e.ResolutionCode);
            EngineHost.RunFrame();

            Click(next);
            // The passthrough reports only after the out-transition has faded every material.
            RunUntil(() => passed == 1, "the passthrough report");
            Assert.All(materials, m => Assert.Equal(0f, m.color.a, 3));
            // Passing through dismisses nothing; dismissal waits for the close monitor.
            Assert.Empty(dismissed);

            close.Report();
            RunUntil(() => dismissed.Count == 1, "the module's dismissal");
            // A further frame lets the dismissed screen be destroyed, which Unity's == null then
            // sees.
            EngineHost.RunFrame();
            Assert.True(screen == null);
        }

        [Fact]
        public void AnEvaluatorsEndSetsTheStartTriggerAndItsNextStartSetsTheEndTrigger()
        {
            var controller = ComponentsHost.CreateAnimatorController("Transition");
            ComponentsHost.AddState(controller, "Idle");
            ComponentsHost.AddState(controller, "Started");
            ComponentsHost.AddState(controller, "Ended");
            // Both triggers come from any state (a null source), so each can fire from whatever
            // state the animator is in.
            ComponentsHost.AddTriggerTransition(controller, null, "Started", "start");
            ComponentsHost.AddTriggerTransition(controller, null, "Ended", "end");
            var animator = Make<Animator>();
            animator.runtimeAnimatorController = controller;
            // The evaluator runs for 0.2 s, so after five frames it is still running and the
            // animator stays Idle.
            var evaluator = Add<AnimateTransfromScaleBehaviour>(animator.gameObject, "_transform", animator.transform, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_animationDuration", 0.2f);
            Add<SetTransitionTriggerInAnimatorControlerOnAbstractAniamtionEvaluationEventsBehaviour>(animator.gameObject, "_animator", animator, "_animation", evaluator);

            evaluator.Animate();
            EngineHost.RunFrames(5);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            EngineHost.RunFrames(10);
            // Once the first animation has ended, the start trigger has moved the animator to
            // Started.
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Started"));

            // Starting the evaluator again sets the end trigger, which moves the animator to
            // Ended.
            evaluator.Animate();
            EngineHost.RunFrames(20);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Ended"));
        }
    }
}
