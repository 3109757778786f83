/*
 * Builds the core band objects through ConnectionTest, then drives the simulated band and the
 * app's connect, reconnect, scan and gate behaviours. Tests assert on the adapter's recorded state
 * changes, the chosen band's name and the simulator's values. Bands are added with a name and
 * signal strength, and the rows show a saved name, the band-name prefix and a search threshold
 * that steps outward deciding which band is taken. Later tests follow what depends on the link:
 * the expected-state tracker and reconnector, Bluetooth on and off, scenes loaded after
 * connecting, condition gates, a blackboard flag and modules shown on a drop and a reconnect.
 */
using System.Collections.Generic;
using System.Linq;
using AppFlow;
using AppFlow.Behaviours;
using Assets.Scripts.UI;
using ConditionsV2;
using Connection.Behaviours;
using ModulePresentationV2;
using NodeCanvas.Framework;
using Scripts.Connection.Behaviours;
using Sytavan;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;
using Xunit;
using static Scripts.Connection.ConnectionState;
using ConditionalForceBandConnectorBehaviour = global::Connection.ConditionalForceBandConnectorBehaviour;

namespace Tests.Connection
{
    /// <summary>Connecting, disconnecting, reconnecting and the gates that follow the link.</summary>
    public class ConnectionTests : ConnectionTest
    {
        [Fact]
        public void ConnectOnStartConnectsAUserDisconnectIsReportedAndReconnectReturnsToTheBand()
        {
            BuildCore();
            Sim.SIM_addToy(2, "FB-NEAR", -40);
            // ConnectOnStart connects to the only band. The user disconnect below leaves States at
            // Connected then Disconnected, with no band held and the toy box empty.
            Make<ConnectOnStartBehaviour>();
            RunUntil(() => Adapter.ConnectionState == Connected, "the connection");
            Assert.Equal("FB-NEAR", Adapter.ForceBandToy.Name);

            var button = Make<MonitorReportedBehaviour>();
            Add<DisconnectForceBandOnMonitorReportedBehaviour>(button.gameObject, "_monitor", button);
            button.Report();
            RunUntil(() => States.Count == 2, "the disconnect to be reported");
            Assert.Equal(new[] { Connected, Disconnected }, States);
            Assert.Null(Adapter.ForceBandToy);
            Assert.Empty(ToyBox.Instance.Toys);

            // A nearer band (-30 against -40) is added before reconnecting, yet the reconnect
            // returns to FB-NEAR, so it targets the band last connected rather than the nearest.
            Sim.SIM_addToy(2, "FB-NEARER", -30);
            var retry = Make<StartManuallyConditionBehaviour>();
            Make<ReconnectForceBandOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { retry });
            retry.StartCondition();
            RunUntil(() => States.Count == 3, "the reconnection");
            Assert.Equal("FB-NEAR", Adapter.ForceBandToy.Name);
        }

