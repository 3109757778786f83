/*
 * Tests how the connection policy behaviours steer the band and the robot. Covered are the
 * expected-state tracker and its timer, the required-connection flag, backgrounding, system modes,
 * the end of a firmware update, state conditions, and robot connection dialogs. Components get
 * their serialized fields as name and value pairs passed to Make or Add. Most tests advance the
 * engine with RunFrame, RunFrames or RunUntil so that Start and timed steps run. CountingConnector
 * lets the tracker's decisions be checked directly, without the engine.
 */
using System.Collections.Generic;
using AppFlow;
using AppFlow.Behaviours;
using Assets.Scripts.UI;
using Connection;
using Connection.Behaviours;
using ModulePresentationV2;
using Scripts.AppFlow.Behaviours;
using Scripts.AppFlow.Behaviours.Dialogs;
using Scripts.Connection;
using Sytavan;
using UnityEngine;
using Utilities;
using Xunit;

namespace Tests.Services
{
    public class ConnectionPolicyTests : EngineTest
    {
        [Fact]
        public void ExpectedStateConnectsOnReportAndDisconnectsWhenTheTimerRunsOut()
        {
            var adapter = CoreApp.Adapter();
            var tracker = Make<ExpectedConnectionStateTrackerBehaviour>();
            var button = Make<MonitorReportedBehaviour>();
            // Reporting the monitor sets the expected state to Connected.
            Make<SetExpectedConnectionStateOnMonitorReportedBehaviour>("_expectedConnectionState", ExpectedConnectionState.Connected, "_monitor", button);
            var changed = Make<ExpectedConnectionStateChangedConditionBehaviour>("_expectedConnectionStateTracker", tracker, "_expectedConnectionState", ExpectedConnectionState.Connected);
            var met = 0;
            changed.Met += (sender, e) => met++;

            // Two reports set the same state twice, yet the condition is met only once: it fires
            // on a change of expected state, not on each set.
            button.Report();
            button.Report();
            RunUntil(() => adapter.ConnectionState == ConnectionState.Connected, "the band to connect");
            Assert.Equal(1, met);

            // In the editor the timer always expects Disconnected, whatever the scene asks.
            var timer = Make<TimerBehaviour>();
            // The timer's delay is one second, and the scene asks for Connected.
            Make<SetExpectedConnectionStateOnTimerExpiredBehaviour>("_timer", timer, "_delayInSeconds", 1f, "_expectedConnectionState", ExpectedConnectionState.Connected);
            // After 45 frames the timer has not yet changed the band's state.
            EngineHost.RunFrames(45);
            Assert.Equal(ConnectionState.Connected, adapter.ConnectionState);
            RunUntil(() => adapter.ConnectionState == ConnectionState.Disconnected, "the editor's timer to disconnect the band");
            // The tracker itself now expects Disconnected, not only the adapter's state.
            Assert.Equal(ExpectedConnectionState.Disconnected, tracker.CurrentExpectedConnectionState);
        }

        /// <summary>
        /// Each row sets the state twice. Connected without force calls Connect once and with force
        /// twice, while NoPreference never calls it even when forced. Disconnect is called in no
        /// row.
        /// </summary>
        [Theory]
        [InlineData(ExpectedConnectionState.Connected, false, 1)]
        [InlineData(ExpectedConnectionState.Connected, true, 2)]
        [InlineData(ExpectedConnectionState.NoPreference, true, 0)]
        public void SettingTheSameStateAgainCallsTheConnectorOnlyWhenForced(ExpectedConnectionState state, bool force, int connects)
        {
            var connector = new CountingConnector();
            var tracker = new ExpectedConnectionStateTracker(connector);

            // The first set is a change from the tracker's initial state; for Connected it calls
            // Connect.
            tracker.SetExpectedConnectionState(state);
            tracker.SetExpectedConnectionState(state, force);

            Assert.Equal(connects, connector.Connects);
            Assert.Equal(0, connector.Disconnects);
        }

