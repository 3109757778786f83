/*
 * Follows a statistics adapter from its init query through a timed event to the push. It checks
 * that each step reaches the native engine as a query string carrying the database path, the event
 * type, whole-second timer values and the endpoint.
 */
using System.Collections.Generic;
using Sytavan;
using Sytavan.Statistics;
using UnityEngine;
using Xunit;

namespace Tests.Sdk
{
    public class StatisticsTests : EngineTest
    {
        [Fact]
        public void EventsArePostedWithTheSessionAndTimedInWholeSeconds()
        {
            var toyBox = ToyBox.Instance;
            var stats = new SytavanStatisticsAdapter("/tmp/stats.db", "http://127.0.0.1:1/stats");
            Assert.Equal("q:initstats(db=/tmp/stats.db;)", Sim.LastReceived("initstats"));

            stats.StartSession();
            EngineHost.RunFrames(110);
            stats.LogParameterizedEvent("opened", new Dictionary<string, string> { { "card", "7" } }, true);
            var posted = Sim.LastReceived("poststat");
            Assert.StartsWith("q:poststat(", posted);
            Assert.Contains("type=opened", posted);
            // After the 110 frames, the elapsed session time is reported truncated to whole
            // seconds, here 2.
            Assert.Contains("timer_start=2;", posted);

            stats.EndTimedEvent("opened");
            // No frames ran between the start and the end of the event, so the end time is still
            // 2.
            Assert.Contains("timer_end=2;", Sim.LastReceived("poststat"));
            stats.PushStatsToEndpoint();
            Assert.Equal("q:pushstats(endpoint=http://127.0.0.1:1/stats;)", Sim.LastReceived("pushstats"));
        }
    }
}