        [Fact]
        public void AConditionStartsTheSearchAndLeavingTheScreenStopsIt()
        {
            BuildCore();
            var trigger = Make<StartManuallyConditionBehaviour>();
            Make<ConditionalConnectorBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger });
            var screen = Make<StopScanningOnDestroyBehaviour>();

            // Scanning starts within StartCondition without a frame; destroying the screen's
            // object and running one frame stops it.
            trigger.StartCondition();
            Assert.Equal("1", Sim.Get("scanning"));
            Object.Destroy(screen.gameObject);
            EngineHost.RunFrame();
            Assert.Equal("0", Sim.Get("scanning"));
        }

        [Fact]
        public void AnAccidentalDropIsReportedAndTheSameBandReconnects()
        {
            ConnectedCore("FB-MINE");
            // FB-OTHER is nearer than FB-MINE, so reconnecting to FB-MINE shows the drop path
            // returns to the same band. AccidentallyDisconnected is true between the drop and the
            // reconnect and false after.
            Sim.SIM_addToy(2, "FB-OTHER", -30);
            var drops = 0;
            Adapter.AccidentalDisconnect += (sender, e) => drops++;

            Sim.SIM_dropConnection();
            RunUntil(() => drops == 1, "the accidental disconnect");
            Assert.True(Adapter.AccidentallyDisconnected);
            RunUntil(() => Adapter.ConnectionState == Connected, "the reconnection");

            Assert.Equal("FB-MINE", Adapter.ForceBandToy.Name);
            Assert.False(Adapter.AccidentallyDisconnected);
            Assert.Equal(new[] { Connected, Disconnected, Connected }, States);
        }

        [Fact]
        public void TheReconnectorConnectsAgainWhileTheAppExpectsABand()
        {
            BuildCore();
            Sim.SIM_addToy(2, "FB-TEST", -40);
            var tracker = Make<ExpectedConnectionStateTrackerBehaviour>();
            Make<ForceBandReconnectorBehaviour>();
            var trigger = Make<StartManuallyConditionBehaviour>();
            Make<ConditionalForceBandConnectorBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger });

            // The conditional connector connects and the tracker records Connected as expected. A
            // later Disconnect through a new connector is then followed by a reconnect, giving
            // three states.
            trigger.StartCondition();
            RunUntil(() => Adapter.ConnectionState == Connected, "the connection");
            Assert.Equal(ExpectedConnectionState.Connected, tracker.CurrentExpectedConnectionState);

            Make<ForceBandConnectorBehaviour>("_connectionAdapter", Adapter).Disconnect();
            RunUntil(() => States.Count == 3, "the reconnection");
            Assert.Equal(new[] { Connected, Disconnected, Connected }, States);
        }

        /// <summary>
        /// Row by row: a saved FB-MINE at -90 beats a nearer FB-OTHER at -30, and a saved MY-BAND
        /// is taken though it lacks the FB- prefix. With nothing saved, FB-NEAR at -45 beats FB-FAR
        /// at -90, and XB-NEAR at -30 is passed over for FB-FAR at -70.
        /// </summary>
        [Theory]
        [InlineData("FB-MINE", "FB-OTHER", -30, "FB-MINE", -90, "FB-MINE")]
        [InlineData("MY-BAND", "FB-OTHER", -30, "MY-BAND", -90, "MY-BAND")]
        [InlineData(null, "FB-FAR", -90, "FB-NEAR", -45, "FB-NEAR")]
        [InlineData(null, "XB-NEAR", -30, "FB-FAR", -70, "FB-FAR")]
        public void TheSavedBandConnectsWhateverItsSignalOtherwiseTheNearestBand(string saved, string first, int firstRssi, string second, int secondRssi, string expected)
        {
            BuildCore(saved);
            Sim.SIM_addToy(2, first, firstRssi);
            Sim.SIM_addToy(2, second, secondRssi);
            Adapter.Connect();

            RunUntil(() => Adapter.ConnectionState == Connected, "a connection");
            Assert.Equal(expected, Adapter.ForceBandToy.Name);
        }

        [Fact]
        public void TheSearchRadiusGrowsUntilAFarBandIsInRange()
        {
            BuildCore();
            var radius = new GameObject("Radius").AddComponent<RectTransform>();
            // The scaler maps -50 to scale 1 and -126 to scale 2. The band at -72 is first in
            // range at the -75 threshold, after -55, -60, -65 and -70, so RSSI reads -75. The
            // scale is then 1 + (-75 - -50) / (-126 - -50) = 1 + 25/76, about 1.329.
            var scaler = Make<ScaleRectTransformByValueRangeBehaviour>("_transformToScale", radius, "_minValue", -50f, "_maxValue", -126f, "_minScale", 1f, "_maxScale", 2f);
            Make<UpdateTransformScaleByRSSIBehaviour>("_scaler", scaler);
            var thresholds = new List<sbyte>();
            Proximity.ProximityUpdated += (sender, e) => thresholds.Add(e.Proximity);
            Sim.SIM_addToy(2, "FB-FAR", -72);

            Adapter.Connect();
            RunUntil(() => Adapter.ConnectionState == Connected, "the far band");
            // The 300 extra frames after connecting show that the threshold stops stepping once a
            // band is taken.
            EngineHost.RunFrames(300);

            Assert.Equal(new sbyte[] { -55, -60, -65, -70, -75 }, thresholds);
            Assert.Equal(-75, Adapter.RSSI);
            Assert.Equal(1f + 25f / 76f, radius.localScale.x, 4);
        }

        [Fact]
        public void OnTheAppsStartTheSearchRadiusGrowsOneStepAnIntervalThoughBluetoothOnScansAgain()
        {
            BuildCore();
            // The Bluetooth request on Start runs on the core alongside ConnectOnStart. A band at
            // -70 is reached only after the threshold steps outward. Requiring at least 15 s of
            // game time shows the Bluetooth-on rescan did not move the ramp forward faster.
            Add<RequestBluetoothStateOnStartBehaviour>(Core);
            Make<ConnectOnStartBehaviour>();
            Sim.SIM_addToy(2, "FB-FAR", -70);

            RunUntil(() => Adapter.ConnectionState == Connected, "the far band");
            Assert.True(Time.time >= 15f, "the band was taken after " + Time.time + " s");
        }

        [Fact]
        public void TheScannerLooksForTheSavedBandUntilAProximityScanIsForced()
        {
            BuildCore("FB-MINE");
            // With a saved name, the filter sent on the first frame lists that name as its only
            // prefix.
            Add<ForceBandScannerFilterProviderBehaviour>(Core, "_namePrefManager", Names);
            var forcer = Make<TemporaryProximityScanForcerBehaviour>();
            Make<UpdateScannerFilterOnForceBandNameChangeBehaviour>("_connectionAdapter", Adapter, "_namePrefManager", Names);
            EngineHost.RunFrame();
            Assert.Equal("b:settoyfilter(name=prefix;prefixes=FB-MINE;)", Sim.LastReceived("settoyfilter"));

            var found = new List<string>();
            Adapter.ToyDiscovered += (sender, e) => found.Add(e.ToyName);
            Sim.SIM_addToy(2, "FB-FAR", -80);
            Sim.SIM_addToy(2, "FB-NEW", -40);
            // Forcing a proximity scan and setting ProximityOverride lets a band other than the
            // saved one connect: FB-NEW at -40 is discovered and taken, while FB-FAR at -80 is
            // never reported.
            forcer.ForceProximityScan();
            Adapter.ProximityOverride = true;
            Adapter.Connect();
            RunUntil(() => Adapter.ConnectionState == Connected, "the band close by");
            Assert.Equal(new[] { "FB-NEW" }, found);

            // Changing the saved name resends the filter at once with the new prefix, with no
            // frame in between.
            Names.MyForceBandName = "FB-NEW";
            Assert.Equal("b:settoyfilter(name=prefix;prefixes=FB-NEW;)", Sim.LastReceived("settoyfilter"));
        }

        [Fact]
        public void TheChosenSceneLoadsOnceTheBandConnects()
        {
            BuildCore();
            // On Start the setter makes Training the next scene. The condition then changes it to
            // MainMenu, which loads once the connection-state condition sees Connected.
            var provider = Make<PostConnectionSceneProviderBehaviour>();
            var setter = Make<SetPostConnectionSceneBehaviour>("_postConnectionScene", "Training");
            Make<SetPostConnectionSceneOnStartBehaviour>("_sceneSetter", setter);
            var trigger = Make<StartManuallyConditionBehaviour>();
            Make<SetPostConnectionSceneOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger }, "_postConnectionScene", "MainMenu");
            var connected = Make<ConnectionAdapterConnectionStateChangedConditionBehaviour>("_requiredConnectionState", Connected);
            Make<LoadPostConnectionSceneOnConditionBehaviour>("_startConditions", new AbstractActiveConditionBehaviour[] { connected });
            // MainMenu is registered so the load can finish, and finding the Menu object shows its
            // builder ran.
            EngineHost.RegisterScene("MainMenu", () => new GameObject("Menu"));
            EngineHost.RunFrame();
            Assert.Equal("Training", provider.NextScene);

            trigger.StartCondition();
            Sim.SIM_addToy(2, "FB-TEST", -40);
            Adapter.Connect();
            RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", "the post-connection scene");
            Assert.NotNull(GameObject.Find("Menu"));
        }

        [Fact]
        public void BluetoothOffDropsTheBandAndBluetoothOnReconnectsIt()
        {
            BuildCore();
            Make<RequestBluetoothStateOnStartBehaviour>();
            Make<RequestBluetoothStateOnAppUnbackgroundedBehaviour>();
            var isOn = Make<IsInBluetoothStatePassiveConditionBehaviour>("_expectedState", global::Connection.BluetoothState.On);
            var offReceived = Make<BluetoothStateReceivedActiveConditionBehaviour>("_expectedState", global::Connection.BluetoothState.Off);
            RunUntil(() => isOn.IsMet, "Bluetooth on");
            Sim.SIM_addToy(2, "FB-TEST", -40);
            Adapter.Connect();
            RunUntil(() => Adapter.ConnectionState == Connected, "the connection");

            // Bluetooth off is picked up when the app is unpaused and the unbackgrounded behaviour
            // asks for the state; the adapter then records Disconnected. Turning Bluetooth on the
            // same way brings the band back.
            Sim.SIM_setBluetooth(0);
            EngineHost.SetPaused(false);
            RunUntil(() => offReceived.IsMet && States.Count == 2, "Bluetooth off");
            Assert.False(isOn.IsMet);

            Sim.SIM_setBluetooth(1);
            EngineHost.SetPaused(false);
            RunUntil(() => States.Count == 3, "the reconnection");
            Assert.Equal(new[] { Connected, Disconnected, Connected }, States);
        }

        [Fact]
        public void TheGatesFollowAnAccidentalDrop()
        {
            ConnectedCore();
            // The gates, monitor and blackboard setter are made after the band connected, so the
            // monitor relays only the drop and the reconnect, two changes.
            var connected = Make<ForceBandConnectedConditionBehaviour>();
            var dropped = Make<AccidentalDisconnectActiveConditionBehaviour>();
            var droppedNow = Make<AccidentallyDisconnectedPassiveConditionBehaviour>();
            var monitor = Make<ForceBandConnectionStateMonitorBehaviour>("_connectionAdapter", Adapter);
            var relayed = 0;
            monitor.ConnectionStateChanged += (sender, e) => relayed++;
            var board = Make<Blackboard>();
            Add<SetBlackBoardBoolToCurrentForceBandConnectedState>(board.gameObject, "_blackBoard", board);
            EngineHost.RunFrame();
            Assert.True(connected.IsMet && board.GetValue<bool>("IsForcebandConnected"));

            Sim.SIM_dropConnection();
            RunUntil(() => dropped.IsMet, "the drop");
            // One frame after the active drop condition is met lets the passive condition and the
            // blackboard flag catch up; the same extra frame follows the reconnect.
            EngineHost.RunFrame();
            Assert.True(droppedNow.IsMet);
            Assert.False(connected.IsMet || board.GetValue<bool>("IsForcebandConnected"));
            RunUntil(() => Adapter.ConnectionState == Connected, "the reconnection");
            EngineHost.RunFrame();
            Assert.False(droppedNow.IsMet);
            Assert.Equal(2, relayed);
            Assert.True(board.GetValue<bool>("IsForcebandConnected"));
        }

        [Fact]
        public void TheDropAndSuccessModulesShowUnderTheirFactories()
        {
            ConnectedCore();
            var dropView = EngineHost.CreatePrefab("DropView");
            Add<AccidentalDisconnectModuleBehaviour>(dropView, "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var successView = EngineHost.CreatePrefab("SuccessView");
            Add<ConnectionSuccessfulModuleBehaviour>(successView, "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var dropFactory = Make<AccidentalDisconnectModuleFactoryBehaviour>("_viewPrefab", dropView.GetComponent<AccidentalDisconnectModuleBehaviour>());
            var successFactory = Make<ConnectionSuccessfulModuleFactoryBehaviour>("_viewPrefab", successView.GetComponent<ConnectionSuccessfulModuleBehaviour>());
            Make<ModulePresentationBehaviour>("_moduleFactoryBehaviour", dropFactory, "_startConditions", new AbstractActiveConditionBehaviour[] { Make<AccidentalDisconnectActiveConditionBehaviour>() });
            // The drop module shows on an accidental disconnect and the success module when the
            // state next turns Connected. The first connection happened before this condition
            // existed, so only the reconnect shows it.
            var reconnected = Make<ConnectionAdapterConnectionStateChangedConditionBehaviour>("_requiredConnectionState", Connected);
            Make<ModulePresentationBehaviour>("_moduleFactoryBehaviour", successFactory, "_startConditions", new AbstractActiveConditionBehaviour[] { reconnected });

            Sim.SIM_dropConnection();
            RunUntil(() => States.Count == 3, "the reconnection");

            // The shown drop module is parented under its factory's transform, and exactly one
            // module of each kind exists.
            Assert.Equal(dropFactory.transform, Object.FindObjectsOfType<AccidentalDisconnectModuleBehaviour>().Single().transform.parent);
            Assert.Single(Object.FindObjectsOfType<ConnectionSuccessfulModuleBehaviour>());
        }
    }
}
