/*
 * Tests the band's firmware flow against a local FirmwareServer and the band simulator (Sim). Each
 * test builds its components with Make, naming private fields and their values. It then drives the
 * engine with RunUntil or EngineHost frames and asserts on what the components report or on what
 * the simulator received. The Checker helper builds the version checker shared by the first two
 * tests. Its two events collect one verdict string into a list: "ok", or the path of the firmware
 * file to install.
 */
using System.Collections.Generic;
using System.IO;
using Connection.Behaviours;
using ModulePresentationV2;
using Scripts.Analytics;
using Scripts.AppFlow.Behaviours;
using Scripts.Connection.Behaviours;
using Servers;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scripts.Connection.ConnectionState;
using ConnectForceBandOnFirmwareUpdateCompleteBehaviour = AppFlow.Behaviours.ConnectForceBandOnFirmwareUpdateCompleteBehaviour;

namespace Tests.Connection
{
    /// <summary>The band's firmware: checked against the web and the bundled build, updated, shown.</summary>
    public class FirmwareTests : ConnectionTest
    {
        /// <summary>
        /// The path the checker is expected to report for the bundled build. It joins the streaming
        /// assets folder with the same file name that Checker passes as
        /// _bundledFirmwareVersionFilename.
        /// </summary>
        private static readonly string Bundled = Path.Combine(Application.streamingAssetsPath, "ForceBandFirmware_1.5.0.zip");

        private static CheckForceBandFirmwareBehaviour Checker(FirmwareServer server, List<string> verdicts)
        {
            // The web provider reads the server's current URL at build time, so the server must
            // publish before Checker is called.
            var web = Make<ForceBandFirmwareInternetProviderBehaviour>("_url", server.CurrentUrl, "_timeoutForSeconds", 30f);
            var checker = Make<CheckForceBandFirmwareBehaviour>("_bundledFirmwareVersion", "1.5.0", "_bundledFirmwareVersionFilename", "ForceBandFirmware_1.5.0.zip", "_firmwareInternetProvider", web);
            checker.FirmwareVersionOk += (sender, e) => verdicts.Add("ok");
            // An outdated band adds the chosen file's path, not a fixed word, so the verdict shows
            // which source won: bundled or downloaded.
            checker.FirmwareNeedsUpdate += (sender, e) => verdicts.Add(e.Filepath);
            return checker;
        }

        /// <summary>
        /// Worked cases against bundled 1.5.0. Band 1.0.0 with a 2.0.0 web file gives a downloaded
        /// path. Equal versions give "ok". A 1.2.0 web build, older than the bundle, falls back to
        /// bundled. No web build with band 1.5.0 gives "ok". A 2.0.0 version published without its
        /// file (webFile false) falls back to bundled.
        /// </summary>
        [Theory]
        [InlineData("1.0.0", "2.0.0", true, "web")]
        [InlineData("2.0.0", "2.0.0", true, "ok")]
        [InlineData("1.0.0", "1.2.0", true, "bundled")]
        [InlineData("1.5.0", null, false, "ok")]
        [InlineData("1.0.0", "2.0.0", false, "bundled")]
        public void TheBandIsCheckedAgainstTheWebAndTheBundledFirmware(string band, string web, bool webFile, string expected)
        {
            using (var server = new FirmwareServer())
            {
                // With no web version nothing is published and zip stays null. Only the "web" case
                // reads zip.
                var zip = web == null ? null : server.Publish(web, webFile);
                Sim.SIM_set("vers", band);
                ConnectedCore();
                var verdicts = new List<string>();
                Make<CheckForcebandFirmwareOnConnectedBehaviour>("_checkFirmwareBehaviour", Checker(server, verdicts));

                // Waiting for the first verdict and then running 1600 more frames lets
                // Assert.Single catch a second, late verdict.
                RunUntil(() => verdicts.Count > 0, "the verdict");
                EngineHost.RunFrames(1600);

                Assert.Single(verdicts);
                if (expected == "web")
                {
                    // A downloaded build must land under persistentDataPath and match the
                    // published bytes exactly.
                    Assert.StartsWith(Application.persistentDataPath, verdicts[0]);
                    Assert.Equal(zip, File.ReadAllBytes(verdicts[0]));
                }
                else
                {
                    // Any expected value other than "ok" or "web" means the bundled path.
                    Assert.Equal(expected == "ok" ? "ok" : Bundled, verdicts[0]);
                }
            }
        }

