/*
 * Drives an LMQ car through the simulated native layer and checks the command string each call
 * sends. It then checks that a simulated roof touch comes back through the touch event as a typed
 * location.
 */
using Sytavan;
using Xunit;

namespace Tests.Sdk
{
    public class LMQToyTests : EngineTest
    {
        [Fact]
        public void CarCommandsReachTheCarAndItsTouchesComeBackAsLocations()
        {
            var car = Connect<LMQToy>(3, "LMQ-CAR");
            car.HeadLightsEnabled = true;
            // A left power of 2 is sent as lpower=1, so values above 1 are clamped, while 0.5
            // passes through unchanged.
            car.DriveWithRawMotors(RawMotorMode.Forward, 2f, RawMotorMode.Reverse, 0.5f);
            car.AnimateMouth(AnimationMotorMode.Forward, 10f, 100);
            car.PlayAudioFile(12, ForceBandToy.AudioPlaybackMode.AfterCurrent);
            Assert.Equal("c:headlights(enable=1;)", Sim.LastReceived("headlights"));
            Assert.Equal("c:rawmotor(lmode=forward;rmode=reverse;lpower=1;rpower=0.5;)", Sim.LastReceived("rawmotor"));
            Assert.Contains("mode=forward", Sim.LastReceived("animatemouth"));
            Assert.Equal("c:playaudiofile(sec=12;mode=aftercurrent;)", Sim.LastReceived("playaudiofile"));

            CapacitiveTouchLocation? touched = null;
            car.CapacitiveTouchReceived += (sender, e) => touched = e.Location;
            Sim.SIM_touch("roof");
            // The touch is raised asynchronously, so the engine runs until the handler has stored
            // a location.
            RunUntil(() => touched != null, "the touch");
            Assert.Equal(CapacitiveTouchLocation.Roof, touched);
        }
    }
}
