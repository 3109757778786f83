/*
 * Checks the force-awareness adapter against the simulated band: it enters the mode on Start,
 * receives holocron counts and events, writes a decremented count, and leaves the mode when its
 * object is destroyed. A second test checks that robot detection reports a nearby robot once,
 * ignores a band, stops scanning and does not connect.
 */
using System.Collections.Generic;
using System.Linq;
using Connection.Behaviours;
using StaticData;
using UnityEngine;
using Xunit;

namespace Tests.BandFeatures
{
    public class HolocronAndRobotTests : BandTest
    {
        [Fact]
        public void HolocronsAreCountedFoundAndGrabbedInForceAwarenessMode()
        {
            ConnectedCore();
            // The mode is set to menu first, so the final assert reflects the exit behaviour
            // switching back.
            Make<ForceBandAppModeAdapterBehaviour>().GoBackToMenu();
            var awareness = Make<ForceBandForceAwarenessAdapterBehaviour>();
            Dictionary<Rarity, int> counts = null;
            float? angle = null;
            var events = new List<string>();
            awareness.HolocronCountReceived += (sender, e) => counts = e.RarityCounts;
            awareness.FoundLockedItem += (sender, e) => events.Add("locked");
            awareness.GrabbedItem += (sender, e) => events.Add("grabbed");
            awareness.HolocronCountDecremented += (sender, e) => events.Add("decremented");
            awareness.AngleToHolocron += (sender, e) => angle = e.Angle;
            var mode = Make<EnterForceAwarenessModeOnStartBehaviour>();
            // The exit behaviour sits on the same object as the enter behaviour, so destroying
            // that object at the end returns the band to menu.
            Add<ExitForceAwarenessModeOnDestroyBehaviour>(mode.gameObject);

            RunUntil(() => counts != null, "the holocron counts");
            Assert.Equal(new[] { 3, 2, 1, 0, 0 },
                new[] { Rarity.Common, Rarity.Uncommon, Rarity.Rare, Rarity.Superior, Rarity.Ultimate }.Select(r => counts[r]));
            Assert.Equal("forceawareness", Sim.Get("mode"));
            Sim.SIM_set("event", "lockeditem");
            Sim.SIM_set("event", "grabbeditem");
            // DecrementCommon lowers common from 3 to 2 and writes the config once, seen as a
            // single fwconfigwrite.
            awareness.DecrementCommon();
            RunUntil(() => events.Count == 3, "the force awareness events");
            Assert.Equal(new[] { "locked", "grabbed", "decremented" }, events);
            Assert.Equal("2", Sim.Get("common"));
            Assert.Equal(1, Sim.SIM_receivedCount("fwconfigwrite"));

            awareness.FindUltimateHolocron();
            Assert.Equal("legendary", Sim.Get("holocat"));
            // The angle event carries the value the band holds under dist, here 37.5.
            Sim.SIM_set("dist", "37.5");
            awareness.CheckAngleToHolocron();
            RunUntil(() => angle != null, "the angle");
            Assert.Equal(37.5f, angle);
            Object.Destroy(mode.gameObject);
            EngineHost.RunFrame();
            Assert.Equal("menu", Sim.Get("mode"));
        }

        [Fact]
        public void ARobotNearbyIsReportedOnceWithoutConnecting()
        {
            var robots = Make<RobotDetectionAdapterBehaviour>();
            var found = 0;
            robots.RobotFound += (sender, e) => found++;
            // A band alone is not reported within 0.3 s. Only the robot added next raises
            // RobotFound, and a further 0.3 s brings no second report.
            Sim.SIM_addToy(2, "FB-TEST", -40);
            Assert.False(EngineHost.RunUntil(() => found > 0, 0.3f));

            Sim.SIM_addToy(1, "BB-8A2C", -60);
            RunUntil(() => found > 0, "the robot");
            EngineHost.RunUntil(() => found > 1, 0.3f);
            Assert.Equal(1, found);
            Assert.Equal("0", Sim.Get("scanning"));
            Assert.Equal(0, Sim.SIM_receivedCount("connecttoyds"));
        }
    }
}
