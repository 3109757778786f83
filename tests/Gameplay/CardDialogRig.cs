/*
 * Builds, in code, the card close-up dialog that card tests display, flip and close, and drives it
 * with simulated touches. The constructor creates one card-objects node under the dialog root.
 * That node holds an animator with a four-state controller, a state reporter, the tap-swipe
 * manipulator tied to that controller's trigger and state names, the gesture provider, and the
 * data setters for the front, the normal back and the weapon back. The constructor then attaches
 * the close button and, last, the modal dialog that takes all of these parts. Touch sends pointer
 * down, drag and up to the drag surface and runs frames between down and drag so the detector sees
 * a hold time.
 */
using System.Collections.Generic;
using System.Linq;
using AnimatorUtilities;
using Assets.Scripts.UI;
using CombatTraining;
using ForceAwareness;
using InputUtilities;
using Scripts.SoundEffects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests.Gameplay
{
    /// <summary>
    /// The card close-up dialog as the card scenes hold it: faces with their texts, an animator
    /// that opens, flips and closes the card, touch input on a drag surface, and the gesture
    /// animations of weapon cards.
    /// </summary>
    public sealed class CardDialogRig
    {
        /// <summary>
        /// These state names are shared by the controller built in CardController, the manipulator
        /// and the dialog; if one is renamed without the others, the manipulator and the dialog
        /// wait for states the controller never enters.
        /// </summary>
        public const string Closed = "Closed", OpenFront = "OpenFront", OpenBack = "OpenBack";

        public CardInfoModalDialogBehaviour Dialog;
        public Animator Animator;
        public DragTouchBehaviour Drag;
        public TapSwipeCardManipulatorBehaviour Manipulator;
        public CombatTrainingGestureFromKeyProviderBehaviour Gestures;
        public Dictionary<string, GameObject> GestureAnimations;
        public TextMesh FrontName;
        public GameObject WeaponBack;
        public MonitorReportedBehaviour CloseButton;

        public CardDialogRig()
        {
            var sounds = new GameObject("UISounds");
            EngineTest.Add<UISounds>(sounds, "_soundSource", sounds.AddComponent<AudioSource>());
            var root = new GameObject("CardInfoModalDialog");
            var objects = new GameObject("CardInfoObjects");
            // The card objects sit under the dialog root, and the dialog receives this node as its
            // card-info objects.
            objects.transform.SetParent(root.transform);
            Animator = objects.AddComponent<Animator>();
            Animator.runtimeAnimatorController = CardController();
            // The reporter watches the same animator the manipulator triggers; the manipulator and
            // the dialog both receive this one reporter.
            var reporter = EngineTest.Add<AnimatorStateChangedReporterBehaviour>(objects, "_animator", Animator);

            // The drag surface needs a RectTransform because Touch scales its drag distance by
            // this rect's width.
            Drag = EngineTest.Add<DragTouchBehaviour>(new GameObject("DragSurface", typeof(RectTransform)));
            var detector = EngineTest.Add<TapSwipeDetectorBehaviour>(Drag.gameObject, "_dragTouchBehaviour", Drag);
            // Every trigger name given here must equal a trigger used by a transition in
            // CardController, and the two open state names are the shared constants.
            Manipulator = EngineTest.Add<TapSwipeCardManipulatorBehaviour>(objects, "_tapSwipeDetector", detector,
                "_animatorStateChangedReporter", reporter, "_cardAnimator", Animator,
                "_openToFrontTriggerName", "OpenToFront", "_openToBackTriggerName", "OpenToBack",
                "_rightFlipToBackTriggerName", "RightToBack", "_leftFlipToBackTriggerName", "LeftToBack",
                "_rightFlipToFrontTriggerName", "RightToFront", "_leftFlipToFrontTriggerName", "LeftToFront",
                "_closeTriggerName", "Close", "_openFrontStateName", OpenFront, "_openBackStateName", OpenBack);
            // One object per gesture key; the next statement gives each an Animator, and tests can
            // look the objects up by key in GestureAnimations.
            GestureAnimations = new[] { "GESTURE_SWING", "GESTURE_AIM", "GESTURE_FIRE" }.ToDictionary(key => key, key => new GameObject(key));
            Gestures = EngineTest.Add<CombatTrainingGestureFromKeyProviderBehaviour>(objects, "_tapSwipeDetector", detector, "_tapSwipeCardManipulator", Manipulator,
                "_serializedGestures", GestureAnimations.Select(pair => new SerializedCombatTrainingGesture(pair.Key, pair.Value.AddComponent<Animator>())).ToList());

            // The front's name text is kept in a field so tests can read the name the card shows.
            FrontName = Text(objects);
            var front = EngineTest.Add<CardFrontDataSetterBehaviour>(objects, "_nameText", FrontName, "_aurabeshText", Text(objects),
                "_scalers", new TextMeshContentScalerBehaviour[0], "_icon", SpriteSetter(objects), "_chevrons", ColorSetter(objects));
            var back = new GameObject("NormalBack");
            back.transform.SetParent(objects.transform);
            var normalBack = EngineTest.Add<CardBackDataSetterBehaviour>(back, "_appearanceText", Text(back), "_affiliationsText", Text(back),
                "_connectionsText", Text(back), "_funFactText", Text(back), "_nameText", Text(back), "_nameAurbeshText", Text(back),
                "_scalers", new TextMeshContentScalerBehaviour[0], "_availableInCombatTrainingText", new GameObject("InCombatTraining"),
                "_typeIcon", SpriteSetter(back), "_rarityColor", ColorSetter(back));
            // The weapon back gets its own child object, kept in a field, apart from the normal
            // back.
            WeaponBack = new GameObject("WeaponBack");
            WeaponBack.transform.SetParent(objects.transform);
            var weaponBack = EngineTest.Add<CardWeaponBackDataSetterBehaviour>(WeaponBack, "_singleGameObject", new GameObject("Single"),
                "_singleGesttureSpot", new GameObject("SingleSpot").transform, "_singleGestureDescription", Text(WeaponBack),
                "_singleScalers", new TextMeshContentScalerBehaviour[0], "_doubleGameObject", new GameObject("Double"),
                "_doubleGestureSpot1", new GameObject("Spot1").transform, "_doubleGestureSpot2", new GameObject("Spot2").transform,
                "_doubleGestureSpot1Description", Text(WeaponBack), "_doubleGestureSpot2Description", Text(WeaponBack),
                "_doubleScalers", new TextMeshContentScalerBehaviour[0], "_nameFeild", Text(WeaponBack),
                "_mainScalers", new TextMeshContentScalerBehaviour[0], "_gestureProvider", Gestures);
            // The data setter combines front, normal back, weapon back and a mesh texture setter
            // with no meshes.
            var setter = EngineTest.Add<CardDataSetterBehaviour>(objects, "_front", front, "_normalBack", normalBack,
                "_mesh", EngineTest.Add<MeshMaterialMainTextureSetterBehaviour>(objects, "_meshes", new MeshRenderer[0]), "_weaponBack", weaponBack);

            // The close button is a child of the card objects; its report sets the manipulator's
            // close trigger through the component added next.
            CloseButton = EngineTest.Add<MonitorReportedBehaviour>(GameplayScene.Child(objects, "CloseButton"));
            EngineTest.Add<SetManipulatorCloseTriggerOnMonitorReportedBehaviour>(CloseButton.gameObject, "_cardManipulator", Manipulator, "_monitor", CloseButton);
            // The dialog is created last, once every part it is given exists, and it treats the
            // "Closed" state as the end of its display.
            Dialog = EngineTest.Add<CardInfoModalDialogBehaviour>(root, "_cardInfoObjects", objects, "_cardDataSetter", setter,
                "_categoryIconProvider", EngineTest.Add<CardIconProviderBehaviour>(root, "_atlasResourcesPath", "CardIcons"),
                "_cardTextureProvider", EngineTest.Add<CardTextureProviderBehaviour>(root, "_baseResourcePath", "CardImages"),
                "_animatorStateChangedReporter", reporter, "_tapSwipeCardManipulator", Manipulator, "_closedStateName", Closed);
        }

        /// <summary>A finger put down on the card, moved by dx (in drag-surface widths) and lifted after the seconds.</summary>
        public void Touch(float dx, float seconds)
        {
            // Every touch starts at the origin with pointer id 0.
            var pointer = new PointerEventData(null) { pointerId = 0, position = Vector2.zero };
            ExecuteEvents.Execute(Drag.gameObject, pointer, ExecuteEvents.pointerDownHandler);
            // The hold time is turned into whole frames, truncated, with at least one frame; for
            // example, 0.1 s with a frame step of 0.04 runs 2 frames, and any time shorter than
            // one step still runs 1.
            EngineHost.RunFrames(System.Math.Max(1, (int)(seconds / EngineHost.FrameStep)));
            // The finger moves dx times half the surface width from the origin; for example, dx of
            // -0.5 on a 200-wide surface ends at x = -50, and dx of 0 is a tap in place.
            pointer.position = new Vector2(dx * Drag.GetComponent<RectTransform>().rect.width / 2, 0);
            ExecuteEvents.Execute(Drag.gameObject, pointer, ExecuteEvents.dragHandler);
            // Lift-off follows the drag with no frame between them, at the same position.
            ExecuteEvents.Execute(Drag.gameObject, pointer, ExecuteEvents.pointerUpHandler);
        }

        private static RuntimeAnimatorController CardController()
        {
            // The four states are each added with the value 0.3 as their third argument.
            var controller = ComponentsHost.CreateAnimatorController("Card");
            foreach (var state in new[] { "Idle", Closed, OpenFront, OpenBack })
            {
                ComponentsHost.AddState(controller, state, 0.3f);
            }

            // Idle opens to the front or the back; the four flips move between the two open states
            // with 0.2 passed to each transition; Close is added with no source state.
            ComponentsHost.AddTriggerTransition(controller, "Idle", OpenFront, "OpenToFront");
            ComponentsHost.AddTriggerTransition(controller, "Idle", OpenBack, "OpenToBack");
            ComponentsHost.AddTriggerTransition(controller, OpenFront, OpenBack, "RightToBack", 0.2f);
            ComponentsHost.AddTriggerTransition(controller, OpenFront, OpenBack, "LeftToBack", 0.2f);
            ComponentsHost.AddTriggerTransition(controller, OpenBack, OpenFront, "RightToFront", 0.2f);
            ComponentsHost.AddTriggerTransition(controller, OpenBack, OpenFront, "LeftToFront", 0.2f);
            ComponentsHost.AddTriggerTransition(controller, null, Closed, "Close");
            ComponentsHost.AddStateMachineBehaviour(controller, new ReportStateEnterAndExitStateMachineBehaviour());
            return controller;
        }


        /// <summary>
        /// Each call makes a new TextMesh under the parent, so every text field of the setters gets
        /// its own object.
        /// </summary>
        private static TextMesh Text(GameObject parent)
        {
            var text = new GameObject("Text").AddComponent<TextMesh>();
            text.transform.SetParent(parent.transform);
            return text;
        }

        private static SpriteRendererSpriteSetterBehaviour SpriteSetter(GameObject parent)
        {
            return EngineTest.Add<SpriteRendererSpriteSetterBehaviour>(parent, "_renderers", new[] { new GameObject("Icon").AddComponent<SpriteRenderer>() });
        }

        private static SpriteRendererColorSetterBehaviour ColorSetter(GameObject parent)
        {
            return EngineTest.Add<SpriteRendererColorSetterBehaviour>(parent, "_renderers", new[] { new GameObject("Colour").AddComponent<SpriteRenderer>() });
        }
    }
}