        [Fact]
        public void ACorruptBandIsSentTheBundledFirmware()
        {
            using (var server = new FirmwareServer())
            {
                // BuildCore is used instead of ConnectedCore so the checker and updater exist
                // before the band connects. The extra frame lets them start before the toy is
                // added.
                BuildCore();
                var verdicts = new List<string>();
                var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
                var outdated = Make<ForceBandFirmwareUpToDateConditionBehaviour>("_checkFirmwareBehaviour", Checker(server, verdicts), "_reverseCondition", true);
                EngineHost.RunFrame();
                Sim.SIM_addToy(2, "FB-TEST", -40);
                // Connect result 5 makes this band come out as needing an update. The bundled file
                // then wins because the server publishes nothing.
                Sim.SIM_setConnectResult("FB-TEST", 5);
                Adapter.Connect();

                RunUntil(() => verdicts.Count > 0, "the verdict");
                Assert.Equal(new[] { Bundled }, verdicts);
                // The up-to-date condition is reversed, so it is met when the band is outdated.
                Assert.True(outdated.IsMet);
                // The updater takes the file path from the checker's verdict.
                Assert.Equal(Bundled, updater.CachedFirmwareFilepath);
            }
        }

        [Fact]
        public void AnUpdateShowsItsProgressCompletesAndReconnectsTheBand()
        {
            ConnectedCore();
            var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
            var slider = Make<Slider>();
            slider.maxValue = 100f;
            var values = new List<float>();
            // Every slider change is recorded, so the assert checks the whole progress sequence,
            // not just the final value.
            slider.onValueChanged.AddListener(values.Add);
            Make<UpdateProgressBarOnFirmwareBehaviour>("_slider", slider);
            var text = Make<Text>();
            Make<UpdateProgressValueOnFirmwareBehaviour>("_textField", text);
            var progressed = Make<FirmwareUpdateProgressReceivedActiveConditionBehaviour>();
            var done = Make<ReportOnFirmwareCompletedBehaviour>();
            var reported = false;
            done.Reported += (sender, e) => reported = true;
            Make<ConnectForceBandOnFirmwareUpdateCompleteBehaviour>();
            // The file path must be set before the start-on-start behaviour is made, because that
            // behaviour begins the update.
            updater.CachedFirmwareFilepath = Bundled;
            Make<StartFirmwareUpdateOnStartBehaviour>();

            RunUntil(() => reported, "the update");
            Assert.True(progressed.IsMet);
            // Progress reaches the slider in ten steps of 10 up to its max of 100. The text field
            // ends showing the last value as "100".
            Assert.Equal(new[] { 10f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f }, values);
            Assert.Equal("100", text.text);
            // After completion the band reconnects. The band's version then matches the bundled
            // 1.5.0 file.
            RunUntil(() => Adapter.ConnectionState == Connected && States.Count == 3, "the reconnection");
            Assert.Equal("1.5.0", Sim.Get("vers"));
        }