        [Fact]
        public void RequiredConnectionFlagFollowsStartThenTheCondition()
        {
            Make<RequiredConnectionStateProviderBehaviour>();
            Make<SetRequiredConnectionStateOnStartBehaviour>("_connectionRequired", true);
            var required = Make<ConnectionRequiredPassiveConditionBehaviour>();
            var leave = Make<MonitorReportedBehaviour>();
            var left = Make<MonitorReportedActiveConditionBehaviour>("_monitor", leave);
            Make<SetRequiredConnectionStateOnConditionBehaviour>("_connectionRequired", false, "_conditions", new ConditionsV2.AbstractActiveConditionBehaviour[] { left });

            // One frame runs Start, which sets the required flag to true.
            EngineHost.RunFrame();
            Assert.True(required.IsMet);

            // Reporting meets the active condition, which clears the required flag at once, with
            // no frame run.
            leave.Report();
            Assert.False(required.IsMet);
        }

        [Fact]
        public void BackgroundingStopsStreamingAndComingBackRestartsItAndReports()
        {
            var adapter = CoreApp.ConnectedBand();
            var streaming = CoreApp.Add<ForceBandStreamingAdapterBehaviour>();
            // Accel is the data the band should stream again once the app comes back.
            streaming.AddFlag(SensorControl.SensorDataType.Accel);
            Make<ExpectedConnectionStateTrackerBehaviour>().SetExpectedConnectionState(ExpectedConnectionState.Connected);
            Make<DisconnectForceBandOnAppBackgroundedBehaviour>();
            Make<ConnectForceBandOnAppUnbackgroundedBehaviour>("_isStreaming", true);
            var resumed = Make<AppUnbackgroundedMonitorReporterBehaviour>();
            var reports = 0;
            resumed.Reported += (sender, e) => reports++;
            // One frame lets the behaviours set up before the pause is simulated.
            EngineHost.RunFrame();

            // Pausing acts as backgrounding: the sensor request becomes req=none, and the resume
            // monitor does not report.
            EngineHost.SetPaused(true);
            Assert.Contains("req=none;", Sim.LastReceived("sensor"));
            Assert.Equal(0, reports);

            // Unpausing restores req=accel from the kept flag and reports once. The band stays
            // connected throughout.
            EngineHost.SetPaused(false);
            Assert.Contains("req=accel;", Sim.LastReceived("sensor"));
            Assert.Equal(1, reports);
            Assert.Equal(ConnectionState.Connected, adapter.ConnectionState);
        }

        [Fact]
        public void ModeIsSetWhenTheBandConnectsAndWhenTheSceneObjectGoes()
        {
            var adapter = CoreApp.Adapter();
            Make<SetForceBandModeOnConnectedBehaviour>("_systemMode", ForceBandToy.SystemMode.CombatTraining);
            var leaving = Make<SetForceBandModeOnDestroyBehaviour>("_systemMode", ForceBandToy.SystemMode.Idle);

            adapter.Connect();
            // The combat training mode is sent only once the band has connected.
            RunUntil(() => Sim.Get("mode") == "combattraining", "the band to enter combat training");

            // Destroying the object that carries the behaviour sends the idle mode.
            Object.Destroy(leaving.gameObject);
            RunUntil(() => Sim.Get("mode") == "idle", "the band to go idle");
        }

        [Fact]
        public void FinishedFirmwareUpdateAsksTheAdapterToLookForTheBandAgain()
        {
            CoreApp.ConnectedBand();
            var updater = CoreApp.Add<ForceBandFirmwareUpdaterBehaviour>();
            Make<ConnectForceBandOnFirmwareUpdateCompleteBehaviour>();
            EngineHost.RunFrame();
            var complete = false;
            updater.FirmwareUpdateComplete += (sender, e) => complete = true;

            updater.CachedFirmwareFilepath = "firmware.bin";
            updater.StartFirmwareUpdate();
            RunUntil(() => complete, "the update to complete");

            // After the update completes, the behaviour made here gets the adapter scanning again,
            // seen as scanning=1.
            RunUntil(() => Sim.Get("scanning") == "1", "a new scan for the band");
        }

