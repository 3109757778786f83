/*
 * Tests that call NodeCanvas tasks directly, as a graph would tick them, against components built
 * with Make and the simulated band. Action tasks are expected to return Running until their event
 * has happened and Success afterwards, so they are polled each frame inside RunUntil; condition
 * tasks are checked the same way. The tests cover finding, connecting and releasing the saved
 * band, the forced proximity scan and its reset, the one-shot corrupt-band report, Bluetooth
 * state, location services per platform and the firmware checker's verdicts.
 */
using System.Collections.Generic;
using System.IO;
using AppFlow;
using AppFlow.Behaviours;
using BehaviorTreeTasks;
using Connection.Behaviours;
using NodeCanvas;
using NodeCanvas.Framework;
using Servers;
using UnityEngine;
using Xunit;
using static Scripts.Connection.ConnectionState;
using static Sytavan.ForceBandToy;
using BluetoothState = global::Connection.BluetoothState;
using PeerConnectionState = global::Connection.PeerConnectionState;

namespace Tests.Connection
{
    /// <summary>The graph tasks for the band's connection, Bluetooth and firmware, run as a graph runs them.</summary>
    public class TaskTests : ConnectionTest
    {
        /// <summary>
        /// Requires Success on the first call, so it suits only tasks that finish at once; waiting
        /// tasks are polled instead.
        /// </summary>
        private static void Run(ActionTask task)
        {
            Assert.Equal(Status.Success, task.ExecuteAction(null, null));
        }

        private static bool Check(ConditionTask task)
        {
            // No agent or blackboard is passed; the tasks here take their settings from fields set
            // in their initializers.
            return task.CheckCondition(null, null);
        }

        [Fact]
        public void TheConnectionTasksFindPairAndReleaseTheSavedBand()
        {
            // The name given here is the saved band: FB-OTHER is found first but is not treated as
            // mine, while FB-MINE is.
            BuildCore("FB-MINE");
            Make<ExpectedConnectionStateTrackerBehaviour>();
            Make<ForceBandSystemModeChangeAdapterBehaviour>();
            Make<ForceBandPeerConnectionAdapterBehaviour>();
            Sim.SIM_addToy(2, "FB-OTHER", -40);
            var anyFound = new OnToyDiscoveredActionTask();
            var mineFound = new OnDiscoveredToyIsMyForceBandActionTask();
            var mine = new OnDiscoveredToyIsMyForceBandConditionTask();
            // Both waiting actions are made before any scan, so their first call reports Running
            // and later calls see discoveries as they arrive.
            Assert.Equal(Status.Running, anyFound.ExecuteAction(null, null));
            Assert.Equal(Status.Running, mineFound.ExecuteAction(null, null));
            Assert.False(Check(mine));

            // Discovery without connecting, so the band is found yet still Disconnected when
            // checked after the scan stops.
            Run(new SetConnectionOnDiscoveryActionTask { _connectOnDiscovery = false });
            Run(new ConnectForceBandActionTask());
            // FB-OTHER alone is enough for the any-band action, while the my-band condition stays
            // false until FB-MINE appears.
            RunUntil(() => anyFound.ExecuteAction(null, null) == Status.Success, "a band to be found");
            Assert.False(Check(mine));
            // A weaker signal of -80 is still matched as mine, so this path does not depend on
            // proximity.
            Sim.SIM_addToy(2, "FB-MINE", -80);
            RunUntil(() => mineFound.ExecuteAction(null, null) == Status.Success, "my band to be found");
            RunUntil(() => Check(mine), "the condition on my band");
            Run(new StopScanningActionTask());
            Assert.True(Check(new HasMyForceBandConditionTask()) && Check(new ForceBandConnectionStateConditionTask { _expectedState = Disconnected }));

            // Made while disconnected, so it reports Running; after connecting, a fresh instance
            // also succeeds on its first call, so it reads the current state, not only a change.
            var connected = new ForceBandConnectedActionTask();
            Assert.Equal(Status.Running, connected.ExecuteAction(null, null));
            Run(new SetConnectionOnDiscoveryActionTask { _connectOnDiscovery = true });
            Run(new SetExpectedConnectionStateActionTask { _expectedConnectionState = ExpectedConnectionState.Connected });
            RunUntil(() => connected.ExecuteAction(null, null) == Status.Success, "the connection");
            Assert.Equal(Status.Success, new ForceBandConnectedActionTask().ExecuteAction(null, null));
            Assert.True(Check(new IsMyForceBandConnectedConditionTask { _expectedState = Connected }) && Check(new IsForceBandConnectedConditionTask { _expectedState = Connected }));

            Run(new SetForceBandModeActionTask { _systemMode = SystemMode.CombatTraining });
            RunUntil(() => Check(new IsForceBandModeConditionTask { _expectedMode = SystemMode.CombatTraining }), "the mode");
            Sim.SIM_set("peer", "connected");
            RunUntil(() => Check(new IsForceBandPeerConnectionConditionTask { _expectedState = PeerConnectionState.Connected }), "the robot link");

            Run(new DisconnectForceBandActionTask());
            RunUntil(() => Check(new ForceBandConnectionStateConditionTask { _expectedState = Disconnected }), "the disconnect");
        }

