/*
 * Checks how module factories, active conditions, graph tasks, reporters, timers and runnables
 * connect once they run in a hosted engine. Each test builds components with Make and Add from the
 * EngineTest base class, passing name and value pairs for their serialized fields, and adds
 * prefabs from EngineHost where a view is needed. It then drives them with a Report call, frames
 * or direct task calls. Finally it asserts on what the player would see: active flags, text,
 * button state, blur and time scale, or on raised events. Scene contents and engine time are
 * shared between components, so several tests run frames before acting to let Awake and Start
 * subscribe everything first.
 */
using System.Collections.Generic;
using AppFlow;
using AppFlow.Behaviours;
using Assets.Scripts.UI;
using ConditionsV2;
using Connection.Behaviours;
using ForceAwareness;
using FTUE;
using ModulePresentationV2;
using NodeCanvas;
using Scripts.AppFlow.Behaviours;
using Scripts.AppFlow.Behaviours.Dialogs;
using Scripts.Utilities;
using Scripts.Utilities.Conditions;
using Tutorials;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Utilities;
using WebServices;
using Xunit;

namespace Tests.Services
{
    public class FlowGlueTests : EngineTest
    {
        [Fact]
        public void PortraitDialogShowsItsMessageUnderBlurAndEndsOnItsButton()
        {
            // The blur starts disabled, so the later true assertion shows that Show switched it on
            // rather than finding it already on.
            var blur = Make<BlurOptimized>();
            blur.enabled = false;
            var prefab = EngineHost.CreatePrefab("PortraitDialog");
            var okButton = Add<MonitorReportedBehaviour>(prefab);
            // This condition listens to the dialog's own reporter and resolves as Clicked. It is
            // the dialog's only end condition, so a single Report on that reporter ends the
            // dialog.
            var ok = Add<MonitorReportedActiveConditionBehaviour>(prefab, "_monitor", okButton, "_resolution", ConditionResolution.Clicked);
            var message = Add<Text>(prefab);
            var dialogPrefab = Add<PortraitDialogModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[] { ok }, "_messageTextField", message);
            var factory = Make<PortraitDialogModuleFactoryBehaviour>("_viewPrefab", dialogPrefab, "_message", "Put the band on",
                "_blurrableCameras", new List<BlurOptimized> { blur });
            var ended = new List<int>();
            // Collecting every ResolutionCode lets the test check both which resolution ended the
            // dialog and that Ended was raised exactly once.
            factory.Ended += (sender, e) => ended.Add(e.ResolutionCode);

            factory.Show();
            // Show places a dialog in the scene, and the assertions work on that scene object
            // looked up by type.
            var dialog = Object.FindObjectOfType<PortraitDialogModuleBehaviour>();
            Assert.Equal("Put the band on", dialog.GetComponent<Text>().text);
            Assert.True(blur.enabled);

            // The report goes to the reporter on the shown dialog, and one frame lets the end
            // condition reach the factory.
            dialog.GetComponent<MonitorReportedBehaviour>().Report();
            EngineHost.RunFrame();

            // A single Clicked code, blur back off and no dialog left in the scene together show
            // that ending a dialog undoes everything Show did.
            Assert.Equal(new[] { (int)ConditionResolution.Clicked }, ended);
            Assert.False(blur.enabled);
            Assert.Null(Object.FindObjectOfType<PortraitDialogModuleBehaviour>());
        }

        /// <summary>
        /// Each row names a direction and the expected active state of the left and right animation
        /// children.
        /// </summary>
        [Theory]
        [InlineData(TurnAnimationDirection.Left, true, false)]
        [InlineData(TurnAnimationDirection.Right, false, true)]
        public void TurnDialogShowsOnlyTheAnimationOfItsDirection(TurnAnimationDirection direction, bool left, bool right)
        {
            var prefab = EngineHost.CreatePrefab("TurnDialog");
            var leftAnimation = new GameObject("Left");
            var rightAnimation = new GameObject("Right");
            // Parenting both animations under the prefab means they come along with the shown
            // dialog and can be found there by name.
            leftAnimation.transform.SetParent(prefab.transform);
            rightAnimation.transform.SetParent(prefab.transform);
            var dialogPrefab = Add<TurnAnimationModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[0],
                "_turnLeftAnimation", leftAnimation, "_turnRightAnimation", rightAnimation);
            var factory = Make<TurnAnimationModuleFactoryBehaviour>("_viewPrefab", dialogPrefab);
            // Direction is set before Show, and the children's state is checked straight after
            // Show with no frame run, so the choice must be applied while showing.
            factory.Direction = direction;

            factory.Show();

