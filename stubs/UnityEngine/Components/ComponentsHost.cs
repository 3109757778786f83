// Not part of the real engine: the host-facing side of the stand-in's components. The engine's frame
// loop calls the internal steps (physics each fixed step, animators each frame after Update) and
// Reset between runs; the host program and the tests use the public members to describe what the
// editor would have authored (animator state machines, audio mixers, layer names) and to read what
// nothing can show here (vibrations, GUI labels, blits).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static class ComponentsHost
    {
        private static readonly HashSet<Animator> LiveAnimators = new HashSet<Animator>();

        /// <summary>How many times Handheld.Vibrate was called since the last reset.</summary>
        public static int VibrationCount { get; internal set; }

        /// <summary>How many times Graphics.Blit was called since the last reset.</summary>
        public static int BlitCount { get; internal set; }

        /// <summary>The labels and buttons the latest OnGUI pass showed, in order.</summary>
        public static IList<string> GuiLabels
        {
            get { return GuiRecord.Labels.ToList(); }
        }

        /// <summary>The next GUILayout.Button with this text returns true (once).</summary>
        public static void ClickGuiButton(string text)
        {
            GuiRecord.PendingClicks.Add(text);
        }

        /// <summary>Names a user layer (8 to 31) for LayerMask.NameToLayer; kept across resets.</summary>
        public static void DefineLayer(int layer, string layerName)
        {
            LayerMask.DefineLayer(layer, layerName);
        }

        /// <summary>A new, empty animator controller.</summary>
        public static RuntimeAnimatorController CreateAnimatorController(string name)
        {
            return RuntimeAnimatorController.Create(name);
        }

        /// <summary>
        /// Adds a state of the given length in seconds. The first state added is the default one,
        /// entered when an animator first runs.
        /// </summary>
        public static void AddState(RuntimeAnimatorController controller, string stateName, float length = 1f)
        {
            if (controller.FindState(stateName) != null)
            {
                throw new ArgumentException("State already defined: " + stateName);
            }

            controller.States.Add(new AnimatorStateDefinition { Name = stateName, Length = length });
        }

        /// <summary>
        /// From a state (null: any state) to another when the trigger is set; the trigger is used up.
        /// A duration above 0 keeps the animator in transition for that many seconds.
        /// </summary>
        public static void AddTriggerTransition(RuntimeAnimatorController controller, string from, string to, string trigger, float duration = 0f)
        {
            AddTransition(controller, new AnimatorTransitionDefinition { From = from, To = to, Kind = AnimatorConditionKind.Trigger, Parameter = trigger, Duration = duration });
        }

        /// <summary>From a state (null: any state) to another while the bool parameter has the value.</summary>
        public static void AddBoolTransition(RuntimeAnimatorController controller, string from, string to, string parameter, bool value, float duration = 0f)
        {
            AddTransition(controller, new AnimatorTransitionDefinition { From = from, To = to, Kind = AnimatorConditionKind.Bool, Parameter = parameter, BoolValue = value, Duration = duration });
        }

        /// <summary>From a state to another once its normalized time reaches exitTime (1 = its end).</summary>
        public static void AddExitTimeTransition(RuntimeAnimatorController controller, string from, string to, float exitTime = 1f, float duration = 0f)
        {
            AddTransition(controller, new AnimatorTransitionDefinition { From = from, To = to, Kind = AnimatorConditionKind.ExitTime, ExitTime = exitTime, Duration = duration });
        }

        /// <summary>
        /// Attaches a state machine behaviour to a state (null: every state). Each animator using
        /// the controller gets its own copy, as in the engine.
        /// </summary>
        public static void AddStateMachineBehaviour(RuntimeAnimatorController controller, StateMachineBehaviour behaviour, string stateName = null)
        {
            controller.Behaviours.Add(new KeyValuePair<string, StateMachineBehaviour>(stateName, behaviour));
        }

        /// <summary>A mixer with these exposed parameters (each starting at 0 dB) and snapshots.</summary>
        public static AudioMixer CreateAudioMixer(string name, IEnumerable<string> exposedParameters, IEnumerable<string> snapshots)
        {
            var mixer = new AudioMixer { name = name ?? string.Empty };
            foreach (var parameter in exposedParameters ?? new string[0])
            {
                mixer.ExposedParameters[parameter] = 0f;
            }

            foreach (var snapshot in snapshots ?? new string[0])
            {
                mixer.Snapshots.Add(new AudioMixerSnapshot(mixer, snapshot));
            }

            mixer.CurrentSnapshot = mixer.Snapshots.FirstOrDefault();
            return mixer;
        }

        /// <summary>The snapshot the mixer is at (or moving to): the first until one is transitioned to.</summary>
        public static AudioMixerSnapshot CurrentMixerSnapshot(AudioMixer mixer)
        {
            return mixer.CurrentSnapshot;
        }

        /// <summary>
        /// For the frame loop, right after the FixedUpdate messages: bodies move, then contacts are
        /// resolved and the OnCollision*/OnTrigger* messages sent.
        /// </summary>
        internal static void FixedStep(float deltaTime)
        {
            Rigidbody.StepAll(deltaTime);
            Physics.StepContacts();
        }

        /// <summary>For the frame loop, after Update and the coroutines, before LateUpdate.</summary>
        internal static void AnimationStep(float deltaTime)
        {
            Animator.StepAll(deltaTime, LiveAnimators);
        }

        /// <summary>For EngineHost.Reset: scene-wide settings and records back to their defaults.</summary>
        internal static void Reset()
        {
            LiveAnimators.Clear();
            VibrationCount = 0;
            BlitCount = 0;
            GuiRecord.Reset();
            RenderSettings.Reset();
            Physics.Reset();
        }

        private static void AddTransition(RuntimeAnimatorController controller, AnimatorTransitionDefinition transition)
        {
            if (controller.FindState(transition.To) == null || (transition.From != null && controller.FindState(transition.From) == null))
            {
                throw new ArgumentException("Add the states before the transitions between them.");
            }

            controller.Transitions.Add(transition);
        }
    }
}
