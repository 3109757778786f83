/*
 * Builds the holocron opening scene on a connected band. The band's rotation stream feeds the cube
 * spinner, the band-to-app source supplies cards, and the factory shows the opening module with
 * its card dialog. The view prefab wires one end monitor into both the holocron instantiator and
 * the module's end condition, so a report from it finishes the screen. The cube prefab links its
 * solved reporter, glow, animator trigger, spinner and splat decal. ShowCube seeds the random
 * generator before showing, so the card, splat and hidden-face draws repeat between runs.
 */
using Assets.Scripts.UI;
using ConditionsV2;
using Connection.Behaviours;
using ForceAwareness;
using ModulePresentationV2;
using Scripts.Connection.Behaviours;
using Scripts.ForceAwareness;
using Scripts.ForceAwarenessInventory;
using Scripts.SoundEffects;
using Settings;
using UI;
using UnityEngine;

namespace Tests.Gameplay
{
    /// <summary>
    /// The holocron opening scene: a band holding holocrons, its rotation streamed, the card source,
    /// the card dialog and the opening module factory with its view and cube prefabs.
    /// </summary>
    public sealed class HolocronRig
    {
        /// <summary>
        /// The card provider the factory draws from. The tests wait on its unopened count before
        /// showing a cube.
        /// </summary>
        public readonly BandToAppHolocronTransferBehaviour Source;
        public readonly CardDialogRig Card = new CardDialogRig();
        public readonly HolocronOpeningModuleFactoryBehaviour Factory;

        /// <summary>The band holds the holocrons named (wire spellings, e.g. "rare") and none else.</summary>
        public HolocronRig(params string[] holocrons)
        {
            // The band holds exactly the named holocrons, and the inventory singleton exists.
            GameplayScene.ForceAwareness(holocrons);
            var camera = EngineTest.Make<Camera>();
            // Tagged so that Camera.main finds it.
            camera.gameObject.tag = "MainCamera";
            var streaming = EngineTest.Make<ForceBandStreamingAdapterBehaviour>();
            // The rotation and acceleration adapters sit on the streaming adapter's object.
            var rotation = EngineTest.Add<ForceBandRotationStreamingAdapterBehaviour>(streaming.gameObject);
            var acceleration = EngineTest.Add<ForceBandAccelerationStreamingAdapterBehaviour>(streaming.gameObject);
            // Rotation streaming starts here, so the cube can follow the band from its first
            // frame.
            rotation.StartListening();
            Source = EngineTest.Make<BandToAppHolocronTransferBehaviour>();

            var flow = EngineHost.CreatePrefab("BackFlow");
            EngineTest.Add<FlowControlBehaviour>(flow, "_mainMenuGroup", GameplayScene.Child(flow, "MainMenu"), "_backButtonGroup", GameplayScene.Child(flow, "Back"),
                "_transitions", new System.Collections.Generic.List<AbstractTransitionStarterBehaviour>());
            EngineTest.Make<TransitionControlerSettingsProviderBehaviour>("_backFlowPrefab", flow);
            EngineTest.Make<AndroidBackStackBehaviour>();

            // The view's End monitor is passed both to the instantiator as its end reporter and to
            // the module's end condition.
            var view = EngineHost.CreatePrefab("HolocronOpening");
            var end = EngineTest.Add<MonitorReportedBehaviour>(GameplayScene.Child(view, "End"));
            var transitions = EngineTest.Add<TransitionStarterControlerBehaviour>(view);
            var instantiator = EngineTest.Add<InstantiateHolocronsBehaviour>(view, "_transitionControl", transitions,
                "_openingSound", Sound(view), "_rotatingSound", Sound(view), "_streamingAdapter", rotation, "_accelerationAdapter", acceleration,
                "_endModuleReporter", end, "_closeForCelebrationScreenReporter", EngineTest.Add<MonitorReportedBehaviour>(GameplayScene.Child(view, "Celebration")), "_holocronPrefab", Cube(),
                "_hasSeenCelebrationScreenStorage", EngineTest.Add<HasSeenHolocronCelebrationScreenStorageBehaviour>(view));
            EngineTest.Add<HolocronOpeningModuleBehaviour>(view, "_holocronInstantiator", instantiator, "_transitionController", transitions,
                "_endConditions", new AbstractActiveConditionBehaviour[] { EngineTest.Add<MonitorReportedConditionBehaviour>(view, "_monitor", end) });
            Factory = EngineTest.Make<HolocronOpeningModuleFactoryBehaviour>("_viewPrefab", view.GetComponent<HolocronOpeningModuleBehaviour>(),
                "_cardProvider", Source, "_cardInfoModalDialog", Card.Dialog);
        }