            var dialog = Object.FindObjectOfType<TurnAnimationModuleBehaviour>().transform;
            Assert.Equal(left, dialog.Find("Left").gameObject.activeSelf);
            Assert.Equal(right, dialog.Find("Right").gameObject.activeSelf);
        }

        [Fact]
        public void ShowTaskShowsItsFactoryAndHowToWearTaskWaitsForTheModuleToEnd()
        {
            var prefab = EngineHost.CreatePrefab("HowToWear");
            var howToWear = Make<HowToWearModuleFactoryBehaviour>("_viewPrefab",
                Add<HowToWearModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[0]));
            var other = Make<ModuleModuleFactoryBehaviour>("_viewPrefab",
                Add<ModuleBehaviour>(EngineHost.CreatePrefab("Other"), "_endConditions", new AbstractActiveConditionBehaviour[0]));
            // ShowModuleFactoryActionTask returns Success in the same call that shows the module,
            // without waiting for it to end.
            var show = new ShowModuleFactoryActionTask { _factory = other };
            var wait = new SetFlipOnHowToWearTutorialActionTask { ModuleFactory = howToWear };

            // A null agent and blackboard are enough because these tasks work only from their own
            // fields.
            Assert.Equal(Status.Success, show.ExecuteAction(null, null));
            Assert.NotNull(Object.FindObjectOfType<ModuleBehaviour>());

            // The first call shows the how-to-wear module and returns Running. Calls keep
            // returning Running while it is shown, and only after Hide does the next call return
            // Success.
            Assert.Equal(Status.Running, wait.ExecuteAction(null, null));
            Assert.NotNull(Object.FindObjectOfType<HowToWearModuleBehaviour>());
            Assert.Equal(Status.Running, wait.ExecuteAction(null, null));
            howToWear.Hide();
            Assert.Equal(Status.Success, wait.ExecuteAction(null, null));
        }

        [Fact]
        public void HolocronOpeningTaskQueuesItsCardThenShowsTheOpening()
        {
            // The adapter and the card singletons are registered on CoreApp before the transfer
            // and the task are made.
            CoreApp.Adapter();
            CoreApp.Add<ForceBandForceAwarenessAdapterBehaviour>();
            CoreApp.Add<CardInventorySingletonBehaviour>("_web", CoreApp.Add<InventoryWebInterfaceSingletonBehaviour>());
            var transfer = Make<BandToAppHolocronTransferBehaviour>();
            var opening = Make<ModuleModuleFactoryBehaviour>("_viewPrefab",
                Add<ModuleBehaviour>(EngineHost.CreatePrefab("Opening"), "_endConditions", new AbstractActiveConditionBehaviour[0]));
            // The task carries card 7 for the transfer to hand out once it is asked.
            var task = new ShowHolocronOpeningModuleFactoryActionTask { _factory = opening, _bandToHolocronMockTransfer = transfer, _cardID = 7 };
            var found = new List<int>();
            transfer.FoundCard += (sender, e) => found.Add(e.Card.Id);
            // One frame lets the new components start before the task runs.
            EngineHost.RunFrame();

            Assert.Equal(Status.Success, task.ExecuteAction(null, null));
            // Success alone does not deliver the card. The FoundCard event carrying id 7 comes
            // from RequestCard, after the opening module is already shown.
            transfer.RequestCard();

            Assert.NotNull(Object.FindObjectOfType<ModuleBehaviour>());
            Assert.Equal(new[] { 7 }, found);
        }

        [Fact]
        public void AgeConsentTasksTakeTheFailedBranchWhenTheAgeServerCannotBeReached()
        {
            // Requests to the age-check host go to a local port where nothing listens, so the
            // check fails quickly instead of waiting for a timeout.
            EngineHost.MapUrl("https://age-check.example/", Net.ClosedUrl());
            Make<CheckForAgeOfConsentSingletonBehaviour>();
            var checker = Make<CheckForAgeOfConsentContainerBehaviour>();
            var succeeded = new AgeOfConsentCheckSucceededConditionTask { _ageOfConsentChecker = checker };
            var failed = new AgeOfConsentCheckFailedConditionTask { _ageOfConsentChecker = checker };

            // The frames run until the failed condition turns true, and the succeeded condition
            // staying false shows that only one branch is taken.
            RunUntil(() => failed.CheckCondition(null, null), "the failed branch");
            Assert.False(succeeded.CheckCondition(null, null));
        }

        [Fact]
        public void AReportFlowsThroughItsConditionToObjectsButtonsAndText()
        {
            // A single reporter drives one condition, and that condition is shared by four
            // listeners below.
            var next = Make<MonitorReportedBehaviour>();
            var reported = Make<MonitorReportedActiveConditionBehaviour>("_monitor", next);
            var conditions = new AbstractActiveConditionBehaviour[] { reported };
            var intro = new GameObject("Intro");
            var outro = new GameObject("Outro");
            outro.SetActive(false);
            // With _enable false, a met condition deactivates the listed objects, so intro goes
            // from active to inactive.
            Make<SetObjectsActiveOnConditionBehaviour>("_enable", false, "_objectsToSetActive", new[] { intro }, "_conditions", conditions);
            // Outro starts inactive, and the expected end state is active even though it sits in
            // the field named _objectsToDisable.
            Make<SetGameObjectsActiveOnConditionsBehaviour>("_setActive", true, "_objectsToDisable", new[] { outro }, "_conditions", conditions);
            var button = Make<Button>();
            Make<SetButtonEnabledOnConditionBehaviour>("_conditions", conditions, "_button", button, "_shouldEnable", false);
            var label = Make<Text>();
            // When the condition is met, the localization key is resolved into the label, which is
            // expected to read Wise Teacher.
            Make<SetI2KeyOnConditionMetBehaviour>("_condition", reported, "_key", "FA_CARD_NAME_1", "_textField", label);
            // Listeners subscribe during startup, so this frame has to run before Report.
            EngineHost.RunFrame();

            // No frame runs after Report, so all four effects must happen within the Report call
            // itself.
            next.Report();

            Assert.False(intro.activeSelf);
            Assert.True(outro.activeSelf);
            Assert.False(button.enabled);
            Assert.Equal("Wise Teacher", label.text);
        }

        [Fact]
        public void DelayedReporterPassesEveryReportButTheDebouncedOneOnlyTheLast()
        {
            var source = Make<MonitorReportedBehaviour>();
            // This reporter delays each incoming report by 0.5 s. The one below uses the same
            // delay but restarts it on each report, so only the last report gets through.
            var each = Make<ReportOnReporterWithDelayBehaviour>("_monitor", source, "_delay", 0.5f);
            var last = Make<ReportOnReportedWithDelayBehaviour>("_monitor", source, "_delayTime", 0.5f);
            int eachCount = 0, lastCount = 0;
            each.Reported += (sender, e) => eachCount++;
            last.Reported += (sender, e) => lastCount++;

            // The three reports are 10 frames apart. After 30 frames only the first delayed report
            // has fired, so 0.5 s falls between 20 and 30 frames. Twenty more frames let the
            // second and third through, which makes three. The debounced reporter fires once, 0.5
            // s after the report sent at frame 20.
            for (var i = 0; i < 3; i++)
            {
                source.Report();
                EngineHost.RunFrames(10);
            }

            Assert.Equal(1, eachCount);
            EngineHost.RunFrames(20);
            Assert.Equal(3, eachCount);
            Assert.Equal(1, lastCount);
        }

        [Fact]
        public void UnscaledTimerEndsThePauseThatStoppedScaledTime()
        {
            var pause = Make<MonitorReportedBehaviour>();
            // Reporting this monitor sets Time.timeScale to 0.
            Make<SetTimeScaleOnMonitorReportedBehaviour>("_monitor", pause, "_timeScale", 0f);
            var timer = Make<UnscaledTimerBehaviour>();
            // The elapsed-time sampler starts before the pause. Its value staying near zero at the
            // end shows it counts scaled time, which stood still.
            var elapsed = Make<ElapsedTimeSamplingValueEvaluatorBehaviour>("_duration", 10f);
            elapsed.Activate();
            EngineHost.RunFrame();

            pause.Report();
            // The expiry condition is made after the pause, and once its 1 s has passed on the
            // unscaled timer, the component below sets the time scale back to 1.
            var expired = Make<OnUnscaledTimerExpiredConditionBehaviour>("_unscaledTimer", timer, "_time", 1f);
            Make<SetTimeScaleOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { expired }, "_timeScale", 1f);
            // 45 frames are still short of the 1 s, so the scale is still 0 here.
            EngineHost.RunFrames(45);
            Assert.Equal(0f, Time.timeScale);

            RunUntil(() => Time.timeScale == 1f, "the unscaled timer");
            // Unscaled time between 1 and 1.2 s when the scale returns shows that the timer
            // advanced while scaled time was frozen.
            Assert.InRange(Time.unscaledTime, 1f, 1.2f);
            Assert.InRange(elapsed.GetSamplingValue(), 0f, 0.01f);
        }

        [Fact]
        public void RunnablesRunInListOrderOrOneAtATime()
        {
            var first = new GameObject("First");
            var second = new GameObject("Second");
            // The object is passed in the field as it is named, _obejct.
            var hideFirst = Make<SetGameObjectStateRunnableBehaviour>("_obejct", first, "_setState", false);
            var hideSecond = Make<SetGameObjectStateRunnableBehaviour>("_obejct", second, "_setState", false);
            var showFirst = Make<SetGameObjectStateRunnableBehaviour>("_obejct", first, "_setState", true);
            var sequence = Make<RunRunnablesInSequenceBehaviour>("_runnables", new Runnables.AbstractRunnableBehaviour[] { hideFirst, hideSecond });
            // The sequence runs at Start, so the single frame below hides both objects in list
            // order.
            Make<RunRunnableOnStartBehaviour>("_runnable", sequence);
            // Each Run call on this stepper runs only the next entry: first showFirst, then
            // hideFirst, which turns the first object on and then off again.
            var stepper = Make<RunNextRunnableInListBehaviour>("_runnables", new Runnables.AbstractRunnableBehaviour[] { showFirst, hideFirst });

            EngineHost.RunFrame();
            Assert.False(first.activeSelf);
            Assert.False(second.activeSelf);

            stepper.Run();
            Assert.True(first.activeSelf);
            stepper.Run();
            Assert.False(first.activeSelf);
        }
    }
}
