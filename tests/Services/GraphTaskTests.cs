/*
 * Runs graph action and condition tasks directly, outside any graph, and checks the state they
 * read and write: player prefs masks and flags, a blackboard bool, loaded scenes, time scale,
 * analytics records, the Android back stack, the cache path and the log. Tasks get a null agent,
 * and a null blackboard unless they need one. Condition tasks are checked before and after the
 * matching action tasks, which shows that both sides use the same stored keys. The Run helper
 * requires each action to succeed in a single call.
 */
using System.Linq;
using Assets.Scripts.BehaviorTreeTasks;
using BehaviorTreeTasks;
using NodeCanvas;
using NodeCanvas.Framework;
using Prime31;
using Scripts.Analytics;
using Scripts.BehaviorTreeTasks;
using Settings;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;
using Xunit;

namespace Tests.Services
{
    public class GraphTaskTests : EngineTest
    {
        [Fact]
        public void ProgressTasksWriteTheStoredMasksThatTheirConditionTasksRead()
        {
            Make<SytavanProductionStateProvider>();
            var ftueDone = new IsFTUEStepCompleteConditionTask { _ftueStep = FTUEProgressMask.Connection };
            var helpDone = new IsTutorialStepCompleteTask { _tutorial = TutorialProgressMask.Help };
            var flag = new CheckPlayerPrefBoolConditionTask { _playerPrefKey = "HasSeenIntro" };
            Assert.False(ftueDone.CheckCondition(null, null));
            // The help tutorial step starts out complete. The tutorial action below, run with
            // _markAsCompleted false, clears it again, and the condition then reads false.
            Assert.True(helpDone.CheckCondition(null, null));
            Assert.False(flag.CheckCondition(null, null));

            Run(new CompleteFTUEStepActionTask { _ftueStep = FTUEProgressMask.Connection });
            Run(new CompleteTutorialStepTask { _tutorialStep = TutorialProgressMask.Help, _markAsCompleted = false });
            Run(new UnlockMainMenuItemTask { _menuItem = MainMenuItemMask.Armory });
            Run(new SetPlayerPrefBoolActionTask { _playerPrefKey = "HasSeenIntro", _valueToSet = true });

            Assert.True(ftueDone.CheckCondition(null, null));
            Assert.False(helpDone.CheckCondition(null, null));
            Assert.True(flag.CheckCondition(null, null));
            // Asserting the raw integers under the two player prefs keys pins the exact bit layout
            // these tasks store.
            Assert.Equal(1 << 4, PlayerPrefs.GetInt("FTUEUnlockStatus"));
            Assert.Equal(18 | (1 << 3) | 1, PlayerPrefs.GetInt("MainMenuUnlockStatus"));
            Make<SytavanAuth>();
            // No sign-in happens in this test, so the authentication condition is false, and so is
            // the release bundle identifier check under the test host.
            Assert.False(new IsAuthenticatedWithSytavanAccountConditionTask().CheckCondition(null, null));
            Assert.False(new IsReleaseBundleIdentifierConditionTask().CheckCondition(null, null));
        }

        [Fact]
        public void BoolTasksSetAndCheckTheFlagAndTheTimeOutSetsTheBlackboardBool()
        {
            var flag = Make<BoolBehaviour>();
            var blackboard = Make<Blackboard>();
            blackboard.SetValue("_bool", false);
            // The timeout is 0.5 s, and the task writes its result into the blackboard bool named
            // _bool.
            var timeOut = new SetBlackBoardBooleanOnTimeOutTask { _timeOut = 0.5f };

            Run(new SetBoolActionTask { _boolBehaviour = flag, _desiredValue = true });
            Assert.Equal(Status.Success, new CheckBoolActionTask { _boolBehaviour = flag, _expectedValue = true }.ExecuteAction(null, blackboard));
            Assert.Equal(Status.Failure, new CheckBoolActionTask { _boolBehaviour = flag, _expectedValue = false }.ExecuteAction(null, blackboard));

            var ticks = 0;
            // One frame runs per Running result, with a cap of 100 ticks so that a task that never
            // ends fails the range check instead of hanging the test. 25 to 27 ticks make up the
            // 0.5 s.
            while (timeOut.ExecuteAction(null, blackboard) == Status.Running && ticks < 100)
            {
                EngineHost.RunFrame();
                ticks++;
            }

            Assert.InRange(ticks, 25, 27);
            Assert.True(blackboard.GetValue<bool>("_bool"));
        }