        [Fact]
        public void AFailedUpdateIsReportedAndRetriedByTheUser()
        {
            ConnectedCore();
            var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
            var failed = Make<FirmwareUpdateFailedActiveConditionBehaviour>();
            var retry = Make<StartManuallyConditionBehaviour>();
            Make<RestartFirmwareUpdateOnConditionBehaviour>("_conditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { retry });
            var completed = false;
            updater.FirmwareUpdateComplete += (sender, e) => completed = true;
            updater.CachedFirmwareFilepath = Bundled;

            // With Bluetooth set to 0 the update fails. Setting it to 1 later lets the retry
            // complete.
            Sim.SIM_setBluetooth(0);
            updater.StartFirmwareUpdate();
            RunUntil(() => failed.IsMet, "the failure");
            // Twenty more frames with still only one firmwareupdate received show the failure
            // alone does not resend. Only the manual retry condition restarts the update.
            EngineHost.RunFrames(20);
            Assert.Equal(1, Sim.SIM_receivedCount("firmwareupdate"));

            Sim.SIM_setBluetooth(1);
            retry.StartCondition();
            RunUntil(() => completed, "the retried update");
            Assert.Equal("1.5.0", Sim.Get("vers"));
        }

        [Fact]
        public void ADropReportedByTheMarshallerRestartsTheUpdate()
        {
            ConnectedCore();
            var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
            updater.CachedFirmwareFilepath = Bundled;
            var marshaller = Make<FirmwareUpdateConnectionMarshallerBehaviour>();
            // The drop condition listens to this marshaller, and the restart behaviour fires on
            // that condition.
            var dropped = Make<FirmwareMarshallerDisconnectActiveConditionBehaviour>("_firmwareUpdateMarshaller", marshaller);
            Make<RestartFirmwareUpdateOnConditionBehaviour>("_conditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { dropped });

            Sim.SIM_dropConnection();
            RunUntil(() => dropped.IsMet, "the drop");
            // The resent command carries the cached bundled path and the band's name FB-TEST.
            Assert.Equal("f:firmwareupdate(filepath=" + Bundled + ";robotname=FB-TEST;)", Sim.LastReceived("firmwareupdate"));
        }

        [Fact]
        public void ABandThatComesBackCorruptIsSentTheFirmwareAgain()
        {
            ConnectedCore();
            var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
            updater.CachedFirmwareFilepath = Bundled;
            Make<FirmwareUpdateConnectionMarshallerBehaviour>();

            // The connect result is set before the drop, so the reconnection returns that result.
            // The marshaller then sends the update exactly once.
            Sim.SIM_setConnectResult("FB-TEST", 5);
            Sim.SIM_dropConnection();
            RunUntil(() => Sim.SIM_receivedCount("firmwareupdate") == 1, "the restarted update");
            Assert.Equal("f:firmwareupdate(filepath=" + Bundled + ";robotname=FB-TEST;)", Sim.LastReceived("firmwareupdate"));
        }

        [Fact]
        public void TheBandsFirmwareVersionIsShownInTheLabel()
        {
            Sim.SIM_set("vers", "2.4.1");
            ConnectedCore();
            var info = Make<ForceBandInfoProviderBehaviour>();
            var label = Make<Text>();
            // "_key" is a format string, so band version 2.4.1 yields "Firmware 2.4.1".
            Make<SetTextLabelWithReceivedFirmwareVersionBehaviour>("_infoProvider", info, "_label", label, "_key", "Firmware {0}");
            Make<RequestFirmwareVersionOnStartBehaviour>("_infoProvider", info);

            RunUntil(() => label.text == "Firmware 2.4.1", "the version label");
        }

        [Fact]
        public void TheFirmwareStatsAreAskedOncePerRunWhenOnline()
        {
            // _hasPosted is static and outlives a test, so it is cleared before and after to
            // isolate this test and others.
            SetStatic(typeof(UpdateFirmwareStatsOnStartBehaviour), "_hasPosted", false);
            ConnectedCore();
            using (var probe = new ProbeServer())
            {
                // The online check's URL is mapped to the probe, whose Requests list counts each
                // check.
                EngineHost.MapUrl("https://www.bing.com/", probe.Url);
                Make<UpdateFirmwareStatsOnStartBehaviour>();
                RunUntil(() => Sim.SIM_receivedCount("stgetall") == 1, "the stats request");

                // A second behaviour in the same run finds _hasPosted set. It makes no further
                // probe request and no second stgetall.
                Make<UpdateFirmwareStatsOnStartBehaviour>();
                EngineHost.RunFrames(10);
                Assert.Single(probe.Requests);
                Assert.Equal(1, Sim.SIM_receivedCount("stgetall"));
            }

            SetStatic(typeof(UpdateFirmwareStatsOnStartBehaviour), "_hasPosted", false);
        }
    }
}
