/*
 * Reads a band's firmware version and runs firmware updates against the band simulator, checking
 * what the simulator received and what the updater reported. Each test subscribes before starting
 * and waits on the flag its handler sets.
 */
using System.Collections.Generic;
using Firmware;
using Sytavan;
using Xunit;

namespace Tests.Sdk
{
    public class FirmwareTests : EngineTest
    {
        [Fact]
        public void TheBandsFirmwareVersionIsRead()
        {
            // The version is set in the simulator before the band connects.
            Sim.SIM_set("vers", "2.4.1");
            var band = ConnectBand();
            string version = null;
            IToyFirmwareVersionProvider provider = new ForceBandFirmwareVersionProvider(band);
            provider.ToyFirmwareReceived += (sender, e) => version = e.FirmwareVersion;
            provider.RequestToyFirmware(band);
            RunUntil(() => version != null, "the version");
            Assert.Equal("2.4.1", version);
        }

        [Fact]
        public void AnUpdatePutsTheBandAwayReportsProgressAndCompletes()
        {
            var band = ConnectBand("FB-UPDATE");
            var progress = new List<int>();
            var complete = false;
            IFirmwareUpdater updater = new FirmwareUpdater(band) { CachedFirmwareFilepath = "/tmp/firmware.bin" };
            updater.FirmwareUpdateProgressChanged += (sender, e) => progress.Add(e.newProgress);
            updater.FirmwareUpdateComplete += (sender, e) => complete = true;
            updater.StartFirmwareUpdate();

            // The update command is not sent at once. It shows up only later, with the cached file
            // path and the band's name.
            Assert.Null(Sim.LastReceived("firmwareupdate"));
            RunUntil(() => complete, "the update");
            Assert.Equal("f:firmwareupdate(filepath=/tmp/firmware.bin;robotname=FB-UPDATE;)", Sim.LastReceived("firmwareupdate"));
            Assert.Equal(100, progress[progress.Count - 1]);
            // After a finished update the band is no longer listed in ToyBox.Instance.Toys, and
            // the last progress value is 100.
            Assert.Empty(ToyBox.Instance.Toys);
        }

        [Fact]
        public void AFailedUpdateIsReportedAndRetriedWhileBluetoothIsOn()
        {
            var band = ConnectBand();
            var failures = 0;
            var complete = false;
            var updater = new FirmwareUpdater(band) { CachedFirmwareFilepath = "/tmp/firmware.bin" };
            updater.FirmwareUpdateFailed += (sender, e) => failures++;
            updater.FirmwareUpdateComplete += (sender, e) => complete = true;
            // Only the next update fails, so one failure is reported and a second firmwareupdate
            // command completes the update.
            Sim.SIM_failNextFirmwareUpdate();
            updater.StartFirmwareUpdate();

            RunUntil(() => complete, "the retried update");
            Assert.Equal(1, failures);
            Assert.Equal(2, Sim.SIM_receivedCount("firmwareupdate"));
        }
    }
}
