/*
 * Puts together the card close-up that CardTests drives, wiring the parts in code the way a scene
 * would. A small animator controller gives the card its open and close states. A tap detector on
 * the tap surface feeds a card manipulator that fires the animator triggers. Face setters for the
 * front, the character back and the weapon back are combined under one card data setter, along
 * with the art mesh. The modal dialog ties these together with icon and texture providers, the
 * state reporter and an optional monitor that can stop cards from opening.
 */
using System.Collections.Generic;
using AnimatorUtilities;
using CombatTraining;
using ForceAwareness;
using InputUtilities;
using UnityEngine;
using UnityEngine.EventSystems;
using static Tests.TopLevel.TopLevelScene;

namespace Tests.TopLevel
{
    /// <summary>
    /// The card close-up as its scene would hold it: the dialog, its card animator (Idle, OpenFront,
    /// OpenBack, Closed), the tap surface, the icon and art providers and both card faces.
    /// </summary>
    internal sealed class CardScene
    {
        /// <summary>
        /// The object the dialog turns on to show a card and off when the card is dismissed. It
        /// holds the tap surface, both faces and the art.
        /// </summary>
        public readonly GameObject CardInfo;
        /// <summary>
        /// Passed to the dialog as its only object to hide while a card is open. CardTests reads
        /// activeSelf on it to see whether the dialog is open.
        /// </summary>
        public readonly GameObject Inventory = new GameObject("inventory grid");
        public readonly CardInfoModalDialogBehaviour Dialog;
        public readonly GameObject Surface;
        public readonly TextMesh FrontName;
        public readonly TextMesh FrontAurebesh;
        public readonly SpriteRenderer FrontIcon;
        public readonly SpriteRenderer Chevrons;
        public readonly MeshRenderer Art;
        public readonly GameObject NormalBack;
        public readonly TextMesh Appearance;
        public readonly TextMesh BackName;
        public readonly GameObject AvailableInTraining;
        public readonly GameObject WeaponBack;
        public readonly GameObject SingleLayout;
        public readonly GameObject DoubleLayout;
        public readonly TextMesh SingleDescription;
        public readonly TextMesh FirstDescription;
        public readonly TextMesh SecondDescription;
        public readonly Transform SingleSpot;
        public readonly Transform FirstSpot;
        public readonly Transform SecondSpot;
        public readonly Animator CardAnimator;

