/*
 * Exercises the streaming adapter, and the acceleration, rotation and roll-command adapters built
 * on it, against the simulated band. The streaming adapter turns its added sensor flags and update
 * rate into sensor requests. The other adapters convert the band's samples into Unity's axes and
 * raise events. RawSamples listens to the same band messages and parses the values as sent, so
 * each test can compare a converted sample with its raw one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using UnityEngine;
using Xunit;
using ConnectionState = Scripts.Connection.ConnectionState;

namespace Tests.BandFeatures
{
    public class StreamingTests : BandTest
    {
        /// <summary>The band's own sensor values, as sent, for the key.</summary>
        private static List<float[]> RawSamples(ForceBandConnectionAdapterBehaviour core, string key)
        {
            var samples = new List<float[]>();
            // The handler is attached to the toy connected at call time and fills the returned
            // list as messages arrive, so callers must run frames before reading it. Values are
            // split on commas and parsed with the invariant culture.
            core.ForceBandToy.ReceivedAsyncMessage += (sender, e) =>
            {
                string value;
                if (e.AsyncMessage.Data.TryGetValue(key, out value))
                {
                    samples.Add(value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray());
                }
            };
            return samples;
        }

        [Fact]
        public void StreamingSendsTheAddedSensorsAndStartsAgainAfterAReconnect()
        {
            var core = ConnectedCore();
            // Update rate 40 and the Quaternion flag become req=orientQuat;interval=40; in the
            // first sensor request.
            var streaming = Make<ForceBandStreamingAdapterBehaviour>("_updateRate", 40);
            streaming.AddFlag(SensorControl.SensorDataType.Quaternion);
            var initiator = Make<InitiateStreamingOnStartBehaviour>();
            EngineHost.RunFrame();
            Assert.Contains("req=orientQuat;interval=40;", Sim.LastReceived("sensor"));

            // The count taken before the drop shows that a new sensor request followed the
            // reconnect, still asking for orientQuat.
            var sent = Sim.SIM_receivedCount("sensor");
            Sim.SIM_dropConnection();
            RunUntil(() => core.ConnectionState == ConnectionState.Disconnected, "the drop");
            RunUntil(() => core.ConnectionState == ConnectionState.Connected, "the reconnect");
            Assert.True(Sim.SIM_receivedCount("sensor") > sent);
            Assert.Contains("req=orientQuat", Sim.LastReceived("sensor"));

            // Destroying the initiator's object sends req=none; within one frame, which stops the
            // stream.
            UnityEngine.Object.Destroy(initiator.gameObject);
            EngineHost.RunFrame();
            Assert.Contains("req=none;", Sim.LastReceived("sensor"));
        }

        [Fact]
        public void AccelerationSamplesArriveInUnityAxes()
        {
            var core = ConnectedCore();
            Make<ForceBandStreamingAdapterBehaviour>();
            var acceleration = Make<ForceBandAccelerationStreamingAdapterBehaviour>();
            Make<StartAccelerationStreamingAdapterListeningOnStartBehaviour>("_accelerationStreamingAdapter", acceleration);
            Make<StartStreamingOnStartBehaviour>();
            var raw = RawSamples(core, "gestAccel");
            var received = new List<Vector3>();
            acceleration.AccelerationDataUpdated += (sender, e) => received.Add(e.Acceleration);

            RunUntil(() => received.Count > 0 && raw.Count > 0, "an acceleration sample");
            // Band axes (x, y, z) become Unity (x, -z, y): a raw sample of 0.1, 0.2, 0.98 arrives
            // as (0.1, -0.98, 0.2), which is why gravity shows as y below -0.9.
            Assert.Equal(new Vector3(raw[0][0], -raw[0][2], raw[0][1]), received[0]);
            Assert.True(received[0].y < -0.9f, "gravity points down the Unity y axis");
        }

        [Fact]
        public void RotationSamplesArriveInUnityAxesOnAPhoneWhoseDecimalSeparatorIsAComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // A German culture uses a comma as its decimal separator, so the assert passes only if
            // the adapter parses the band's values independently of the current culture. The
            // finally block restores the culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var core = ConnectedCore();
                Make<ForceBandStreamingAdapterBehaviour>();
                var rotation = Make<ForceBandRotationStreamingAdapterBehaviour>();
                Make<StartRotationStreamingAdapterListeningOnStartBehaviour>("_rotationStreamingAdapter", rotation);
                var raw = RawSamples(core, "orientQuat");
                var received = new List<Quaternion>();
                rotation.RotationDataUpdated += (sender, e) => received.Add(e.Rotation);

                RunUntil(() => received.Count > 0 && raw.Count > 0, "a rotation sample");
                var q = raw[0];
                // Quaternion components (x, y, z, w) become (x, -z, y, w), the same swap as the
                // acceleration axes with w unchanged.
                Assert.Equal(new Quaternion(q[0], -q[2], q[1], q[3]), received[0]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RollCommandsPutTheBandInYawFollowingAndStreamHeadingAndSpeed()
        {
            ConnectedCore();
            Make<ForceBandStreamingAdapterBehaviour>();
            var roll = Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            Make<StartStreamingOnRollCommandListeningBehaviour>();
            Make<StartRollCommandListeningOnStartBehaviour>();
            var commands = new List<RollCommandEventArgs>();
            roll.RollCommandReceived += (sender, e) => commands.Add(e);

            // Rolling puts the band in yawfollowing mode and requests rollYaw and rollSpeed; every
            // heading lies in 0 to 360 and every speed in 0 to 1.
            RunUntil(() => commands.Count > 2, "roll commands");
            Assert.Equal("yawfollowing", Sim.Get("mode"));
            Assert.Contains("req=rollYaw,rollSpeed;", Sim.LastReceived("sensor"));
            Assert.All(commands, c => Assert.InRange(c.Heading, 0, 360));
            Assert.All(commands, c => Assert.InRange(c.Speed, 0, 1));
        }

        [Fact]
        public void EachRollCommandArrivesOnceAfterAReconnect()
        {
            var core = Core();
            Make<ForceBandStreamingAdapterBehaviour>();
            var roll = Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            Make<StartStreamingOnRollCommandListeningBehaviour>();
            Make<StartRollCommandListeningOnStartBehaviour>();
            // This frame runs Start before the band connects, so listening is set up once and has
            // to carry through the drop and reconnect below.
            EngineHost.RunFrame();
            Connected(core);
            Sim.SIM_dropConnection();
            RunUntil(() => core.ConnectionState == ConnectionState.Disconnected, "the drop");
            RunUntil(() => core.ConnectionState == ConnectionState.Connected, "the reconnect");

            var headings = new List<double>();
            // Subscribing only after the reconnect and requiring distinct headings shows that no
            // command is raised twice, since a repeat would add the same heading again.
            roll.RollCommandReceived += (sender, e) => headings.Add(e.Heading);
            RunUntil(() => headings.Count > 4, "roll commands");
            Assert.Equal(headings.Count, headings.Distinct().Count());
        }
    }
}