        [Fact]
        public void TheScannerTasksForceAProximityScanAndResetItToTheSavedBand()
        {
            BuildCore("FB-OLD");
            // The filter provider gets the saved-name manager so it can build the prefix filter
            // expected after the reset.
            Add<ForceBandScannerFilterProviderBehaviour>(Core, "_namePrefManager", Names);
            var forcer = Make<TemporaryProximityScanForcerBehaviour>();
            Make<UpdateScannerFilterOnForceBandNameChangeBehaviour>("_connectionAdapter", Adapter, "_namePrefManager", Names);
            EngineHost.RunFrame();
            Sim.SIM_addToy(2, "FB-NEW", -40);

            // Forcing proximity sets a filter with threshold -50; FB-NEW at -40 passes it, so it
            // connects despite not being the saved band.
            Run(new ForceProximityScannerActionTask { _proximityScanForcer = forcer });
            Run(new SetProximityOverrideActionTask { EnableProximityOverride = true });
            Run(new ConnectForceBandActionTask());
            Assert.Equal("b:settoyfilter(name=proximity;threshold=-50;)", Sim.LastReceived("settoyfilter"));
            RunUntil(() => Adapter.ConnectionState == Connected, "the band close by");

            // The reset goes back to a prefix filter on the saved name FB-OLD.
            Run(new ResetForcedScannerFilterActionTask { ShouldConnectPostReset = true });
            Assert.Equal("b:settoyfilter(name=prefix;prefixes=FB-OLD;)", Sim.LastReceived("settoyfilter"));
        }

        [Fact]
        public void TheCorruptBandTaskIsTrueOnceAfterTheReport()
        {
            BuildCore();
            var corrupted = new OnToyCorruptedConditionTask();
            Assert.False(Check(corrupted));
            Sim.SIM_addToy(2, "FB-TEST", -40);
            // The test expects this connect result to lead to a corrupt-band report instead of a
            // connection.
            Sim.SIM_setConnectResult("FB-TEST", 5);
            Adapter.Connect();

            RunUntil(() => Check(corrupted), "the corrupt band");
            // Checking again right after returns false, so the condition consumes the report and
            // holds only once per report.
            Assert.False(Check(corrupted));
        }

        [Fact]
        public void TheBluetoothTasksWaitForAndCheckTheState()
        {
            BuildCore();
            var turnedOn = new BluetoothStateChangedActionTask { _expectedState = BluetoothState.On };
            Assert.Equal(Status.Running, turnedOn.ExecuteAction(null, null));
            // Before any request the tracked state is Off.
            Assert.True(Check(new IsInBluetoothStateConditionTask { _expectedState = BluetoothState.Off }));

            Bluetooth.RequestBluetoothState();
            RunUntil(() => turnedOn.ExecuteAction(null, null) == Status.Success, "Bluetooth on");
            Assert.True(Check(new IsInBluetoothStateConditionTask { _expectedState = BluetoothState.On }));
        }

        /// <summary>
        /// Android is true even with location services off; on iPhone the result follows the
        /// setting.
        /// </summary>
        [Theory]
        [InlineData(RuntimePlatform.Android, false, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, false, false)]
        [InlineData(RuntimePlatform.IPhonePlayer, true, true)]
        public void LocationServicesOnlyMatterOnIOS(RuntimePlatform platform, bool enabled, bool expected)
        {
            EngineHost.SetPlatform(platform);
            EngineHost.SetLocationServicesEnabled(enabled);
            Assert.Equal(expected, Check(new LocationServicesEnabledConditionTask()));
        }

        [Fact]
        public void TheFirmwareTasksLatchTheCheckersVerdictAndCacheTheFile()
        {
            using (var server = new FirmwareServer())
            {
                ConnectedCore();
                var updater = Make<ForceBandFirmwareUpdaterBehaviour>();
                var web = Make<ForceBandFirmwareInternetProviderBehaviour>("_url", server.CurrentUrl, "_timeoutForSeconds", 30f);
                // Bundled version 1.5.0 is compared with what the band reports; the file name is
                // used for the cached path.
                var checker = Make<CheckForceBandFirmwareBehaviour>("_bundledFirmwareVersion", "1.5.0", "_bundledFirmwareVersionFilename", "ForceBandFirmware_1.5.0.zip", "_firmwareInternetProvider", web);
                var needsUpdate = new FirmwareNeedsUpdateConditionTask { _firmwareChecker = checker };
                var versionOkay = new FirmwareVersionOkayConditionTask { _firmwareChecker = checker };
                // Before any check neither verdict holds.
                Assert.False(Check(needsUpdate) || Check(versionOkay));

                checker.CheckFirmware();
                RunUntil(() => Check(needsUpdate), "the verdict");
                // The cached path points at the bundled file in streaming assets.
                Assert.Equal(Path.Combine(Application.streamingAssetsPath, "ForceBandFirmware_1.5.0.zip"), updater.CachedFirmwareFilepath);

                Sim.SIM_set("vers", "1.5.0");
                checker.CheckFirmware();
                RunUntil(() => Check(versionOkay), "the second verdict");
                // After the band reports 1.5.0 the okay verdict holds, yet the earlier
                // needs-update verdict still holds: each verdict stays set once reached.
                Assert.True(Check(needsUpdate));
            }
        }
    }
}
