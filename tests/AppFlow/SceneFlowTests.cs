/*
 * Tests scene-to-scene flow. It covers the entry scene creating a single persistent CoreApp, an
 * additive async preload that waits both for loading and for a tap before switching, and scene
 * loads and additive overlays driven by reports and conditions. It also covers the connection
 * scene forwarding to a next scene chosen earlier while remembering the scene it came from. Scenes
 * are registered with EngineHost as build callbacks, objects made inside them are caught in local
 * variables, and frames are run after each load or report before checking.
 */
using AppFlow;
using AppFlow.Behaviours;
using AppFlow.Conditions;
using AppWorkflow;
using Assets.Scripts.AppFlow.Behaviours;
using Assets.Scripts.UI;
using ConditionsV2;
using Scripts.AppWorkflow;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;
using Xunit;

namespace Tests.AppFlow
{
    public class SceneFlowTests : AppFlowTest
    {
        /// <summary>
        /// Wraps a monitor and any passive preconditions into a one-element active-condition array,
        /// the form that the _startConditions fields take here.
        /// </summary>
        private static AbstractActiveConditionBehaviour[] OnReport(MonitorReportedBehaviour monitor, params AbstractPassiveConditionBehaviour[] preconditions)
        {
            return new AbstractActiveConditionBehaviour[] { Make<MonitorReportedActiveConditionBehaviour>("_monitor", monitor, "_preconditions", preconditions) };
        }

        [Fact]
        public void TheEntrySceneMakesOneCoreAppThatOutlivesLaterLoads()
        {
            var prefab = EngineHost.CreatePrefab("CoreAppPrefab");
            prefab.AddComponent<DontDestroyOnLoadBehaviour>();
            EngineHost.RegisterScene("NewEntryPoint", () => Make<AutoLoadCoreAppBehaviour>("_coreAppPrefab", prefab));

            SceneManager.LoadScene("NewEntryPoint");
            EngineHost.RunFrame();
            // Loading the entry scene a second time must not add another CoreApp.
            SceneManager.LoadScene("NewEntryPoint");
            EngineHost.RunFrames(2);

            var coreApps = Object.FindObjectsOfType<DontDestroyOnLoadBehaviour>();
            Assert.Single(coreApps);
            // The single copy is named "CoreApp", not after the prefab.
            Assert.Equal("CoreApp", coreApps[0].name);
        }

        [Fact]
        public void ACoreAppAlreadyInTheSceneIsUsedInsteadOfThePrefab()
        {
            var prefab = EngineHost.CreatePrefab("CoreAppPrefab");
            prefab.AddComponent<DontDestroyOnLoadBehaviour>();
            // An object named CoreApp already exists, so the auto-loader instantiates nothing and
            // no DontDestroyOnLoad object appears.
            new GameObject("CoreApp");
            Make<AutoLoadCoreAppBehaviour>("_coreAppPrefab", prefab);

            Assert.Empty(Object.FindObjectsOfType<DontDestroyOnLoadBehaviour>());
        }

        [Fact]
        public void ThePreloadedSceneWaitsUntilLoadedAndTappedThenTheLoadingUiGoes()
        {
            LoadAsyncSceneOnStartBehaviour loader = null;
            AsyncLevelLoadedReporterBehaviour loaded = null;
            MonitorReportedBehaviour tap = null;
            EngineHost.RegisterScene("MainMenu", () => new GameObject("MainMenuRoot"));
            EngineHost.RegisterScene("Entry", () =>
            {
                // The main menu is loaded additively, so the entry scene and its loading UI stay
                // until the switch.
                loader = Make<LoadAsyncSceneOnStartBehaviour>("_sceneName", "MainMenu", "_loadAdditively", true);
                loaded = Add<AsyncLevelLoadedReporterBehaviour>(loader.gameObject, "_asyncLevelLoader", loader);
                var isLoaded = Make<AsyncLevelLoaderCompletedPassiveConditionBehaviour>("_sceneLoader", loader);
                tap = Make<MonitorReportedBehaviour>();
                Make<SetScenesActiveOnConditionsMetBehaviour>("_asyncSceneLoaders", new[] { loader }, "_startConditions", OnReport(tap, isLoaded));
                Make<DestroyObjectOnActiveSceneChangeBehaviour>("_asyncSceneLoader", loader, "_objectToDestroy", new GameObject("LoadingUI"));
            });
            var readyReports = 0;
            SceneManager.LoadScene("Entry");
            EngineHost.RunFrame();
            // The ready handler is attached after the first frame, so the count covers only
            // reports after setup.
            loaded.Reported += (sender, e) => readyReports++;

            // This first tap comes before loading is complete, so the isLoaded precondition fails
            // and nothing switches; ten frames later the loader has reported ready once at
            // progress 0.9, yet MainMenuRoot does not exist.
            tap.Report();
            EngineHost.RunFrames(10);
            Assert.Equal(0.9f, loader.LoadProgress);
            Assert.Equal(1, readyReports);
            Assert.Null(GameObject.Find("MainMenuRoot"));

            // A tap after loading meets both conditions, so the menu becomes present and the
            // loading UI is destroyed on the active-scene change.
            tap.Report();
            EngineHost.RunFrames(3);
            Assert.NotNull(GameObject.Find("MainMenuRoot"));
            Assert.Null(GameObject.Find("LoadingUI"));
        }