        /// <summary>
        /// preventOpening is passed straight to the dialog. Once that monitor has reported,
        /// DisplayCardInfo leaves the card closed.
        /// </summary>
        public CardScene(ModulePresentationV2.AbstractMonitorBehaviour preventOpening = null)
        {
            // Each state lasts 0.1 s. Closed returns to Idle by exit time, so a card can be opened
            // again after closing.
            var controller = ComponentsHost.CreateAnimatorController("card");
            foreach (var state in new[] { "Idle", "OpenFront", "OpenBack", "Closed" })
            {
                ComponentsHost.AddState(controller, state, 0.1f);
            }

            ComponentsHost.AddTriggerTransition(controller, "Idle", "OpenFront", "openFront");
            ComponentsHost.AddTriggerTransition(controller, "Idle", "OpenBack", "openBack");
            // A null source makes close reachable from any state, both open states included.
            ComponentsHost.AddTriggerTransition(controller, null, "Closed", "close");
            ComponentsHost.AddExitTimeTransition(controller, "Closed", "Idle");
            // The state machine behaviour reports state enters and exits. The reporter on the root
            // passes them on to the manipulator and the dialog, so the dialog can tell when Closed
            // is reached.
            ComponentsHost.AddStateMachineBehaviour(controller, new ReportStateEnterAndExitStateMachineBehaviour());

            var root = new GameObject("card dialog");
            CardAnimator = root.AddComponent<Animator>();
            CardAnimator.runtimeAnimatorController = controller;
            var reporter = EngineTest.Add<AnimatorStateChangedReporterBehaviour>(root, "_animator", CardAnimator);
            CardInfo = Child(root, "card info");
            Surface = Child(CardInfo, "tap surface");
            Surface.AddComponent<RectTransform>();
            // The detector listens to the drag touch component on the tap surface. That surface is
            // where Tap sends its pointer events.
            var detector = EngineTest.Add<TapSwipeDetectorBehaviour>(root, "_dragTouchBehaviour", EngineTest.Add<DragTouchBehaviour>(Surface));
            // The trigger and state names given here must match the ones added to the controller
            // above. If they differ, a tap fires a trigger the controller does not know, or waits
            // for a state it never enters.
            var manipulator = EngineTest.Add<TapSwipeCardManipulatorBehaviour>(root, "_tapSwipeDetector", detector,
                "_animatorStateChangedReporter", reporter, "_cardAnimator", CardAnimator, "_openToFrontTriggerName", "openFront",
                "_openToBackTriggerName", "openBack", "_closeTriggerName", "close", "_openFrontStateName", "OpenFront", "_openBackStateName", "OpenBack");

            var front = Child(CardInfo, "front");
            FrontName = Text(front, "name");
            FrontAurebesh = Text(front, "aurebesh");
            FrontIcon = Child(front, "icon").AddComponent<SpriteRenderer>();
            Chevrons = Child(front, "chevrons").AddComponent<SpriteRenderer>();
            // An empty scaler array is passed, so no text fitting runs when the front is filled.
            var frontSetter = EngineTest.Add<CardFrontDataSetterBehaviour>(front, "_nameText", FrontName, "_aurabeshText", FrontAurebesh,
                "_scalers", new TextMeshContentScalerBehaviour[0], "_icon", Sprites(front, FrontIcon), "_chevrons", Colours(front, Chevrons));

            NormalBack = Child(CardInfo, "character back");
            Appearance = Text(NormalBack, "first appearance");
            BackName = Text(NormalBack, "name");
            AvailableInTraining = Child(NormalBack, "available in combat training");
            var backIcon = Child(NormalBack, "icon").AddComponent<SpriteRenderer>();
            // The back icon is given to both the type-icon sprite setter and the rarity colour
            // setter, so the same renderer gets both sprite and colour.
            var normalSetter = EngineTest.Add<CardBackDataSetterBehaviour>(NormalBack, "_appearanceText", Appearance,
                "_affiliationsText", Text(NormalBack, "affiliations"), "_connectionsText", Text(NormalBack, "connections"),
                "_funFactText", Text(NormalBack, "fun fact"), "_nameText", BackName, "_nameAurbeshText", Text(NormalBack, "aurebesh"),
                "_scalers", new TextMeshContentScalerBehaviour[0], "_availableInCombatTrainingText", AvailableInTraining,
                "_typeIcon", Sprites(NormalBack, backIcon), "_rarityColor", Colours(NormalBack, backIcon));

            WeaponBack = Child(CardInfo, "weapon back");
            SingleLayout = Child(WeaponBack, "single");
            DoubleLayout = Child(WeaponBack, "double");
            SingleDescription = Text(SingleLayout, "description");
            FirstDescription = Text(DoubleLayout, "first description");
            SecondDescription = Text(DoubleLayout, "second description");
            SingleSpot = Child(SingleLayout, "spot").transform;
            FirstSpot = Child(DoubleLayout, "first spot").transform;
            SecondSpot = Child(DoubleLayout, "second spot").transform;
            // Each gesture gets its own Animator object, named after its key. The provider looks
            // these up by key. CardTests finds them reparented under the layout spots, as in
            // "single/spot/GESTURE_SWING".
            var gestures = new List<SerializedCombatTrainingGesture>();
            foreach (var key in new[] { "GESTURE_SWING", "GESTURE_AIM", "GESTURE_FIRE" })
            {
                gestures.Add(new SerializedCombatTrainingGesture(key, new GameObject(key).AddComponent<Animator>()));
            }

            var gestureProvider = EngineTest.Add<CombatTrainingGestureFromKeyProviderBehaviour>(root, "_tapSwipeDetector", detector,
                "_tapSwipeCardManipulator", manipulator, "_serializedGestures", gestures);
            var none = new TextMeshContentScalerBehaviour[0];
            var weaponSetter = EngineTest.Add<CardWeaponBackDataSetterBehaviour>(WeaponBack, "_singleGameObject", SingleLayout,
                "_singleGesttureSpot", SingleSpot, "_singleGestureDescription", SingleDescription, "_singleScalers", none,
                "_doubleGestureSpot1Description", FirstDescription, "_doubleGestureSpot2Description", SecondDescription,
                "_doubleGameObject", DoubleLayout, "_doubleGestureSpot1", FirstSpot, "_doubleGestureSpot2", SecondSpot,
                "_doubleScalers", none, "_nameFeild", Text(WeaponBack, "name"), "_mainScalers", none, "_gestureProvider", gestureProvider);

            Art = Child(CardInfo, "art").AddComponent<MeshRenderer>();
            // The art mesh gets a plain textured material whose main texture the mesh setter
            // replaces. CardTests compares that texture's name with the card's image path.
            Art.material = new Material(Shader.Find("Unlit/Texture"));
            var dataSetter = EngineTest.Add<CardDataSetterBehaviour>(CardInfo, "_front", frontSetter, "_normalBack", normalSetter,
                "_mesh", EngineTest.Add<MeshMaterialMainTextureSetterBehaviour>(CardInfo, "_meshes", new[] { Art }), "_weaponBack", weaponSetter);

            // The icon provider loads from Cards/CategoryIcons and the texture provider from
            // Cards/Images. These Resources paths must hold the icon and image names found in the
            // static card data.
            Dialog = EngineTest.Add<CardInfoModalDialogBehaviour>(root, "_cardInfoObjects", CardInfo,
                "_objectsToHideWhenOpened", new List<GameObject> { Inventory }, "_cardDataSetter", dataSetter,
                "_categoryIconProvider", EngineTest.Add<CardIconProviderBehaviour>(root, "_atlasResourcesPath", "Cards/CategoryIcons"),
                "_cardTextureProvider", EngineTest.Add<CardTextureProviderBehaviour>(root, "_baseResourcePath", "Cards/Images"),
                "_animatorStateChangedReporter", reporter, "_tapSwipeCardManipulator", manipulator, "_closedStateName", "Closed",
                "_preventOpeningCardsReporter", preventOpening);
        }

