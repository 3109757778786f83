/*
 * Runs NodeCanvas action and condition tasks directly against blackboards built with the Build
 * helpers, with null as the agent. Each test drives the task's source from outside, such as a
 * module end, a monitor report, a gesture, an animator state change or elapsed time. It then
 * asserts the Status or boolean the task returns. Many tests run a task twice to show that it
 * resets after finishing and that a condition is true only once per event. Frames are advanced
 * through EngineHost wherever the task depends on Unity updates.
 */
using System;
using System.Collections.Generic;
using Animations;
using AnimatorUtilities;
using Assets.Scripts.BehaviorTreeTasks;
using Assets.Scripts.UI;
using BehaviorTreeTasks;
using BehaviourTreeTasks;
using ConditionsV2;
using FSMConditionTasks;
using ModulePresentationV2;
using MyForceBand;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using Scripts.BehaviorTreeTasks.PromptTasks;
using Scripts.Drive;
using Scripts.Gestures.Behaviours;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Frameworks.Build;

namespace Tests.Frameworks
{
    public class TaskTests : EngineTest
    {
        /// <summary>
        /// Both task types read the factory from the "_moduleFactory" variable.
        /// </summary>
        [Theory]
        [InlineData(typeof(ModuleActionTask))]
        [InlineData(typeof(AbstractModuleActionTask))]
        public void AModuleTaskShowsItsModuleAndSucceedsWhenTheModuleEndsOnEveryRun(Type taskType)
        {
            // Each task finds its sources by blackboard variable name, so these names must match
            // what the task reads.
            var blackboard = Blackboard("_moduleFactory", Factory());
            var task = (ActionTask)Activator.CreateInstance(taskType);
            // Two runs show that the task resets after succeeding rather than staying done.
            for (var run = 0; run < 2; run++)
            {
                // The first call shows the module and keeps running. On the second run,
                // Assert.Single also shows that the first run's module was removed after it ended.
                Assert.Equal(Status.Running, task.ExecuteAction(null, blackboard));
                Assert.Single(UnityEngine.Object.FindObjectsOfType<ModuleBehaviour>());
                EndShownView();
                // A frame passes after the view ends, and only then does the task see the end and
                // report Success.
                EngineHost.RunFrame();
                Assert.Equal(Status.Success, task.ExecuteAction(null, blackboard));
            }
        }

        [Fact]
        public void TheTurnDialogTaskShowsItsMessageAndSucceedsWhenTheDialogEndsOnEveryRun()
        {
            Make<GyroAdjustedHeadingProviderBehaviour>();
            var prefab = EngineHost.CreatePrefab("TurnDialog");
            var end = Add<StartManuallyConditionBehaviour>(prefab);
            // The dialog is assembled on a prefab with a manual end condition, a Text for its
            // message, a trigger-on-start behaviour and a turn gesture reporter.
            var dialog = Add<ForceTurnGestureModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[] { end }, "_messageText", Add<Text>(prefab),
                "_setAnimationTriggerOnStartBehaviour", Add<SetAnimationTriggerOnStartBehaviour>(prefab), "_turnGesture", Add<TurnGestureReporterBehaviour>(prefab));
            var blackboard = Blackboard("_gestureDialogFactory", Make<ForceTurnGestureModuleFactory>("_viewPrefab", dialog));
            // The message is written into the shown dialog's Text, which the assert below reads
            // back.
            var task = new ForceTurnGestureDialogActionTask { _message = "Turn left" };
            for (var run = 0; run < 2; run++)
            {
                Assert.Equal(Status.Running, task.ExecuteAction(null, blackboard));
                var shown = UnityEngine.Object.FindObjectOfType<ForceTurnGestureModuleBehaviour>();
                Assert.Equal("Turn left", shown.GetComponent<Text>().text);
                // Starting the manual end condition ends the dialog, as a finished turn would.
                shown.GetComponent<StartManuallyConditionBehaviour>().StartCondition();
                EngineHost.RunFrame();
                Assert.Equal(Status.Success, task.ExecuteAction(null, blackboard));
            }
        }

