/*
 * Uploads audio to a connected band through AudioManager and ForceBandAudioUploader, and reads
 * back what the band's simulator received and reported. Each test subscribes to the events before
 * starting an upload, then waits on the flags those handlers set. The patch tests write their
 * manifest files to disk first.
 */
using System.Collections.Generic;
using System.IO;
using Sytavan;
using Xunit;

namespace Tests.Sdk
{
    public class AudioTests : EngineTest
    {
        [Fact]
        public void AudioInfoIsReadAndAManifestUploadReportsProgressThenCompletes()
        {
            var band = ConnectBand();
            // The manager is disposed at the end of the block, after every wait that needs its
            // events.
            using (var manager = new AudioManager(band))
            {
                AudioInfoReceivedEventArgs info = null;
                var progress = new List<float>();
                var advanced = 0;
                var complete = false;
                manager.AudioInfoReceived += (sender, e) => info = e;
                manager.AudioProgressUpdated += (sender, e) => progress.Add(e.Progress);
                manager.AudioAdvancedProgressUpdated += (sender, e) => advanced++;
                manager.AudioUploadComplete += (sender, e) => complete = true;

                manager.uploadManifest("/tmp/manifest.csv", "all", AudioLanguage.FRENCH, 7, true);
                // The start command carries French as lang=2, the revision, and the complete flag
                // as 1, in the key=value; form the bridge uses.
                Assert.Contains("lang=2;rev=7;complete=1;", Sim.LastReceived("austartupload"));
                RunUntil(() => complete, "the upload");
                Assert.NotEmpty(progress);
                Assert.True(advanced > 0);

                // getInfo returns a non-negative result when the request goes out. The info itself
                // arrives later through AudioInfoReceived.
                Assert.True(manager.getInfo() >= 0);
                RunUntil(() => info != null, "the audio info");
                Assert.Equal("French", info.Language);
                Assert.Equal(7, info.Revision);
                Assert.True(info.Complete);
            }
        }

        [Fact]
        public void AFailedManifestUploadReportsTheBandsCode()
        {
            var band = ConnectBand();
            using (var manager = new AudioManager(band))
            {
                int? code = null;
                manager.AudioUploadFailed += (sender, e) => code = e.Error;
                // The simulator is told to fail the next upload with code 42, and the failed event
                // must pass that code through unchanged.
                Sim.SIM_failNextAudioUpload(42);
                manager.uploadManifest("/tmp/manifest.csv", "all", AudioLanguage.ENGLISH, 1, false);
                RunUntil(() => code != null, "the failure");
                Assert.Equal(42, code);
            }
        }

        [Fact]
        public void APatchUploadSendsEachManifestFileThenCompletes()
        {
            // A folder named with a fresh GUID keeps each run's files apart.
            var folder = Path.Combine(Path.GetTempPath(), "patch-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var manifest = Path.Combine(folder, "manifest.csv");
            // The header carries the Filename and Starting Sector titles, and each row names a
            // file and its sector.
            File.WriteAllText(manifest, "Filename,Starting Sector\nhello.wav,10\nbye.wav,20\n");

            var band = ConnectBand();
            var uploader = new ForceBandAudioUploader(band);
            var progress = new List<float>();
            var complete = false;
            uploader.AudioUploadProgress += (sender, e) => progress.Add(e.Progress);
            uploader.AudioUploadComplete += (sender, e) => complete = true;
            uploader.UploadManifestPatch(manifest, folder);

            RunUntil(() => complete, "the patch upload");
            Assert.Equal(2, Sim.SIM_receivedCount("au"));
            Assert.Contains("destsec=20", Sim.LastReceived("au"));
            // One au command goes out per row. The last one carries bye.wav's sector 20 and a path
            // in the folder ending in bye.bin, and the last progress value is above one half.
            Assert.Contains(Path.Combine(folder, "bye.bin"), Sim.LastReceived("au"));
            Assert.True(progress[progress.Count - 1] > 0.5f);
        }

        [Fact]
        public void APatchManifestThatIsMissingOrLacksItsTitlesFails()
        {
            var manifest = Path.GetTempFileName();
            File.WriteAllText(manifest, "Name,Sector\nhello.wav,10\n");
            var band = ConnectBand();
            var uploader = new ForceBandAudioUploader(band);
            var errors = new List<ForceBandAudioUploader.ErrorCode>();
            uploader.AudioUploadError += (sender, e) => errors.Add(e.ErrorCode);
            // A manifest path that does not exist and a file with the wrong titles are both
            // reported as ManifestFormatError, in that order.
            uploader.UploadManifestPatch(manifest + ".missing", Path.GetTempPath());
            uploader.UploadManifestPatch(manifest, Path.GetTempPath());
            Assert.Equal(new[] { ForceBandAudioUploader.ErrorCode.ManifestFormatError, ForceBandAudioUploader.ErrorCode.ManifestFormatError }, errors);
        }
    }
}
