/*
 * Checks the native bridge: first touching ToyBox.Instance creates the event queue object, answers
 * come back as sistr messages on later frames, sistrs are written and parsed in a fixed form, and
 * DLog filters and splits its output. Handlers are attached to NativeBridge.ReceivedSistr before
 * the request is sent, and the test then waits for the value they set.
 */
using System.Collections.Generic;
using System.Linq;
using Sytavan;
using Sytavan.Bridge;
using Sytavan.Debug;
using UnityEngine;
using Xunit;

namespace Tests.Sdk
{
    public class BridgeTests : EngineTest
    {
        [Fact]
        public void FirstAccessStartsTheSdkWhoseEventsRunOnTheNextFrameUntilItsQueueIsDestroyed()
        {
            var toyBox = ToyBox.Instance;
            var queue = GameObject.Find("Sytavan.UnityEventQueue");
            Assert.NotNull(queue);

            string state = null;
            NativeBridge.ReceivedSistr += (sender, e) =>
            {
                if (e.Sistr.Name == "getbthstate")
                {
                    state = e.Sistr.DataDictionary["state"];
                }
            };
            Sim.SIM_setBluetooth(0);
            NativeBridge.ReadBluetoothState();
            // The handler has not run yet right after the request, because the answer is delivered
            // on a later frame.
            Assert.Null(state);
            RunUntil(() => state != null, "the Bluetooth state");
            Assert.Equal("off", state);

            NativeBridge.SetLogLevel(NativeBridge.LogSystemType.Btle, NativeBridge.LogSystemLevel.Err);
            Assert.Equal("b:setloglevs(btle=err;)", Sim.LastReceived("setloglevs"));

            // Once the queue object is destroyed, sending a sistr returns -1.
            Object.Destroy(queue);
            EngineHost.RunFrame();
            Assert.Equal(-1, NativeBridge.SendSistr("b:getbthstate()"));
        }

        [Fact]
        public void BuildIdAnswerIsTypedByTheBridgeMessageFactory()
        {
            var toyBox = ToyBox.Instance;
            BridgeMessage message = null;
            NativeBridge.ReceivedSistr += (sender, e) =>
            {
                if (e.Sistr.Type == 'b' && e.Sistr.Name == "getbuildid")
                {
                    message = BridgeMessageFactory.MakeBridgeMessage(e.Sistr);
                }
            };
            NativeBridge.ReadBuildId();
            RunUntil(() => message != null, "the build id");
            Assert.Equal(BridgeMessage.BridgeMessageType.GetBuildId, message.Type);
            // The factory returns null for an unknown name, and for the right name under the wrong
            // type character.
            Assert.Null(BridgeMessageFactory.MakeBridgeMessage(SistrFactory.ParseSistr("b:unknown()")));
            Assert.Null(BridgeMessageFactory.MakeBridgeMessage(SistrFactory.ParseSistr("r:getbuildid()")));
        }

        [Fact]
        public void SistrsAreWrittenAndParsedInTheWireFormat()
        {
            Assert.Equal("c:setaudiovol(vol=3;)", SistrFactory.MakeCommandSistr("setaudiovol", new Dictionary<string, string> { { "vol", "3" } }));
            Assert.Equal("b:getbthstate()", SistrFactory.MakeSistr('b', "getbthstate"));
            // The manual form writes each byte as two hex digits joined by dashes: 1 becomes 01
            // and 171 becomes AB.
            Assert.Equal("c:raw(did=1;cid=2;data=01-AB;)", SistrFactory.MakeManualSistr(1, 2, new byte[] { 1, 171 }));

            var parsed = SistrFactory.ParseSistr("a:sensor(rollYaw=0.5;gestAccel=1,2,3;)");
            Assert.Equal('a', parsed.Type);
            Assert.Equal("sensor", parsed.Name);
            // Commas inside a value stay part of it. Only semicolons separate pairs, which gives
            // two entries here.
            Assert.Equal("1,2,3", parsed.DataDictionary["gestAccel"]);
            Assert.Equal(2, parsed.DataDictionary.Count);
        }

        /// <summary>
        /// Each case breaks the form type:name(key=value;): no name part, a dash for the colon, no
        /// closing bracket, nested brackets, a key with no value, and two equals signs.
        /// </summary>
        [Theory]
        [InlineData("c")]
        [InlineData("c-x()")]
        [InlineData("c:x(a=1;")]
        [InlineData("c:x((a=1;))")]
        [InlineData("c:x(a;)")]
        [InlineData("c:x(a=1=2;)")]
        public void MalformedSistrsAreRejected(string text)
        {
            Assert.Null(SistrFactory.ParseSistr(text));
        }

        [Fact]
        public void DLogFiltersByLevelTellsTheNativeSideAndSplitsLongMessages()
        {
            var toyBox = ToyBox.Instance;
            // Setting the level also sends setloglevs to the native side.
            DLog.MinLogLevel = DLog.LogLevel.Warn;
            Assert.Equal("b:setloglevs(all=msg;)", Sim.LastReceived("setloglevs"));

            DLog.Verbose("hidden");
            DLog.Warn("shown {0}", 1);
            // A 2500-character message comes out as three lines, the first two exactly 1000 long.
            DLog.Error(new string('x', 2500));
            var lines = EngineHost.Log.Select(e => e.Value).ToList();

            Assert.DoesNotContain(lines, l => l.Contains("hidden"));
            Assert.Contains(lines, l => l.Contains("[DRATAREX:WARN] shown 1"));
            var chunks = lines.Where(l => l.Contains("xxx")).ToList();
            Assert.Equal(3, chunks.Count);
            Assert.Equal(1000, chunks[0].Length);
            Assert.Equal(1000, chunks[1].Length);
        }
    }
}