        [Fact]
        public void TasksEndAModuleWithTheResolutionTheyAreGiven()
        {
            var factory = Factory();
            var codes = new List<int>();
            factory.Ended += (sender, e) => codes.Add(e.ResolutionCode);
            // Hide reads one factory and the factories task reads the list. Both refer to the same
            // factory, so every end is counted once on the Ended handler.
            var blackboard = Blackboard("_moduleFactory", factory, "_moduleFactories", new List<AbstractModuleFactoryBehaviour> { factory });
            var end = new EndModuleActionTask();

            factory.Show();
            Assert.Equal(Status.Success, new HideModuleFactoryActionTask { _expectedResolution = ConditionResolution.BackClicked }.ExecuteAction(null, blackboard));
            // This frame lets the hidden module go before the next lookup, so FindObjectOfType
            // finds only the newly shown one.
            EngineHost.RunFrame();
            factory.Show();
            blackboard.SetValue("_module", UnityEngine.Object.FindObjectOfType<ModuleBehaviour>());
            Assert.Equal(Status.Success, new DismissModuleWithResolutionCodeActionTask { _resolution = ConditionResolution.ClickedOption3 }.ExecuteAction(null, blackboard));
            factory.Show();
            Assert.Equal(Status.Success, new HideModuleFactoriesActionTask { _resolution = ConditionResolution.Clicked }.ExecuteAction(null, blackboard));
            // The end task runs twice to show that it works again on a fresh show.
            for (var run = 0; run < 2; run++)
            {
                factory.Show();
                Assert.Equal(Status.Success, end.ExecuteAction(null, blackboard));
            }

            // As reported, BackClicked arrives as code 9, ClickedOption3 as 10 and Clicked as 5,
            // and each EndModuleActionTask run ends with 0.
            Assert.Equal(new[] { 9, 10, 5, 0, 0 }, codes);
        }

        [Fact]
        public void FactoryEndTasksAnswerForTheExpectedResolutionOnly()
        {
            var factory = Factory();
            var blackboard = Blackboard("_factory", factory, "_factories", new List<AbstractModuleFactoryBehaviour> { factory });
            var any = new OnAnyFactoryDismissedConditionTask { _expectedResolution = ConditionResolution.Clicked };
            var once = new OnFactoryDismissConditionTask { _expectedResolution = ConditionResolution.Clicked };
            var action = new OnFactoryDismissActionTask { _expectedResolution = ConditionResolution.Clicked };
            // Before any show or hide, both conditions are false and the action keeps waiting.
            Assert.False(any.CheckCondition(null, blackboard));
            Assert.False(once.CheckCondition(null, blackboard));
            Assert.Equal(Status.Running, action.ExecuteAction(null, blackboard));

            factory.Show();
            // Hiding with a resolution other than the expected one makes the conditions false and
            // the action fail.
            factory.Hide(ConditionResolution.BackClicked);
            Assert.False(any.CheckCondition(null, blackboard));
            Assert.False(once.CheckCondition(null, blackboard));
            Assert.Equal(Status.Failure, action.ExecuteAction(null, blackboard));

            // After failing, the action starts waiting again instead of repeating the failure.
            Assert.Equal(Status.Running, action.ExecuteAction(null, blackboard));
            factory.Show();
            factory.Hide(ConditionResolution.Clicked);
            Assert.True(any.CheckCondition(null, blackboard));
            Assert.True(once.CheckCondition(null, blackboard));
            // The once-condition uses up the dismissal, so a second check is false.
            Assert.False(once.CheckCondition(null, blackboard));
            Assert.Equal(Status.Success, action.ExecuteAction(null, blackboard));
        }

        [Fact]
        public void TheSettingsModuleEndsWithTheResolutionATaskGaveItAndTheConditionSeesItOnce()
        {
            var prefab = EngineHost.CreatePrefab("Settings");
            // With no end conditions, the module ends only through the factory's Hide.
            var factory = Make<MyForceBandSettingModuleFactory>("_viewPrefab", Add<MyForceBandSettingModuleBehaviour>(prefab, "_endConditions", new AbstractActiveConditionBehaviour[0]));
            var blackboard = Blackboard("_settingsFactory", factory);
            var dismissed = new OnMyForceBandSettingFactoryDismissedConditionTask { _expectedResolution = MyForceBandEndResolution.Remember };
            Assert.False(dismissed.CheckCondition(null, blackboard));

            factory.Show();
            blackboard.SetValue("_settingModule", UnityEngine.Object.FindObjectOfType<MyForceBandSettingModuleBehaviour>());
            // The resolution set on the shown module by the task is what the later Hide reports.
            Assert.Equal(Status.Success, new SetMyForceBandSettingResolutionActionTask { _endResolution = MyForceBandEndResolution.Remember }.ExecuteAction(null, blackboard));
            factory.Hide();
            Assert.True(dismissed.CheckCondition(null, blackboard));
            // The condition sees the dismissal once and is false afterwards.
            Assert.False(dismissed.CheckCondition(null, blackboard));
        }

