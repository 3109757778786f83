/*
 * Drives a simulated band through ForceBandToy and checks what comes back: typed responses to raw
 * and typed requests, asynchronous messages that reach only the toy they concern, event streams
 * that stop when switched off, and sensor samples at the requested interval. ListenedBand connects
 * a band and collects every response and message it raises into the two lists, and Answer then
 * waits for one response type.
 */
using System.Collections.Generic;
using System.Linq;
using Sytavan;
using UnityEngine;
using Xunit;
using static Sytavan.ForceBandToy;

namespace Tests.Sdk
{
    public class ForceBandToyTests : EngineTest
    {
        /// <summary>
        /// Both lists gather everything the band raises for the whole test. Only Answer clears
        /// _responses.
        /// </summary>
        private readonly List<Response> _responses = new List<Response>();
        private readonly List<AsyncMessage> _messages = new List<AsyncMessage>();

        private ForceBandToy ListenedBand(string name = "FB-TEST")
        {
            var band = ConnectBand(name);
            band.ReceivedResponse += (sender, e) => _responses.Add(e.Response);
            band.ReceivedAsyncMessage += (sender, e) => _messages.Add(e.AsyncMessage);
            return band;
        }

        private Response Answer(Response.ResponseType type)
        {
            // Clearing first means only a response arriving during this wait counts, so a matching
            // one from an earlier request is not returned. If several of that type arrive, the
            // last one is returned.
            _responses.Clear();
            RunUntil(() => _responses.Any(r => r.Type == type), type.ToString());
            return _responses.Last(r => r.Type == type);
        }

        [Fact]
        public void RawSistrsComeBackAsTypedResponsesAndAsyncMessagesForThatToyOnly()
        {
            var band = ListenedBand("FB-ONE");
            // A second band is connected to show that its handler gets no message for the first
            // band's button press.
            var other = ConnectBand("FB-TWO");
            var otherMessages = 0;
            other.ReceivedAsyncMessage += (sender, e) => otherMessages++;

            Sim.SIM_set("addr", "AA:BB:CC:DD:EE:FF");
            // A raw sistr sent through the band returns a non-negative result and is answered as a
            // typed GetMACAddress response.
            Assert.True(band.SendSistr("c:getmacaddr()") >= 0);
            Assert.Equal("AA:BB:CC:DD:EE:FF", Answer(Response.ResponseType.GetMACAddress).Data["addr"]);

            band.ButtonEventsEnabled = true;
            Sim.SIM_pressButton("click");
            RunUntil(() => _messages.Any(m => m.Type == AsyncMessage.AsyncMessageType.Button), "the button event");
            Assert.Equal("click", _messages.Single(m => m.Type == AsyncMessage.AsyncMessageType.Button).Data["type"]);
            Assert.Equal(0, otherMessages);
        }

        [Fact]
        public void CommandsChangeTheBandsStateAndQueriesAnswerFromIt()
        {
            var band = ListenedBand();

            // Each setter is followed by its read, so the answer shows the band's new state.
            band.SetAudioVolume(5);
            band.ReadAudioVolume();
            Assert.Equal("5", Answer(Response.ResponseType.GetAudioVolume).Data["vol"]);

            band.SetCurrentWeapon(Weapon.Rensaber);
            band.ReadCurrentWeapon();
            Assert.Equal("rensaber", Answer(Response.ResponseType.GetCurrentWeapon).Data["weap"]);

            band.SetEnabledWeaponMask(new List<Weapon> { Weapon.Saber, Weapon.Blaster }, Weapon.Saber);
            band.GetEnabledWeaponMask();
            Assert.Equal("saber,blaster", Answer(Response.ResponseType.GetEnabledWeaponMask).Data["mask"]);

            band.SetPlayUnlockModes(new List<PlayMode> { PlayMode.CombatTraining, PlayMode.ForceAwareness });
            band.ReadPlayUnlockModeMask();
            Assert.Equal("combattraining,forceawareness", Answer(Response.ResponseType.GetPlayUnlockModes).Data["mask"]);

            // Rare holocrons start at 3 in the simulator, so one decrement reads back as 2.
            Sim.SIM_set("rare", "3");
            band.DecrementHolocronCount(HolocronType.Rare);
            band.ReadHoloCounts();
            Assert.Equal("2", Answer(Response.ResponseType.GetHoloCounts).Data["rare"]);

            Sim.SIM_set("battstate", "low");
            band.ReadBatteryState();
            Assert.Equal("low", Answer(Response.ResponseType.GetBatteryState).Data["state"]);

            Sim.SIM_set("usbstate", "con");
            band.ReadUSBState();
            Assert.Equal("con", Answer(Response.ResponseType.GetUSBState).Data["state"]);

            band.ReadPeerConnectionState();
            // Only the arrival of this answer is checked, not its data.
            Answer(Response.ResponseType.GetPeerConnectionState);

            // These commands are checked by reading the simulator's stored mode, colour and haptic
            // values directly.
            band.Mode = SystemMode.AppControl;
            band.SetLED(1, 2, 3);
            band.PlayHapticPattern(HapticPatternType.LongBuzz, 2);
            Assert.Equal("appcontrol", Sim.Get("mode"));
            Assert.Equal("1,2,3", Sim.Get("rgb"));
            Assert.Equal("longbuzz", Sim.Get("haptic"));
        }