        [Fact]
        public void SceneTasksLoadSwitchRouteAndUnloadScenes()
        {
            var loads = 0;
            // Each registered callback runs when its scene loads. Menu holds the post-connection
            // provider that the last two tasks use, and the Overlay callback counts its loads.
            EngineHost.RegisterScene("Menu", () => Make<PostConnectionSceneProviderBehaviour>());
            EngineHost.RegisterScene("Armory", () => { });
            EngineHost.RegisterScene("Overlay", () => loads++);

            Run(new LoadSceneActionTask { _sceneName = "Menu" });
            // Two frames let the Menu load finish before the overlay is added.
            EngineHost.RunFrames(2);
            var overlay = new AsyncLoadSceneAdditiveActionTask { _sceneName = "Overlay" };
            Run(overlay);
            RunUntil(() => SceneManager.GetSceneByName("Overlay").isLoaded, "the overlay");
            // Running the additive task again after the overlay is loaded does not load it a
            // second time, because loads stays 1. The additive load also leaves Menu as the active
            // scene.
            Run(overlay);
            EngineHost.RunFrames(5);
            Assert.Equal(1, loads);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            // After the overlay is unloaded, the post-connection load replaces Menu with Armory. A
            // scene count of one shows that this load is not additive.
            Run(new UnloadSceneActionTask { _sceneName = "Overlay" });
            Run(new SetPostConnectionSceneActionTask { _sceneName = "Armory" });
            Run(new LoadPostConnectionSceneActionTask());
            EngineHost.RunFrames(2);

            Assert.Equal("Armory", SceneManager.GetActiveScene().name);
            Assert.Equal(1, SceneManager.sceneCount);
        }

        [Fact]
        public void PlumbingTasksPauseLogPopAndKeepTheCachePathOnADeniedDevice()
        {
            FlurryAnalytics.ClearRecords();
            // The platform is set to Android before the analytics and back-stack components are
            // made.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            Make<AnalyticsControlBehaviour>("_flurryAdapter", Make<FlurryAdapterBehaviour>());
            TemporaryCachePathUtility.InitializeTemporaryCachePath();
            var backStack = Make<AndroidBackStackBehaviour>();
            backStack.AddLabeledAction("settings", () => { });
            backStack.AddLabeledAction("help", () => { });

            // Pauses sets the time scale to 0 at once, and Resumes restores it to 1.
            Run(new PauseActionTask { _action = PauseOption.Pauses });
            Assert.Equal(0f, Time.timeScale);
            Run(new PauseActionTask { _action = PauseOption.Resumes });
            Run(new LogAnalyticsEventActionTask { _eventName = "Tutorial", _isTimedEvent = true });
            // Two labeled actions are pushed. The pop task removes one, so exactly one more pop
            // returns an action and the next returns null.
            Run(new PopReporterFromBackStackActionTask());
            Run(new ReinitializeTemporaryCachePathActionTask());
            Run(new DebugLoggerActionTask { _message = "graph reached the end" });

            Assert.Equal(1f, Time.timeScale);
            // The timed Tutorial event is expected to be the only analytics record, and already
            // marked as ended.
            var logged = FlurryAnalytics.Events.Single();
            Assert.Equal("Tutorial", logged.Name);
            Assert.True(logged.HasEnded);
            Assert.NotNull(backStack.PopAction());
            Assert.Null(backStack.PopAction());
            Assert.Equal(Application.temporaryCachePath, TemporaryCachePathUtility.TemporaryCachePath);
            Assert.Contains(EngineHost.Log, entry => entry.Value == "DebugLoggerActionTask + Message: graph reached the end");
        }

        /// <summary>
        /// Requires Success from a single ExecuteAction call with a null agent and blackboard, so
        /// tasks that would return Running fail the test here.
        /// </summary>
        private static void Run(ActionTask task)
        {
            Assert.Equal(Status.Success, task.ExecuteAction(null, null));
        }
    }
}