        /// <summary>
        /// The three task types read different variables, so the blackboard maps all three names to
        /// the same monitor.
        /// </summary>
        [Theory]
        [InlineData(typeof(UI.MonitorReportedActionTask))]
        [InlineData(typeof(AbstractMonitorReportedActionTask))]
        [InlineData(typeof(ActiveConditionActionTask))]
        public void AWaitingTaskSucceedsOnTheReportOfEachRun(Type taskType)
        {
            var monitor = Make<MonitorReportedBehaviour>();
            var blackboard = Blackboard("_monitor", monitor, "_reporter", monitor, "_activeCondition", Make<MonitorReportedConditionBehaviour>("_monitor", monitor));
            var task = (ActionTask)Activator.CreateInstance(taskType);
            for (var run = 0; run < 2; run++)
            {
                // Each run starts waiting, and a single report completes it.
                Assert.Equal(Status.Running, task.ExecuteAction(null, blackboard));
                monitor.Report();
                Assert.Equal(Status.Success, task.ExecuteAction(null, blackboard));
            }
        }

        [Fact]
        public void ConditionTasksAnswerAPassiveConditionAndAreTrueOnceAfterAReport()
        {
            // The passive condition is built to be true on Android, so switching the host platform
            // flips its answer.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var monitor = Make<MonitorReportedBehaviour>();
            var blackboard = Blackboard("_monitor", monitor, "_passiveCondition", OnPlatform(RuntimePlatform.Android));
            var passive = new PassiveConditionTask();
            var reported = new OnMonitorReportedConditionTask();

            Assert.True(passive.CheckCondition(null, blackboard));
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            // After the platform changes, the same condition reads false, so the task evaluates it
            // on every check.
            Assert.False(passive.CheckCondition(null, blackboard));

            Assert.False(reported.CheckCondition(null, blackboard));
            monitor.Report();
            Assert.True(reported.CheckCondition(null, blackboard));
            // A report makes the condition true for a single check only.
            Assert.False(reported.CheckCondition(null, blackboard));
        }

        /// <summary>
        /// The second argument is the variable each task reads, spelled and cased exactly as the
        /// task expects.
        /// </summary>
        [Theory]
        [InlineData(typeof(ArmLoweredConditionTask), "_armLoweredMonitor")]
        [InlineData(typeof(ArmRaisedConditionTask), "_armRaisedMonitor")]
        [InlineData(typeof(HolocronGrabbedConditionTask), "_holocronGrabbedReporter")]
        [InlineData(typeof(LockOnHolocronConditionTask), "_holocronLockedReporter")]
        [InlineData(typeof(PlayerTurnsAwayFromHolocronConditionTask), "_HolocronTurnAwayProximityReporter")]
        [InlineData(typeof(ProximityToHolocronIsCloseConditionTask), "_proximityIsCloseMonitor")]
        [InlineData(typeof(RemainLockedOntoHolocronForTimeConditionTask), "_LockedOntoHolocronMonitor")]
        public void AMonitorConditionTaskIsTrueOnceForEachReport(Type taskType, string monitorVariable)
        {
            var monitor = Make<MonitorReportedBehaviour>();
            var blackboard = Blackboard(monitorVariable, monitor);
            var task = (ConditionTask)Activator.CreateInstance(taskType);
            for (var report = 0; report < 2; report++)
            {
                // A false check before the second report shows that the first report was used up
                // by the previous true check.
                Assert.False(task.CheckCondition(null, blackboard));
                monitor.Report();
                Assert.True(task.CheckCondition(null, blackboard));
            }
        }

