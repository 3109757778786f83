/*
 * Tests the band commands and events against the simulated band. The commands cover app-control
 * mode with its LED, haptic, sound and volume commands, and the return to the menu. The events
 * cover battery and USB states, button presses, gestures and the peer link state. Each test
 * connects the core first, attaches the adapter it needs, drives the band through Sim switches or
 * direct calls and waits with RunUntil for the reply. Trigger gives a condition the test starts by
 * hand to fire behaviours that wait on conditions.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using Connection;
using Connection.Behaviours;
using ConditionsV2;
using Scripts.Connection;
using Sytavan;
using UnityEngine;
using Xunit;

namespace Tests.BandFeatures
{
    public class BandCommandTests : BandTest
    {
        [Fact]
        public void AppControlCommandsSwitchTheBandToAppControlThenReachIt()
        {
            ConnectedCore();
            var appMode = Make<ForceBandAppModeAdapterBehaviour>();
            var trigger = Trigger();
            // The haptic behaviour fires when the manual trigger starts, looping the long buzz
            // twice.
            Make<PlayHapticOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger },
                "_hapticPattern", ForceBandToy.HapticPatternType.LongBuzz, "_loopTimes", (ushort)2);
            byte? set = null, read = null;
            appMode.AudioVolumeSet += (sender, e) => set = e.Volume;
            appMode.AudioVolumeReceived += (sender, e) => read = e.Volume;

            // The first app-control command switches the band out of the menu before it is sent.
            appMode.SetLED(new Color(1f, 0.5f, 0f, 1f));
            Assert.Equal("appcontrol", Sim.Get("mode"));
            trigger.StartCondition();
            appMode.PlayAudioFile(42, ForceBandToy.AudioPlaybackMode.AfterCurrent);
            appMode.SetAudioVolume(40);
            appMode.ReadAudioVolume();
            // The read is sent last, so once its reply arrives the earlier commands have reached
            // the band.
            RunUntil(() => read != null, "the volume reply");

            // Colour channels are scaled to 0–255 and rounded: 0.5 × 255 = 127.5 shows as 128.
            Assert.Equal("255,128,0", Sim.Get("rgb"));
            Assert.Equal("longbuzz", Sim.Get("haptic"));
            Assert.Equal("42", Sim.Get("sec"));
            Assert.Equal((byte)40, set);
            Assert.Equal((byte)40, read);
            appMode.GoBackToMenu();
            Assert.Equal("menu", Sim.Get("mode"));
            // Two play-mode changes in all: one into app control for the first command, and one
            // back to the menu. The later commands add none.
            Assert.Equal(2, Sim.SIM_receivedCount("setplaymode"));
        }

        [Fact]
        public void BatteryAndUsbStatesAreReportedFromRepliesAndFromBandChanges()
        {
            ConnectedCore();
            var battery = Make<ForceBandBatteryStatusProviderBehaviour>();
            var trigger = Trigger();
            Make<RequestBatteryStateOnConditionBehaviour>("_conditions", new AbstractActiveConditionBehaviour[] { trigger });
            var plugged = Make<USBStateReportedActiveConditionBehaviour>("_expectedState", ForceBandUSBState.Connected);
            var pluggedIn = false;
            plugged.Met += (sender, e) => pluggedIn = true;
            Make<RequestUSBStateOnIntervalBehaviour>("_intervalInSeconds", 0.5f);
            var reports = new List<BatteryStateReportedEventArgs>();
            battery.BatteryStateReported += (sender, e) => reports.Add(e);

            // The first report answers the request made through the trigger.
            Sim.SIM_set("battstate", "charging");
            trigger.StartCondition();
            RunUntil(() => reports.Count == 1, "the battery reply");
            // The second report comes from the band changing state by itself, with no new request.
            Sim.SIM_set("battstate", "crit");
            RunUntil(() => reports.Count == 2, "the battery change");
            Assert.Equal(ForceBandBatteryState.Charging, reports[0].NewState);
            Assert.Equal(ForceBandBatteryState.Critical, reports[1].NewState);

            // Thirty frames of polling while unplugged must not meet the plugged-in condition.
            EngineHost.RunFrames(30);
            Assert.False(pluggedIn);
            Sim.SIM_set("usbstate", "con");
            // The 0.5 second USB poll must pick up the change without any event from the band.
            RunUntil(() => pluggedIn, "the USB poll to see the plug");
        }

        [Fact]
        public void ButtonPressesArriveWhenTheAdapterComesAfterTheBandConnected()
        {
            ConnectedCore();
            // The adapter is created after the band is already connected, yet it must still
            // receive presses.
            var buttons = Make<ForceBandButtonPressAdapterBehaviour>();
            var presses = new List<ForceBandToy.ButtonEventType>();
            buttons.ButtonPressReceived += (sender, e) => presses.Add(e.ButtonEventType);
            EngineHost.RunFrame();

            Sim.SIM_pressButton("click");
            Sim.SIM_pressButton("longhold");
            RunUntil(() => presses.Count == 2, "the button events");
            Assert.Equal(new[] { ForceBandToy.ButtonEventType.Click, ForceBandToy.ButtonEventType.LongHold }, presses);
        }

        [Fact]
        public void GesturesAreTranslatedOnceListeningStarts()
        {
            var core = ConnectedCore();
            var gestures = Make<ForceBandGestureAdapterBehaviour>("_connectionAdapter", core, "_startListeningOnStart", false);
            Make<StartGestureListeningOnStartBehaviour>();
            var received = new List<GestureType>();
            gestures.GestureReceived += (sender, e) => received.Add(e.Gesture);
            // This gesture is sent before the listening behaviour's Start has run, so it must be
            // dropped rather than queued.
            Sim.SIM_gesture("forcepush");
            EngineHost.RunFrames(5);
            Assert.Empty(received);

            Sim.SIM_gesture("forcepull");
            Sim.SIM_gesture("handdropped");
            RunUntil(() => received.Count == 2, "the gestures");
            // A dropped hand is reported as ForceStop.
            Assert.Equal(new[] { GestureType.ForcePull, GestureType.ForceStop }, received);
        }

        [Fact]
        public void ThePeerLinkStateIsTrackedAndMeetsItsConditions()
        {
            ConnectedCore();
            var peer = Make<ForceBandPeerConnectionAdapterBehaviour>();
            var connected = Make<PeerConnectionStateChangedActiveConditionBehaviour>("_expectedConnectionState", PeerConnectionState.Connected);
            var isConnected = Make<IsInPeerConnectionStatePassiveConditionBehaviour>("_peerConnectionAdapter", peer,
                "_expectedConnectionState", PeerConnectionState.Connected);
            var met = 0;
            connected.Met += (sender, e) => met++;
            EngineHost.RunFrame();

            Sim.SIM_set("peer", "connecting");
            RunUntil(() => peer.CurrentState == PeerConnectionState.Connecting, "connecting");
            // Reaching Connecting must neither fire the Connected condition nor meet the passive
            // one.
            Assert.Equal(0, met);
            Assert.False(isConnected.IsMet);
            Sim.SIM_set("peer", "connected");
            RunUntil(() => met == 1, "the connected condition");
            // The active condition fires once on the change, and the passive one reads the
            // adapter's current state.
            Assert.True(isConnected.IsMet);
        }
    }
}
