/*
 * Tests the smaller components around the band and the app shell one at a time. Each test builds a
 * core or a connected core, adds the behaviour under test with its fields set, runs engine frames
 * and checks labels, connection state, report counts or GUI labels. The cases cover reconnecting
 * after a timeout, naming the band, the fake audio-update countdown, sign-in and click reports,
 * toggling the expected connection state, and the inventory debug overlay.
 */
using AppFlow.Behaviours;
using AudioUpdater;
using Connection.Behaviours;
using ForceAwareness;
using Localization;
using Scripts.Connection;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using WebServices;
using Xunit;

namespace Tests.TopLevel
{
    public class BandHelperTests : Tests.Connection.ConnectionTest
    {
        [Fact]
        public void ABandLeftDisconnectedForTheTimeoutIsDisconnectedAndReconnected()
        {
            var adapter = ConnectedCore();
            // The 2-second timeout is armed one frame before the disconnect, so the behaviour is
            // already running when the adapter drops.
            Make<ResetConnectionOnTimeoutBehaviour>("_timeout", 2f);
            EngineHost.RunFrame();

            adapter.Disconnect();
            // 75 frames are meant to stay within the timeout, so the band must still read
            // Disconnected here. Only the RunUntil below carries time past the timeout and lets
            // the behaviour reconnect, which it also logs.
            EngineHost.RunFrames(75);
            Assert.Equal(ConnectionState.Disconnected, adapter.ConnectionState);

            RunUntil(() => adapter.ConnectionState == ConnectionState.Connected, "the band to be reconnected");
            Assert.Contains(EngineHost.Log, l => l.Value == "Timed out Connecting to the Force Band.");
        }

        [Theory]
        [InlineData("FB-TEST", "Kylo", "Kylo")]
        [InlineData("FB-TEST", "", "FB-TEST")]
        [InlineData("FB-OTHER", "Kylo", null)]
        public void TheLabelNamesTheConnectedBandOnlyWhenItIsTheSavedOne(string savedName, string nickname, string shown)
        {
            ConnectedCore("FB-TEST");
            Names.MyForceBandName = savedName;
            Names.MyForceBandNickName = nickname;
            var label = new GameObject("label").AddComponent<Text>();
            Make<SetTextLabelWithForceBandNameBehaviour>("_label", label);

            EngineHost.RunFrame();

            Assert.Equal(shown == null ? "Connected" : "Connected to " + shown, label.text);
        }

        [Theory]
        [InlineData(AudioUpdateFilter.Required, 60, "01 : 04")]
        [InlineData(AudioUpdateFilter.Spoken, 1, "1 : 02 : 05")]
        [InlineData(AudioUpdateFilter.SpokenAndRequired, 1, "02 : 05")]
        [InlineData(AudioUpdateFilter.Rev10, 1, null)]
        [InlineData(AudioUpdateFilter.Required, 301, null)]
        public void TheFakeCountdownStartsAtTheFiltersPresetAndEndsOnTheLastMinute(AudioUpdateFilter filter, int frames, string shown)
        {
            BuildCore();
            // The filter is set on the updater adapter before the countdown exists. The countdown
            // can only pick its preset from the filter that is current when it starts.
            Make<ForceBandAudioUpdaterAdapterBehaviour>().SetAudioUpdateFilter(filter);
            var label = new GameObject("time left").AddComponent<Text>();
            Make<FakeAudioUpdateTimeLeftBehaviour>("_timeLeftLabel", label, "_secondsForRequiredUpdate", 65, "_secondsForLanguageOnlyUpdate", 3725,
                "_secondsForRequiredPlusLanguageUpdate", 125, "_secondsForOptionalUpdate", 30);

            EngineHost.RunFrames(frames);

            Assert.Equal(shown ?? string.Format(LocalizationUtility.GetLocalizedString("{1} MINUTE REMAINING"), 1, 1), label.text);
        }