        /// <summary>
        /// Shows the opening screen and returns the first cube it spawns. The random draws (card,
        /// splat, turn of the hidden face) come from a fixed seed, so the wrist reaches the face
        /// soon.
        /// </summary>
        public HolocronCubeBehaviour ShowCube(int seed = 2)
        {
            // Seeds Unity's random generator. With the default seed of 2, the hidden face lands
            // within easy reach of the streamed wrist turn.
            Random.InitState(seed);
            Factory.Show();
            // The factory builds the cube over later frames, so this waits for it before looking
            // it up.
            EngineTest.RunUntil(() => Object.FindObjectOfType<HolocronCubeBehaviour>() != null, "the cube");
            return Object.FindObjectOfType<HolocronCubeBehaviour>();
        }

        /// <summary>The cube prefab: it spins with the band, glows as its hidden face turns to the camera and opens once solved.</summary>
        private static HolocronCubeDependancyInjector Cube()
        {
            var cube = EngineHost.CreatePrefab("Holocron");
            cube.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            cube.AddComponent<MeshRenderer>();
            var animator = cube.AddComponent<Animator>();
            var controller = ComponentsHost.CreateAnimatorController("Holocron");
            ComponentsHost.AddState(controller, "Holocron_Idle");
            // Holocron_Open is added with 2 as its extra argument. The tests read this state to
            // know that opening has begun.
            ComponentsHost.AddState(controller, "Holocron_Open", 2f);
            ComponentsHost.AddTriggerTransition(controller, "Holocron_Idle", "Holocron_Open", "Open");
            animator.runtimeAnimatorController = controller;

            var solved = EngineTest.Add<DecalPerspectiveAlignedMonitorReportedBehaviour>(cube, "_hiddenSphere", GameplayScene.Child(cube, "HiddenSphere").transform);
            var glow = EngineTest.Add<DecalGlowModifier>(cube, "_puzzleSolvedReporter", solved, "_material", new Material(Shader.Find("Decal")),
                "_materialProperty", "_Glow", "_animationInterpolationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_fadeOutTime", 0.5f);
            // The glow needs the solved reporter and the solved reporter needs the glow. The glow
            // is made first, and its link is set on the reporter afterward.
            EngineTest.SetField(solved, "_glowModifier", glow);
            // Solving the cube fires the Open trigger, which moves the animator from idle to open.
            EngineTest.Add<SetAnimationTriggerOnReportedBehaviour>(cube, "_reporter", solved, "_animator", animator, "_triggerName", "Open");
            return EngineTest.Add<HolocronCubeDependancyInjector>(cube,
                "_holocronCube", EngineTest.Add<HolocronCubeBehaviour>(cube, "_puzzleSolvedReporter", solved, "_animator", animator,
                    "_decalGlow", glow, "_holocronMat", new Material(Shader.Find("Holocron"))),
                "_holocronSpinner", EngineTest.Add<ForceBandControlledHolocronSpinner>(cube, "_puzzleSolvedReporter", solved,
                    "_referenceTransform", GameplayScene.Child(cube, "Reference").transform),
                "_puzzleSolvedReporter", solved,
                "_splatDecal", EngineTest.Add<SplatDecal>(GameplayScene.Child(cube, "Splat"), "_glowModifier", glow, "_splatOnStart", true,
                    "_targetMeshFilter", cube.GetComponent<MeshFilter>(), "_targetCollider", cube.AddComponent<SphereCollider>(),
                    "m_DecalsPrefab", EngineHost.CreatePrefab("Decals").AddComponent<DS_Decals>()));
        }

        /// <summary>
        /// Gives each sound a bank holding one clip: 22050 samples at 44100 Hz in mono, which is
        /// half a second.
        /// </summary>
        private static BankedAudioSourceBehaviour Sound(GameObject parent)
        {
            var gameObject = GameplayScene.Child(parent, "Sound");
            var clip = new BankedClip();
            EngineTest.SetField(clip, "_clip", AudioClip.Create("Holocron", 22050, 1, 44100, false));
            var bank = new AudioBank();
            EngineTest.SetField(bank, "_clips", new System.Collections.Generic.List<BankedClip> { clip });
            return EngineTest.Add<BankedAudioSourceBehaviour>(gameObject, "_source", gameObject.AddComponent<AudioSource>(), "_bank", bank);
        }

    }
}