        [Fact]
        public void ConnectionConditionsMeetOnTheBandsStateChanges()
        {
            var adapter = CoreApp.Adapter();
            var connected = Make<ConnectionAdapterConnectionStateChangedConditionBehaviour>("_requiredConnectionState", ConnectionState.Connected);
            // Reversed, this condition is met when the band leaves the Connected state.
            var notConnected = Make<ForceBandConnectionActiveConditionBehaviour>("_expectedState", ConnectionState.Connected, "_reverseCondition", true);
            var met = new List<string>();
            connected.Met += (sender, e) => met.Add("connected");
            notConnected.Met += (sender, e) => met.Add("not connected");

            adapter.Connect();
            RunUntil(() => met.Count == 1, "the connected condition");
            Sim.SIM_dropConnection();
            RunUntil(() => met.Count == 2, "the reversed condition");

            // The order shows that the plain condition meets on connect and the reversed one on
            // the drop.
            Assert.Equal(new[] { "connected", "not connected" }, met);
        }

        [Fact]
        public void RobotDialogConnectsTheMockRobotOnTheSecondTry()
        {
            var robot = Make<MockRobotConnectionBehaviour>();
            // The dialog is built from a prefab, and Show creates a live copy. That copy is found
            // with FindObjectOfType, and its own condition component is read rather than
            // isConnected on the prefab.
            var prefab = EngineHost.CreatePrefab("ConnectRobotDialog");
            var isConnected = Add<RobotConnectionPassiveConditionBehaviour>(prefab, "_expectedState", ConnectionState.Connected);
            var dialogPrefab = Add<ConnectRobotModuleBehaviour>(prefab, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0],
                "_passiveConditions", new List<RobotConnectionPassiveConditionBehaviour> { isConnected });
            var factory = Make<ConnectRobotModuleFactoryBehaviour>("_viewPrefab", dialogPrefab, "_robotConnection", robot);
            var reported = Make<RobotConnectedConditionBehaviour>("_robotReporter", robot);
            var reports = 0;
            reported.Met += (sender, e) => reports++;

            factory.Show();
            var dialog = Object.FindObjectOfType<ConnectRobotModuleBehaviour>();
            var condition = dialog.GetComponent<RobotConnectionPassiveConditionBehaviour>();
            dialog.ConnectToRobot();
            // The mock robot does not connect on the first try, only on the second.
            Assert.False(condition.IsMet);
            dialog.ConnectToRobot();

            Assert.True(condition.IsMet);
            Assert.Equal(ConnectionState.Connected, robot.State);
            // The reporter's condition is met on each of the two tries, giving 2.
            Assert.Equal(2, reports);
        }

        [Fact]
        public void LetBB8ConnectAsksTheRobotThreeSecondsAfterTheCondition()
        {
            var robot = Make<MockRobotConnectionBehaviour>();
            var go = Make<MonitorReportedBehaviour>();
            var start = Make<MonitorReportedActiveConditionBehaviour>("_monitor", go);
            Make<LetBB8ConnectBehaviour>("_robotConnection", robot, "_startConnectCondition", start);
            var changes = 0;
            robot.ConnectionStateChanged += (sender, e) => changes++;
            // One frame lets the behaviour subscribe to its start condition before the monitor
            // reports.
            EngineHost.RunFrame();

            go.Report();
            // 140 frames fall short of the three-second wait and 20 more pass it, so the state
            // changes exactly once.
            EngineHost.RunFrames(140);
            Assert.Equal(0, changes);
            EngineHost.RunFrames(20);
            Assert.Equal(1, changes);
        }

        /// <summary>
        /// Counts Connect and Disconnect calls so the tracker's choices can be checked; Reconnect,
        /// StopScanning and Cleanup do nothing.
        /// </summary>
        private sealed class CountingConnector : IConnectable
        {
            public int Connects;
            public int Disconnects;

            public void Connect()
            {
                Connects++;
            }

            public void Disconnect()
            {
                Disconnects++;
            }

            public void Reconnect()
            {
            }

            public void StopScanning()
            {
            }

            public void Cleanup()
            {
            }
        }
    }
}