        [Fact]
        public void SigningInReportsAndSigningOutDoesNot()
        {
            using (var account = new AccountServer { Username = "Rey" })
            {
                var auth = Make<SytavanAuth>("_authenticationUrl", account.Url);
                var monitor = Make<ReportOnAuthenticatedWithSytavanBehaviour>();
                var reports = 0;
                monitor.Reported += (sender, e) => reports++;

                // Authentication goes to the local account server, so the test waits for
                // IsAuthenticated before signing out. Signing out right away would test nothing.
                auth.Authenticate();
                RunUntil(() => auth.IsAuthenticated, "the sign-in");
                auth.SignOut();

                // Exactly one report means sign-in raised Reported and SignOut did not raise it
                // again.
                Assert.Equal(1, reports);
            }
        }

        [Theory]
        [InlineData(RuntimePlatform.OSXEditor, 1)]
        [InlineData(RuntimePlatform.Android, 0)]
        public void AClickReportsInTheEditorOnly(RuntimePlatform platform, int expected)
        {
            EngineHost.SetPlatform(platform);
            var monitor = Make<ReportOnClickInEditorBehaviour>();
            var reports = 0;
            monitor.Reported += (sender, e) => reports++;
            // One frame passes before any input, so the monitor is running when the click arrives.
            EngineHost.RunFrame();

            EngineHost.PressKey(KeyCode.Mouse0);
            // The mouse press and a touch are both fed in across three frames. In the editor case
            // the expected count is still 1, not one per frame or per input.
            EngineHost.SetTouches(new Touch { fingerId = 0 });
            EngineHost.RunFrames(3);

            Assert.Equal(expected, reports);
        }

        [Fact]
        public void TheExpectedStateTogglerAsksForTheBandThenLetsItGo()
        {
            BuildCore();
            // Adds a simulated band named FB-TEST, so the toggler has something to connect to.
            Sim.SIM_addToy(2, "FB-TEST", -40);
            Make<ExpectedConnectionStateTrackerBehaviour>();
            var label = new GameObject("label").AddComponent<Text>();
            var toggler = Make<ExpectedConnectionStateTogglerBehaviour>("_expectedConnectionStateLabel", label);

            // The label changes as soon as the toggle returns, without a frame. The actual
            // connection is then waited for with RunUntil.
            toggler.ToggleExpectedConnectionState();
            Assert.Equal("Expected Connection State: Connected", label.text);
            RunUntil(() => Adapter.ConnectionState == ConnectionState.Connected, "the band to connect");

            // Two more toggles leave the label at Disconnected and the adapter already
            // disconnected, with no frames run in between.
            toggler.ToggleExpectedConnectionState();
            toggler.ToggleExpectedConnectionState();
            Assert.Equal("Expected Connection State: Disconnected", label.text);
            Assert.Equal(ConnectionState.Disconnected, Adapter.ConnectionState);
        }

        [Fact]
        public void TheInventoryOverlayListsTheCountsAndTheBandsHolocrons()
        {
            // Sets the simulated band's rare holocron count to 3 before the core connects. The
            // overlay's "Rare: 3" label comes from this value.
            Sim.SIM_set("rare", "3");
            ConnectedCore();
            var inventory = new GameObject("Inventory");
            // The inventory singleton is handed the web interface singleton on the same object
            // through its _web field.
            Add<CardInventorySingletonBehaviour>(inventory, "_web", Add<InventoryWebInterfaceSingletonBehaviour>(inventory));
            Make<ForceBandForceAwarenessAdapterBehaviour>();

            Make<DebugInventoryCounts>();
            // DebugInventoryCounts draws GUI labels that ComponentsHost records, so the test waits
            // for them to appear. It then checks the unopened count and that the owned count
            // matches the inventory singleton's own figure.
            RunUntil(() => ComponentsHost.GuiLabels.Contains("Rare: 3"), "the band's holocron counts");

            Assert.Contains("Unopened Holocrons: 0", ComponentsHost.GuiLabels);
            Assert.Contains("Number of owned holocrons: " + CardInventorySingletonBehaviour.Instance.CountCardsOwned(), ComponentsHost.GuiLabels);
        }
    }
}