        /// <summary>A quick tap on the card, as the finger lifts where it went down.</summary>
        public void Tap()
        {
            // The down and up events go to the surface at the same position with no frame in
            // between. The detector should therefore see a tap, not a swipe.
            var pointer = new PointerEventData(EventSystem.current) { position = Vector2.zero };
            ExecuteEvents.Execute(Surface, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(Surface, pointer, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// Makes a named child that holds a TextMesh and a MeshRenderer, and returns the text for
        /// the setters to fill.
        /// </summary>
        private static TextMesh Text(GameObject parent, string name)
        {
            var text = Child(parent, name).AddComponent<TextMesh>();
            text.gameObject.AddComponent<MeshRenderer>();
            return text;
        }

        /// <summary>
        /// Puts a sprite setter on the holder that drives only the given renderer.
        /// </summary>
        private static SpriteRendererSpriteSetterBehaviour Sprites(GameObject holder, SpriteRenderer renderer)
        {
            return EngineTest.Add<SpriteRendererSpriteSetterBehaviour>(holder, "_renderers", new[] { renderer });
        }

        /// <summary>
        /// Puts a colour setter on the holder that drives only the given renderer.
        /// </summary>
        private static SpriteRendererColorSetterBehaviour Colours(GameObject holder, SpriteRenderer renderer)
        {
            return EngineTest.Add<SpriteRendererColorSetterBehaviour>(holder, "_renderers", new[] { renderer });
        }
    }
}