        [Fact]
        public void AReportSwitchesTheSceneAConditionAddsAnOverlayAndAnotherGoesBack()
        {
            MonitorReportedBehaviour settingsButton = null;
            MonitorReportedBehaviour backButton = null;
            EngineHost.RegisterScene("Menu", () =>
            {
                settingsButton = Make<MonitorReportedBehaviour>();
                Make<LoadSceneOnMonitorReportedBehaviour>("_monitor", settingsButton, "_sceneName", "Settings");
            });
            EngineHost.RegisterScene("Settings", () =>
            {
                var onStart = Make<OnStartConditionBehaviour>();
                Make<LoadSceneAdditivelyOnConditionMetBehaviour>("_sceneName", "Overlay", "_startConditions", new AbstractActiveConditionBehaviour[] { onStart });
            });
            EngineHost.RegisterScene("Overlay", () =>
            {
                backButton = Make<MonitorReportedBehaviour>();
                Make<LoadSceneOnConditionMetBehaviour>("_startConditions", OnReport(backButton), "SceneName", "Menu");
            });
            SceneManager.LoadScene("Menu");
            EngineHost.RunFrame();

            settingsButton.Report();
            EngineHost.RunFrames(3);
            // Settings replaces Menu, and its on-start condition adds Overlay as a second scene
            // after it.
            Assert.Equal(new[] { "Settings", "Overlay" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });

            backButton.Report();
            // Going back loads Menu on its own, which removes both Settings and Overlay.
            EngineHost.RunFrames(2);
            Assert.Equal(1, SceneManager.sceneCount);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(false, "DroidTraining")]
        [InlineData(true, "DroidFreePlay")]
        public void TheConnectionSceneGoesOnToTheSceneChosenBeforeAndRemembersWhereItCameFrom(bool completedDroidControl, string expected)
        {
            // The saved flag decides which of the chooser's two options is used: 0 gives
            // DroidTraining and 1 gives DroidFreePlay, as the inline data pairs them.
            PlayerPrefs.SetInt("HasCompletedDroidControl", completedDroidControl ? 1 : 0);
            var coreApp = new GameObject("CoreApp");
            // Both providers sit on a persistent CoreApp, so they outlive the Menu, Connect and
            // next-scene loads.
            coreApp.AddComponent<PreConnectionSceneProviderBehaviour>();
            coreApp.AddComponent<PostConnectionSceneProviderBehaviour>();
            Object.DontDestroyOnLoad(coreApp);
            ButtonMonitorBehaviour button = null;
            MonitorReportedBehaviour connected = null;
            EngineHost.RegisterScene("Menu", () =>
            {
                button = MakeButton("DroidControl");
                var chooser = Add<SetNextSceneForDroidControlBehaviour>(button.gameObject, "_nextSceneOption1", "DroidTraining", "_nextSceneOption2", "DroidFreePlay");
                // The click both picks the next scene and, through the button's monitor, loads
                // Connect.
                button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(chooser.SetNextScene);
                Make<LoadSceneOnMonitorReportedBehaviour>("_monitor", button, "_sceneName", "Connect");
                Make<SetPreConnectionSceneOnStartBehaviour>();
            });
            EngineHost.RegisterScene("Connect", () =>
            {
                connected = Make<MonitorReportedBehaviour>();
                var loader = Make<LoadSceneOnConditionMetBehaviour>("_startConditions", OnReport(connected), "SceneName", "Menu");
                // The replacer swaps the loader's "Menu" target for the scene chosen earlier, so
                // the connected report ends in the expected scene rather than Menu.
                Make<ReplaceLoadSceneNameWithNextSceneBehaviour>("_sceneLoader", loader);
            });
            EngineHost.RegisterScene(expected, () => { });
            SceneManager.LoadScene("Menu");
            EngineHost.RunFrame();

            Click(button);
            EngineHost.RunFrames(2);
            connected.Report();
            EngineHost.RunFrames(2);

            Assert.Equal(expected, SceneManager.GetActiveScene().name);
            // The pre-connection scene was recorded on Start in Menu, and it survives the later
            // loads on the persistent CoreApp.
            Assert.Equal("Menu", PreConnectionSceneProviderBehaviour.Instance.PreviousScene);
        }
    }
}
