/*
 * Checks device-facing behaviours inside the engine host. Covered are opening bundled and online
 * pages in the Android web view, analytics reaching Flurry and the statistics engine, and logging
 * the band's address on first connection. Also covered are platform-dependent destroying,
 * disabling and enabling, the gyro and line-sampling helpers, trigger enter events, and test
 * screens that set the band's light and weapon. Android calls are read back from
 * EngineHost.AndroidCallDetails. The connectivity check is redirected with MapUrl to a ProbeServer
 * or to a closed address. AnalyticsScene builds the shared analytics setup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using Assets.Scripts.UI;
using CombatTraining;
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using NativeWebView;
using Prime31;
using Scripts.Analytics;
using Scripts.AppFlow;
using Servers;
using Sytavan;
using Sytavan.Debug;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Utilities;
using WebServices;
using Xunit;

namespace Tests.Services
{
    public class DeviceTests : EngineTest
    {
        /// <summary>
        /// Each recorded web view call starts with this method name, followed by its arguments in
        /// parentheses.
        /// </summary>
        private const string WebViewActivity = "com.ixdenodev.androidtoswebview.WebViewActivity.StartWebViewActivity";

        [Fact]
        public void BundledPageIsCopiedToDeviceStorageAndOpenedInTheWebViewOnAndroid()
        {
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var button = Make<MonitorReportedBehaviour>();
            Make<LaunchNativeWebViewOnReportedBehaviour>("_nativeBridge", Make<NativeWebViewBridgeBehaviour>(), "_monitor", button, "_fileName", "Tutorials.html");

            button.Report();

            var copy = Path.Combine(PersistentDataPathUtility.PersistentDataPath, "Tutorials.html");
            // The copy in persistent storage must match the file in streaming assets byte for
            // byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Tutorials.html")), File.ReadAllBytes(copy));
            // The activity is called exactly once, with the copy as a file path and False.
            Assert.Equal(new[] { WebViewActivity + "(currentActivity, file://" + copy + ", False)" }, EngineHost.AndroidCallDetails.Where(c => c.StartsWith(WebViewActivity)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TutorialLoaderOpensTheSiteWhenOnlineAndTheBundledPageWhenNot(bool online)
        {
            EngineHost.SetPlatform(RuntimePlatform.Android);
            using (var probe = new ProbeServer())
            {
                // Mapping the connectivity check to the probe makes the app see itself online; the
                // closed address makes it offline.
                EngineHost.MapUrl("https://www.bing.com/", online ? probe.Url : Net.ClosedUrl());
                var button = Make<MonitorReportedBehaviour>();
                Make<TutorialOrFAQLoaderBehaviour>("_monitor", button, "_nativeBridge", Make<NativeWebViewBridgeBehaviour>(),
                    "_localFilename", "Tutorials.html", "_url", "https://tutorials.example");

                button.Report();
                RunUntil(() => EngineHost.AndroidCalls.Contains(WebViewActivity), "the web view");

                var page = "file://" + Path.Combine(PersistentDataPathUtility.PersistentDataPath, "Tutorials.html");
                // Online, the site is opened with the local page as a second argument; offline,
                // only the local page is passed.
                var expected = online ? "(currentActivity, https://tutorials.example, " + page + ", False)" : "(currentActivity, " + page + ", False)";
                Assert.Equal(WebViewActivity + expected, EngineHost.AndroidCallDetails.Single(c => c.StartsWith(WebViewActivity)));
            }
        }

        [Fact]
        public void ReportedEventGoesToFlurryAndTheStatsEngineAndIsPushedFiveSecondsLater()
        {
            FlurryAnalytics.ClearRecords();
            using (var probe = new ProbeServer())
            {
                EngineHost.MapUrl("https://www.bing.com/", probe.Url);
                var button = AnalyticsScene();
                var log = Make<LogAnalyticsEventBehaviour>("_eventName", "OpenedSettings",
                    "_parameters", new[] { new AnalyticParameter { ParameterKey = "from", ParameterValue = "menu" } });
                Make<LogAnalyticsOnMonitorReportedBehaviour>("_logAnalytics", log, "_monitor", button);
                // The Flurry adapter can send only after its private _canSend flag turns true
                // following the connectivity check, so the flag is polled by reflection before
                // reporting.
                RunUntil(() => (bool)GetField(Object.FindObjectOfType<FlurryAdapterBehaviour>(), "_canSend"), "the connectivity check");

                button.Report();
                // Single fails unless exactly one Flurry event was logged.
                var flurry = FlurryAnalytics.Events.Single();
                Assert.Equal("OpenedSettings", flurry.Name);
                Assert.Equal("menu", flurry.Parameters["from"]);
                Assert.Equal("YOUR_FLURRY_IOS_API_KEY", FlurryAnalytics.SessionApiKey);
                // The same report also reaches the statistics engine as a poststat query carrying
                // its type and parameter.
                Assert.Contains("type=OpenedSettings;", Sim.LastReceived("poststat"));
                Assert.Contains("from=menu;", Sim.LastReceived("poststat"));

                // Earlier pushes may already have happened, so a baseline is taken. 240 frames
                // bring no new push, and 20 more bring exactly one, sent to the configured
                // endpoint.
                var pushes = Sim.SIM_receivedCount("pushstats");
                EngineHost.RunFrames(240);
                Assert.Equal(pushes, Sim.SIM_receivedCount("pushstats"));
                EngineHost.RunFrames(20);
                Assert.Equal(pushes + 1, Sim.SIM_receivedCount("pushstats"));
                Assert.Contains("endpoint=https://staging.ingest.example/", Sim.LastReceived("pushstats"));
            }
        }

        [Fact]
        public void FirstConnectionLogsTheBandsAddressAndOnlineStartAsksForItsStats()
        {
            FlurryAnalytics.ClearRecords();
            // The _hasPosted flag is static and outlives a test, so it is cleared before the test
            // and again after it.
            SetStatic(typeof(UpdateFirmwareStatsOnStartBehaviour), "_hasPosted", false);
            Sim.SIM_set("addr", "AA-BB-CC-01-02-03");
            using (var probe = new ProbeServer())
            {
                EngineHost.MapUrl("https://www.bing.com/", probe.Url);
                AnalyticsScene();
                var adapter = Object.FindObjectOfType<ForceBandConnectionAdapterBehaviour>();
                Make<LogMACAddressOnConnectionBehaviour>();
                EngineHost.RunFrame();

                adapter.Connect();
                // The Connected event is logged once the adapter connects. Its MACADDRESS is
                // checked below with the dashes removed.
                RunUntil(() => FlurryAnalytics.Events.Any(e => e.Name == "Connected"), "the address to be logged");
                Make<UpdateFirmwareStatsOnStartBehaviour>();
                // Two instances are made, yet only one stgetall request is sent, since the shared
                // flag stops the second. The five extra frames give a second request time to
                // appear.
                Make<UpdateFirmwareStatsOnStartBehaviour>();
                RunUntil(() => Sim.SIM_receivedCount("stgetall") > 0, "the stats request");
                EngineHost.RunFrames(5);

                Assert.Equal("AABBCC010203", FlurryAnalytics.Events.Single(e => e.Name == "Connected").Parameters["MACADDRESS"]);
                Assert.Equal(1, Sim.SIM_receivedCount("stgetall"));
            }

            // Cleared again so later tests start with no post recorded.
            SetStatic(typeof(UpdateFirmwareStatsOnStartBehaviour), "_hasPosted", false);
        }

        [Theory]
        [InlineData(RuntimePlatform.OSXEditor, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, false)]
        public void EditorKeepsWhatDevicesDropAndReleaseBuildsLogOnlyErrors(RuntimePlatform platform, bool debugBuild)
        {
            // The editor row also uses a debug build, and the phone row a release build.
            EngineHost.SetPlatform(platform);
            EngineHost.SetDebugBuild(debugBuild);
            var fancy = new GameObject("Fancy");
            var editorOnly = new GameObject("EditorOnly");
            editorOnly.SetActive(false);
            var mouseLook = Make<MouseCameraControllerBehaviour>();
            Make<DestroyObjectIfSlowDeviceBehaviour>("_object", fancy);
            Make<DisableOnDeviceBehaviour>("_scriptToDisable", mouseLook);
            Make<EnableGameObjectInEditorBehaviour>("_objectToEnable", editorOnly);
            Make<LogLevelBehaviour>("_logLevel", LogLevel.Verbose);
            Make<PreventMobileScreenSleepBehaviour>();

            // Two frames let the behaviours' start-up code run.
            EngineHost.RunFrames(2);

            var editor = platform == RuntimePlatform.OSXEditor;
            // On the phone, the fancy object is destroyed, which Unity's overloaded null check
            // reports as null. The mouse-look script is disabled there, and the editor-only object
            // stays inactive.
            Assert.Equal(editor, fancy != null);
            Assert.Equal(editor, mouseLook.enabled);
            Assert.Equal(editor, editorOnly.activeSelf);
            Assert.Same(debugBuild ? DLog.LogLevel.Verbose : DLog.LogLevel.Error, typeof(DLog).GetField("_minLogLevel", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            // Screen sleep is turned off on both platforms.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }

        [Fact]
        public void CameraFollowsTheGyroAndTheRobotsProgressAlongItsLine()
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var robot = new GameObject("Robot");
            Make<BB8TransformProviderBehaviour>("_bb8Transform", robot.transform);
            // The line runs from x=0 to x=10. Robot positions -3, 4 and 12 sample as 0, 0.4 and 1,
            // clamped at both ends.
            var line = Make<ClampedDistanceOnLineSamplingValueEvaluator>("_startPoint", new Vector3(0f, 0f, 0f), "_endPoint", new Vector3(10f, 0f, 0f));
            line.transform.position = new Vector3(0f, 0f, 5f);
            var camera = Make<GyroControllerBehaviour>("_rotationRate", 50f);
            EngineHost.SetGyroAttitude(Quaternion.identity);
            EngineHost.RunFrame();
            var start = camera.transform.rotation;

            var samples = new List<float>();
            foreach (var x in new[] { -3f, 4f, 12f })
            {
                robot.transform.position = new Vector3(x, 2f, 5f);
                samples.Add(line.GetSamplingValue());
            }

            EngineHost.SetGyroAttitude(Quaternion.Euler(0f, 0f, 30f));
            // The camera gets 60 frames at rate 50 to follow a 30-degree roll.
            EngineHost.RunFrames(60);

            Assert.Equal(new[] { 0f, 0.4f, 1f }, samples);
            var turn = camera.transform.rotation;
            // The angle between two rotations is 2·acos(|dot|). Min keeps rounding from pushing
            // the dot above 1, and the result must lie within a degree of 30.
            var dot = System.Math.Abs(start.x * turn.x + start.y * turn.y + start.z * turn.z + start.w * turn.w);
            Assert.InRange(2 * System.Math.Acos(System.Math.Min(dot, 1f)) * 180 / System.Math.PI, 29, 31);
        }

        /// <summary>
        /// Each ball starts three units out and flies toward the trigger's centre. Entering from -x
        /// or -y fires OnEnter; entering from +x does not.
        /// </summary>
        [Theory]
        [InlineData(-3f, 0f, true)]
        [InlineData(0f, -3f, true)]
        [InlineData(3f, 0f, false)]
        public void TriggerFiresEnterOnlyForTheSidesItAllowsByDefault(float x, float y, bool fires)
        {
            var trigger = Make<BoxCollider>();
            var events = Add<FireEventsOnTriggerBehaviour>(trigger.gameObject);
            var ball = Make<SphereCollider>();
            ball.transform.position = new Vector3(x, y, 0f);
            var body = Add<Rigidbody>(ball.gameObject);
            body.useGravity = false;
            // Gravity is off, so only this velocity moves the ball; doubling -x and -y points it
            // at the origin.
            body.velocity = new Vector3(-x, -y, 0f) * 2f;
            var entered = 0;
            events.OnEnter += (sender, e) => entered++;

            // The wait is for the ball to be inside, so every row reaches the trigger and only the
            // count of enter events differs.
            RunUntil(() => events.IsInsideTrigger(ball), "the ball to reach the trigger");

            Assert.Equal(fires ? 1 : 0, entered);
        }

        [Fact]
        public void TestScreensDriveTheBandsLightAndWeapon()
        {
            CoreApp.ConnectedBand();
            CoreApp.Add<ForceBandAppModeAdapterBehaviour>();
            CoreApp.Add<ForceBandCombatTrainingAdapterBehaviour>();
            // The card inventory is wired to the inventory web interface added to the same CoreApp
            // object.
            CoreApp.Add<CardInventorySingletonBehaviour>("_web", CoreApp.Add<InventoryWebInterfaceSingletonBehaviour>());
            CoreApp.Add<WeaponMaskBehaviour>();
            CoreApp.Add<ForceBandWeaponMaskAdapterBehaviour>();
            var red = Make<Slider>();
            var chooser = Make<Dropdown>();
            chooser.AddOptions(new List<string> { "Blaster", "Bowcaster", "Saber" });
            Make<ForceBandColorSliderBehaviour>("_redSlider", red, "_greenSlider", Make<Slider>(), "_blueSlider", Make<Slider>());
            Make<ForceBandWeaponTestSwitcherBehaviour>("_weaponChooser", chooser);
            // One frame lets the screen behaviours and the adapters set up before the controls
            // change.
            EngineHost.RunFrame();

            red.value = 1f;
            // Red at 1, with green and blue left at 0, gives rgb 255,0,0; dropdown index 2 selects
            // Saber.
            chooser.value = 2;

            RunUntil(() => Sim.Get("rgb") == "255,0,0" && Sim.Get("weap") == "saber", "the band's light and weapon");
        }

        /// <summary>
        /// The CoreApp's analytics: cache path, Flurry adapter, control, session start, and the band
        /// connection whose SDK carries the statistics to the native engine; returns a button.
        /// </summary>
        private static MonitorReportedBehaviour AnalyticsScene()
        {
            // The fresh adapter's scan is stopped here; the test that needs the band calls Connect
            // itself.
            CoreApp.Adapter().StopScanning();
            Make<InitializeTemporaryCachePathOnStartBehaviour>();
            var control = Make<AnalyticsControlBehaviour>("_flurryAdapter", Make<FlurryAdapterBehaviour>());
            Make<StartAnalyticsSessionOnStartBehaviour>("_analyticsControl", control);
            return Make<MonitorReportedBehaviour>();
        }
    }
}
