/*
 * Exercises the ToyBox singleton against simulated toys: filtered scans, a second scan being
 * ignored, connecting, failed or corrupt connections, and a deliberate put-away versus a dropped
 * link. ScanWith sets the shared filter, scans for a fixed time and returns the sorted unique
 * names. Because the filter stays on the singleton, each call replaces the filter left by the
 * previous one.
 */
using System.Collections.Generic;
using Sytavan;
using Xunit;

namespace Tests.Sdk
{
    public class ToyBoxTests : EngineTest
    {
        /// <summary>
        /// Runs one 0.3-second scan under the given filter. The callback answers false for every
        /// toy, and names are deduplicated because the same toy may be reported more than once.
        /// </summary>
        private static List<string> ScanWith(IToyFilter filter)
        {
            var found = new List<string>();
            ToyBox.Instance.SetFilter(filter);
            ToyBox.Instance.LookForToys((name, rssi) =>
            {
                if (!found.Contains(name))
                {
                    found.Add(name);
                }

                return false;
            });
            // The condition is never true, so this just runs 0.3 seconds of scanning. The 0.05
            // seconds after stopping let the stop take effect before the list is read.
            UnityEngine.EngineHost.RunUntil(() => false, 0.3f);
            ToyBox.Instance.StopLookingForToys();
            UnityEngine.EngineHost.RunUntil(() => false, 0.05f);
            // Sorted so the asserts do not depend on the order of discovery.
            found.Sort();
            return found;
        }

        [Fact]
        public void ScanReportsTheToysThatPassTheFilter()
        {
            Sim.SIM_addToy(2, "FB-NEAR", -40);
            Sim.SIM_addToy(2, "FB-FAR", -85);
            Sim.SIM_addToy(1, "BB-ROBOT", -50);

            // With no filter, all three simulated toys are reported.
            Assert.Equal(new[] { "BB-ROBOT", "FB-FAR", "FB-NEAR" }, ScanWith(new AnythingToyFilter()));
            Assert.Equal(new[] { "FB-FAR", "FB-NEAR" }, ScanWith(new NamePrefixToyFilter(new[] { "FB-" })));
            // With a -60 threshold, FB-NEAR at -40 and BB-ROBOT at -50 pass, while FB-FAR at -85
            // is too weak.
            Assert.Equal(new[] { "BB-ROBOT", "FB-NEAR" }, ScanWith(new ProximityToyFilter(-60)));
        }

        [Fact]
        public void ASecondLookForToysWhileScanningIsIgnored()
        {
            Sim.SIM_addToy(2, "FB-ONE", -40);
            var first = 0;
            var second = 0;
            ToyBox.Instance.LookForToys((name, rssi) => { first++; return false; });
            // Made while the first scan is still running, so it is dropped and its callback never
            // counts.
            ToyBox.Instance.LookForToys((name, rssi) => { second++; return false; });
            RunUntil(() => first > 0, "a toy found");
            Assert.Equal(0, second);
        }

        [Fact]
        public void AFoundToyConnectsAsTheTypeTheBandReports()
        {
            var band = ConnectBand("FB-BAND");
            Assert.Equal("FB-BAND", band.Name);
            Assert.Equal(ToyState.Connected, band.State);
            Assert.Contains(band, ToyBox.Instance.Toys);

            var car = Connect<LMQToy>(3, "LMQ-CAR");
            Assert.Equal("LMQ-CAR", car.Name);
        }

        [Theory]
        [InlineData(3)]
        [InlineData(5)]
        public void AFailedOrCorruptConnectionIsReported(int state)
        {
            Sim.SIM_addToy(2, "FB-BAD", -40);
            Sim.SIM_setConnectResult("FB-BAD", state);
            IToy failed = null;
            IToy corrupt = null;
            ToyBox.Instance.ToyFailedToConnect += (sender, e) => failed = e.Toy;
            ToyBox.Instance.ToyCorrupt += (sender, e) => corrupt = e.Toy;
            // Returning true takes the first toy found for connection. The scan is stopped first
            // so no other toy is offered.
            ToyBox.Instance.LookForToys((name, rssi) =>
            {
                ToyBox.Instance.StopLookingForToys();
                return true;
            });

            RunUntil(() => failed != null || corrupt != null, "the failed connection");
            // A connect result of 3 raises ToyFailedToConnect and 5 raises ToyCorrupt; in each row
            // the other event is never raised.
            Assert.Equal(state == 3 ? "FB-BAD" : null, failed == null ? null : failed.Name);
            Assert.Equal(state == 5 ? "FB-BAD" : null, corrupt == null ? null : corrupt.Name);
        }

        [Fact]
        public void PutAwayIsDeliberateAndADroppedConnectionIsAccidental()
        {
            var puts = new List<ToyPutAwayEventArgs>();
            ToyBox.Instance.ToyPutAway += (sender, e) => puts.Add(e);

            var band = ConnectBand("FB-ONE");
            ToyBox.Instance.PutAway(band);
            RunUntil(() => puts.Count == 1, "the put-away");
            Assert.False(puts[0].Accidental);
            // The deliberate put-away also removes the band from the Toys list.
            Assert.Empty(ToyBox.Instance.Toys);

            var again = ConnectBand("FB-TWO");
            // The dropped link is reported through the same put-away event, flagged accidental and
            // carrying the same toy instance, which is left Disconnected.
            Sim.SIM_dropConnection();
            RunUntil(() => puts.Count == 2, "the dropped connection");
            Assert.True(puts[1].Accidental);
            Assert.Same(again, puts[1].Toy);
            Assert.Equal(ToyState.Disconnected, again.State);
        }
    }
}