        [Fact]
        public void TheHolocronOpeningIsCompleteOnceItsMonitorHasReported()
        {
            var monitor = Make<MonitorReportedBehaviour>();
            var blackboard = Blackboard("_holocronOpeningEnded", monitor);
            var complete = new HolocronOpeningCompleteConditionTask();

            Assert.False(complete.CheckCondition(null, blackboard));
            monitor.Report();
            Assert.True(complete.CheckCondition(null, blackboard));
        }

        [Fact]
        public void AGestureTaskSucceedsOnAGestureOnlyWhileGesturesAreEnabled()
        {
            var gesture = Make<ButtonGestureReporterBehaviour>();
            var blackboard = Blackboard("_gestureReporter", gesture);
            var happened = new GestureHappenedActionTask();

            // Disabling gestures through a task succeeds at once. A gesture reported while
            // gestures are off leaves the waiting task running.
            Assert.Equal(Status.Success, new SetGestureEnabledActionTask { _setEnabled = false }.ExecuteAction(null, blackboard));
            Assert.Equal(Status.Running, happened.ExecuteAction(null, blackboard));
            gesture.Report();
            Assert.Equal(Status.Running, happened.ExecuteAction(null, blackboard));

            Assert.Equal(Status.Success, new SetGestureEnabledActionTask { _setEnabled = true }.ExecuteAction(null, blackboard));
            gesture.Report();
            Assert.Equal(Status.Success, happened.ExecuteAction(null, blackboard));
        }

        [Fact]
        public void TheStateExitedTaskSucceedsWhenTheAnimatorLeavesItsNamedState()
        {
            // The controller goes from Closed to Opening on the "open" trigger and leaves Opening
            // for Open by exit time, with Opening given 0.5 s.
            var controller = ComponentsHost.CreateAnimatorController("Door");
            ComponentsHost.AddState(controller, "Closed");
            ComponentsHost.AddState(controller, "Opening", 0.5f);
            ComponentsHost.AddState(controller, "Open");
            ComponentsHost.AddTriggerTransition(controller, "Closed", "Opening", "open");
            ComponentsHost.AddExitTimeTransition(controller, "Opening", "Open");
            // This state machine behaviour passes state enters and exits to the reporter that the
            // task watches.
            ComponentsHost.AddStateMachineBehaviour(controller, new ReportStateEnterAndExitStateMachineBehaviour());
            var animator = Make<Animator>();
            animator.runtimeAnimatorController = controller;
            var reporter = Add<AnimatorStateChangedReporterBehaviour>(animator.gameObject, "_animator", animator);
            var blackboard = Blackboard("_stateChangedReporter", reporter);
            var opened = new AnimatorStateExitedActionTask { _stateName = "Opening" };

            // A frame lets the animator enter its first state before the task starts watching.
            EngineHost.RunFrame();
            Assert.Equal(Status.Running, opened.ExecuteAction(null, blackboard));
            animator.SetTrigger("open");
            // TickUntilDone keeps running the task for up to 2 s and returns its final status.
            Assert.Equal(Status.Success, TickUntilDone(opened, blackboard, 2f));
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Open"));
            // Time.time is checked as an absolute value, so Opening must have been left about 0.5
            // s after the test began, within four frame steps.
            Assert.InRange(Time.time, 0.5f, 0.5f + 4 * EngineHost.FrameStep);
        }

        [Fact]
        public void TheTimeOutTaskSetsItsFlagWhenItsTimeIsUpOnEveryRun()
        {
            // The flag starts false so the task's write to it can be seen.
            var blackboard = Blackboard("_bool", false);
            var task = new SetBlackBoardBooleanOnTimeOutTask { _timeOut = 0.5f };
            for (var run = 0; run < 2; run++)
            {
                // Resetting the flag each run shows that the second run sets it again.
                blackboard.SetValue("_bool", false);
                var start = Time.time;
                Assert.Equal(Status.Success, TickUntilDone(task, blackboard, 2f));
                // The task completes 0.5 s after it starts, within two frame steps of lag.
                Assert.InRange(Time.time - start, 0.5f, 0.5f + 2 * EngineHost.FrameStep);
                Assert.True(blackboard.GetValue<bool>("_bool"));
            }
        }
    }
}
