/*
 * Covers the UI behaviours: a horizontal snap-to scroll list driven by drags, Android and older
 * back-button handling, buttons and pointer reporters, module factories for progress bars and
 * dialogs, transform helpers, and behaviours that report on start or load a scene. Pointer events
 * are sent with ExecuteEvents using pointer data that has no event system. Keys go through
 * EngineHost.PressKey and ReleaseKey, with a frame run after each so that behaviours polling in
 * Update can see the change. Click is shared with the other test classes.
 */
using System.Collections.Generic;
using System.Linq;
using AppFlow.Behaviours;
using Behaviours;
using ModulePresentationV2;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.AppFlow.Behaviours.Dialogs;
using Scripts.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Presentation
{
    public class UiTests : EngineTest
    {
        internal static void Click(Component target)
        {
            // Sends a pointer click straight to the target's object, with no raycast, so only that
            // object's handlers receive it.
            ExecuteEvents.Execute(target.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// Both anchors are placed at (pivot.x, 0.5), so each rect is anchored on its pivot side at
        /// mid-height of its parent.
        /// </summary>
        private static RectTransform Rect(string name, Transform parent, Vector2 size, Vector2 pivot)
        {
            var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rect.SetParent(parent, false);
            rect.sizeDelta = size;
            rect.pivot = pivot;
            rect.anchorMin = rect.anchorMax = new Vector2(pivot.x, 0.5f);
            return rect;
        }

        /// <summary>
        /// Starts a drag at x = 0, then moves to each x in turn with delta set to the change from
        /// the previous position, so -10, -20, -30 gives three deltas of -10. One frame runs after
        /// each step, and the drag ends at the last position.
        /// </summary>
        private static void Drag(GameObject item, params float[] xs)
        {
            var data = new PointerEventData(null) { position = Vector2.zero };
            ExecuteEvents.Execute(item, data, ExecuteEvents.beginDragHandler);
            foreach (var x in xs)
            {
                data.delta = new Vector2(x - data.position.x, 0f);
                data.position = new Vector2(x, 0f);
                ExecuteEvents.Execute(item, data, ExecuteEvents.dragHandler);
                EngineHost.RunFrame();
            }

            ExecuteEvents.Execute(item, data, ExecuteEvents.endDragHandler);
        }

        /// <summary>
        /// A horizontal list of five items; a drag on the third is passed to the snap.
        /// </summary>
        private static ScrollViewSnapToBehaviour SnapList(bool canInterrupt, out List<RectTransform> items, out ScrollRect scroll)
        {
            // The 100-wide view shows one of five 100-wide items in 500-wide content, leaving 400
            // units to scroll; item i sits at normalized position i * 100 / 400, so index 1 is at
            // 0.25.
            var view = Rect("View", null, new Vector2(100f, 100f), new Vector2(0.5f, 0.5f));
            var content = Rect("Content", view, new Vector2(500f, 100f), new Vector2(0f, 0.5f));
            items = Enumerable.Range(0, 5).Select(i => Rect("Item" + i, content, new Vector2(100f, 100f), new Vector2(0f, 0.5f))).ToList();
            scroll = Add<ScrollRect>(view.gameObject, "m_Content", content, "m_Vertical", false, "m_MovementType", ScrollRect.MovementType.Clamped);
            // The snap target is chosen from the drag velocity against a threshold of 2, and the
            // snap is eased along a linear curve.
            var strategy = Make<VelocitySnapToStrategyBehaviour>("_velocityThreshold", 2f, "_animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            var snap = Add<ScrollViewSnapToBehaviour>(view.gameObject, "_scrollRect", scroll, "_snapToStrategy", strategy, "_isVertical", false, "_canInterruptSnapWithDrag", canInterrupt);
            // Only the third item passes drags to the snap, and it is the item that Drag acts on
            // in the tests.
            Add<PassDragToScrollViewSnapToBehaviour>(items[2].gameObject, "_snapTo", snap);
            return snap;
        }

        [Fact]
        public void ADragOnAnItemSnapsTheListToTheNextItemAndReportsIt()
        {
            List<RectTransform> items;
            ScrollRect scroll;
            var snap = SnapList(true, out items, out scroll);
            Make<ScaleRectTransformByFalloffBehaviour>("_rectTransforms", items, "_scrollViewSnapTo", snap);
            var snaps = new List<string>();
            snap.SnapEnded += (s, e) => snaps.Add(e.LastSnapIndex + ">" + e.CurrentSnapIndex);
            var reports = 0;
            Make<SnapIndexChangedReporter>("_snapTo", snap, "_indexToReport", 1).Reported += (s, e) => reports++;
            // During the first frames the list settles on index 0 from index 0, recorded as 0>0.
            EngineHost.RunFrames(30);
            Assert.Equal(new[] { "0>0" }, snaps);

            // Dragging left by 30 units over three frames moves the list toward later items, and
            // the release snaps it to index 1.
            Drag(items[2].gameObject, -10f, -20f, -30f);
            EngineHost.RunFrames(30);

            Assert.Equal(new[] { "0>0", "0>1" }, snaps);
            Assert.Equal(1, reports);
            // Index 1 in a 400-unit scroll range gives 100 / 400 = 0.25.
            Assert.Equal(0.25f, scroll.horizontalNormalizedPosition, 3);
            // The falloff scaler keeps the snapped item at full scale and sets the other four to
            // 0.5.
            Assert.Equal(1, items.Count(i => i.localScale.x == 1f));
            Assert.Equal(4, items.Count(i => i.localScale.x == 0.5f));
        }

        [Fact]
        public void AListWhoseSnapCannotBeInterruptedScrollsAgainOnceEachSnapEnds()
        {
            List<RectTransform> items;
            ScrollRect scroll;
            var snap = SnapList(false, out items, out scroll);
            EngineHost.RunFrames(30);

            // With _canInterruptSnapWithDrag off, the same drag still ends on index 1, and the
            // scroll rect is expected to be enabled once the snap has ended.
            Drag(items[2].gameObject, -10f, -20f, -30f);
            EngineHost.RunFrames(30);

            Assert.Equal(1, snap.CurrentIndex);
            Assert.True(scroll.enabled);
        }

        [Fact]
        public void TheBackKeyRunsTheNewestBackStackEntryThenTheDefaultThatSendsTheAppHome()
        {
            // Switched to Android so the back stack and exit behaviour act as on that platform;
            // their Android calls are read back from EngineHost.AndroidCallDetails.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var stack = Make<AndroidBackStackBehaviour>();
            Make<ExitAppOnBackButtonPressedBehaviour>("_backStack", stack);
            var log = new List<string>();
            var settings = Make<AbstractMonitorBehaviour>();
            settings.Reported += (s, e) => log.Add("settings");
            var dialog = Make<AbstractMonitorBehaviour>();
            dialog.Reported += (s, e) => log.Add("dialog");
            // The expected log order, dialog then settings, shows that the newest entry runs
            // first.
            Make<AddReporterToBackStackBehaviour>("_monitor", settings, "_name", "Settings");
            var root = new GameObject("DialogRoot");
            Add<AddReporterToBackStackWithRootParentNameBehaviour>(new GameObject("Close"), "_monitor", dialog).transform.SetParent(root.transform);
            EngineHost.RunFrame();

            // Each press holds Escape for one frame and releases it for another, so it counts as
            // one back press. The first two presses run the dialog and settings entries, and the
            // third, with the stack empty, runs the default that sends the app home through an
            // Android intent.
            for (var press = 0; press < 3; press++)
            {
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.RunFrame();
                EngineHost.ReleaseKey(KeyCode.Escape);
                EngineHost.RunFrame();
            }

            Assert.Equal(new[] { "dialog", "settings" }, log);
            Assert.Contains("android.content.Intent.addCategory(android.intent.category.HOME)", EngineHost.AndroidCallDetails);
            Assert.Contains("currentActivity.startActivity(android.content.Intent)", EngineHost.AndroidCallDetails);
        }

        [Fact]
        public void TheOlderBackButtonRunsEachListenerOnceThenItsDefault()
        {
            var log = new List<string>();
            BackButtonPressedBehaviour.Instance.SetDefaultActionListener(() => log.Add("default"));
            BackButtonPressedBehaviour.Instance.AddActionListener(() => log.Add("first"));
            BackButtonPressedBehaviour.Instance.AddActionListener(() => log.Add("second"));
            EngineHost.RunFrame();

            // Three presses run the two listeners newest first, each only once, and then the
            // default listener when no listeners are left.
            for (var press = 0; press < 3; press++)
            {
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.RunFrame();
                EngineHost.ReleaseKey(KeyCode.Escape);
                EngineHost.RunFrame();
            }

            Assert.Equal(new[] { "second", "first", "default" }, log);
        }

        [Fact]
        public void ButtonsAndPointersReportOnlyWhileInteractableAndEndModulesAndTasks()
        {
            // The button monitor and the pointer-down reporter sit on the button's own object, so
            // both receive the events sent to it.
            var button = Add<Button>(new GameObject("Close"));
            var monitor = Add<ButtonMonitorBehaviour>(button.gameObject);
            var down = Add<ReportOnPointerDownBehaviour>(button.gameObject);
            // The task keeps returning Running until the monitor reports.
            var wait = new MonitorReportedActionTask { _monitor = new BBParameter<AbstractMonitorBehaviour>(monitor) };
            var prefab = EngineHost.CreatePrefab("Panel");
            // The panel module has no end conditions of its own; it ends when
            // HideModulesOnMonitorReported hides its factory.
            Add<ModuleBehaviour>(prefab, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var factory = Make<ModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<ModuleBehaviour>());
            Make<HideModulesOnMonitorReportedBehaviour>("_monitor", monitor, "_moduleFactories", new AbstractModuleFactoryBehaviour[] { factory });
            var root = new GameObject("Root").transform;
            // The root takes scale 2 only once the module factory has ended.
            Make<SetRootScaleOnConditionBehaviour>("_root", root, "_scaleToSet", new Vector3(2f, 2f, 2f), "_conditions",
                new ConditionsV2.AbstractActiveConditionBehaviour[] { Make<ModuleFactoryEndedActiveConditionBehaviour>("_moduleFactory", factory) });
            var downs = 0;
            down.Reported += (s, e) => downs++;
            factory.Show();

            Assert.Equal(Status.Running, wait.ExecuteAction(null, null));
            // While the button is not interactable, neither the click nor the pointer down may
            // report.
            button.interactable = false;
            Click(button);
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
            Assert.Equal(Status.Running, wait.ExecuteAction(null, null));
            Assert.Equal(0, downs);
            button.interactable = true;
            // Once the button is interactable, the pointer down counts once, and the click ends
            // the wait, hides the module and so triggers the root scale.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
            Click(button);

            Assert.Equal(1, downs);
            Assert.Equal(Status.Success, wait.ExecuteAction(null, null));
            Assert.Equal(new Vector3(2f, 2f, 2f), root.localScale);
        }

        [Fact]
        public void AClickableForwardsClicksToItsButtonAndTheMouseTogglesTheColorizer()
        {
            var button = Add<Button>(new GameObject("Play"));
            var clicks = 0;
            button.onClick.AddListener(() => clicks++);
            // The clickable forwards clicks to its button, whose onClick listener counts them, and
            // also raises its own Reported.
            var clickable = Make<ClickableBehaviour>("_button", button);
            var reports = 0;
            clickable.Reported += (s, e) => reports++;
            var colorizer = Make<ColorizerControl>();
            var states = new List<bool>();
            colorizer.OnUIActiveStateChanged += (s, e) => states.Add(e.Active);

            Click(clickable);
            // Holding the left mouse button for a frame makes the colorizer active, and releasing
            // it for a frame makes it inactive, so the state change fires twice.
            EngineHost.PressKey(KeyCode.Mouse0);
            EngineHost.RunFrame();
            Assert.True(colorizer.IsUIActive);
            EngineHost.ReleaseKey(KeyCode.Mouse0);
            EngineHost.RunFrame();

            Assert.Equal(new[] { 1, 1 }, new[] { clicks, reports });
            Assert.Equal(new[] { true, false }, states);
        }

        [Fact]
        public void AProgressModuleFillsAlongItsCurveAndASliderFollowsASceneLoad()
        {
            EngineHost.RegisterScene("Next", () => { });
            var prefab = EngineHost.CreatePrefab("Progress");
            var fill = Add<Image>(new GameObject("Fill"));
            var label = Add<Text>(new GameObject("Label"));
            // The curve maps elapsed fraction t to a fill of t / 2. With Duration 1 s and about
            // 0.5 s elapsed after 25 frames, the label reads 50% while the fill is 0.25.
            Add<ProgressBarModuleBehaviour>(prefab, "_progressionCurve", AnimationCurve.Linear(0f, 0f, 1f, 0.5f), "_progressBarFill", fill, "_progressText", label,
                "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var factory = Make<ProgressBarModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<ProgressBarModuleBehaviour>());
            factory.Duration = 1f;
            // The loader starts loading Next asynchronously on Start with no preconditions, and
            // the slider follows its progress.
            var loader = Make<LoadAsyncSceneOnStartBehaviour>("_sceneName", "Next", "_preconditions", new ConditionsV2.AbstractPassiveConditionBehaviour[0]);
            var slider = Add<Slider>(new GameObject("Loading"));
            Make<AsyncLoadProgressSliderBehaviour>("_slider", slider, "_asyncLevelLoader", loader);

            factory.Show();
            EngineHost.RunFrames(25);

            Assert.Equal("50%", label.text);
            Assert.Equal(0.25f, fill.fillAmount, 2);
            // After 25 frames the slider is expected to show 0.9 of the load.
            Assert.Equal(0.9f, slider.value, 2);
        }

        [Fact]
        public void TransformHelpersRotateScaleAndFlipWhatTheyHold()
        {
            var spinner = Rect("Spinner", null, new Vector2(1f, 1f), new Vector2(0.5f, 0.5f));
            // Rotating at 90 degrees per second for about 1 s gives a z angle of 270, which is -90
            // wrapped into the 0 to 360 range.
            Make<RotateRectTransformOverTimeBehaviour>("_transform", spinner, "_rotationSpeed", 90f);
            var gauge = Rect("Gauge", null, new Vector2(1f, 1f), new Vector2(0.5f, 0.5f));
            // Values 0..10 map to scales 0.5..1.5 with invert on. Value 2 is fraction 0.2,
            // inverted to 0.8, giving 0.5 + 0.8 * 1 = 1.3 on x and y while z stays 1.
            var scaler = Make<ScaleRectTransformByValueRangeBehaviour>("_transformToScale", gauge, "_minValue", 0f, "_maxValue", 10f, "_minScale", 0.5f, "_maxScale", 1.5f, "invert", true);
            var card = new GameObject("Card").transform;
            // Flipping on Start is expected to negate x and apply the scale factor, so the card's
            // unit scale becomes (-2, 2, 2).
            Make<FlipTransformOnXAxisBehaviour>("_flipOnStart", true, "_transforms", new List<Transform> { card }, "_scaleFactor", 2f);

            EngineHost.RunFrames(50);
            scaler.Scale(2f);

            Assert.Equal(270f, spinner.eulerAngles.z, 1);
            Assert.Equal(new Vector3(1.3f, 1.3f, 1f), gauge.localScale);
            Assert.Equal(new Vector3(-2f, 2f, 2f), card.localScale);
        }

        [Fact]
        public void TheOkDialogTaskPausesTimeUntilTheDialogIsDismissed()
        {
            var prefab = EngineHost.CreatePrefab("Ok");
            var text = Add<Text>(new GameObject("Message"));
            Add<PortraitDialogModuleBehaviour>(prefab, "_messageTextField", text, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var factory = Make<PortraitDialogModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<PortraitDialogModuleBehaviour>());
            // With _shouldPause left unset, the first tick shows the dialog with the message and
            // sets Time.timeScale to 0.
            var task = new Scripts.OkDialogActionTask { _okDialogFactory = new BBParameter<PortraitDialogModuleFactoryBehaviour>(factory), _message = "Band found" };

            Assert.Equal(Status.Running, task.ExecuteAction(null, null));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Band found", text.text);
            // Hiding the dialog restores the time scale and lets the next tick succeed.
            factory.Hide();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(Status.Success, task.ExecuteAction(null, null));

            // Another tick shows the dialog again; stopping the task while it runs must also
            // restore time scale 1.
            Assert.Equal(Status.Running, task.ExecuteAction(null, null));
            task.Stop();
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheOkDialogTaskLeavesTimeRunningWhenItShouldNotPause()
        {
            var prefab = EngineHost.CreatePrefab("Ok");
            Add<PortraitDialogModuleBehaviour>(prefab, "_messageTextField", Add<Text>(new GameObject("Message")), "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var factory = Make<PortraitDialogModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<PortraitDialogModuleBehaviour>());
            // With _shouldPause false, the dialog is shown but time keeps running.
            var task = new Scripts.OkDialogActionTask { _okDialogFactory = new BBParameter<PortraitDialogModuleFactoryBehaviour>(factory), _message = "Band found", _shouldPause = false };

            Assert.Equal(Status.Running, task.ExecuteAction(null, null));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ReportOnStartAndLoadSceneBehavioursActWhenTheSceneRuns()
        {
            var loaded = false;
            EngineHost.RegisterScene("Garage", () => loaded = true);
            var reports = 0;
            // With _reportInEditorOnly false, the report fires in this host on the first frame.
            Make<ReportOnStartBehaviour>("_reportInEditorOnly", false).Reported += (s, e) => reports++;

            EngineHost.RunFrame();
            // LoadScene asks for Garage, and the registered callback sets loaded once the next
            // frame has run.
            Make<LoadSceneBehaviour>("_sceneName", "Garage").LoadScene();
            EngineHost.RunFrame();

            Assert.Equal(1, reports);
            Assert.True(loaded);
        }
    }
}