        [Fact]
        public void EnabledEventsArriveTypedUntilTheyAreSwitchedOff()
        {
            var band = ListenedBand();
            band.SystemModeChangedEventsEnabled = true;
            band.GestureEventsEnabled = true;

            Sim.SIM_gesture("forcepush");
            Sim.SIM_set("mode", "combattraining");
            RunUntil(() => _messages.Any(m => m.Type == AsyncMessage.AsyncMessageType.Gesture)
                && _messages.Any(m => m.Type == AsyncMessage.AsyncMessageType.SystemModeUpdate), "the band's events");
            Assert.Equal("forcepush", _messages.First(m => m.Type == AsyncMessage.AsyncMessageType.Gesture).Data["type"]);
            Assert.Equal("combattraining", _messages.First(m => m.Type == AsyncMessage.AsyncMessageType.SystemModeUpdate).Data["new"]);

            band.GestureEventsEnabled = false;
            // RunUntil with a condition that never holds runs out its whole time. Here that lets
            // the switch-off reach the band before the list is cleared.
            EngineHost.RunUntil(() => false, 0.05f);
            _messages.Clear();
            Sim.SIM_gesture("forcepull");
            // A gesture made while gesture events are off must raise no message during the next
            // 0.1.
            EngineHost.RunUntil(() => false, 0.1f);
            Assert.Empty(_messages);
        }

        [Fact]
        public void SensorSamplesArriveTypedAtTheAskedIntervalUntilDisabled()
        {
            var band = ListenedBand();
            var samples = new List<SensorControl.SensorDataReceivedEventArgs>();
            band.SensorControl.SensorDataReceieved += (sender, e) => samples.Add(e);
            band.SensorControl.Interval = 20;
            band.SensorControl.EnableSensors(new[] { SensorControl.SensorDataType.Quaternion, SensorControl.SensorDataType.GestureAccel });
            // The request lists the data types by their wire names, followed by the interval of 20
            // and a count of 0.
            Assert.Equal("c:sensor(req=orientQuat,gestAccel;interval=20;count=0;)", Sim.LastReceived("sensor"));

            RunUntil(() => samples.Count >= 3, "three samples");
            Assert.NotNull(samples[0].GetSensorData<QuaternionSensorData>());
            Assert.NotNull(samples[0].GetSensorData<GestureAccelSensorData>());
            // A sample carries only the enabled types, so asking it for gyro data gives null.
            Assert.Null(samples[0].GetSensorData<GyroSensorData>());

            band.SensorControl.DisableAllSensors();
            Assert.Equal("c:sensor(req=none;interval=20;count=0;)", Sim.LastReceived("sensor"));
            // The first wait lets samples already on their way arrive. The count must then stay
            // the same over the next 0.15.
            EngineHost.RunUntil(() => false, 0.05f);
            var count = samples.Count;
            EngineHost.RunUntil(() => false, 0.15f);
            Assert.Equal(count, samples.Count);
        }
    }
}
