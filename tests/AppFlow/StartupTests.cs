/*
 * Tests the app's launch counting and the title-movie flag. Launch builds the core's counter, its
 * on-awake increment and the first-launch condition in one BuildObjects call. Relaunch between two
 * such builds shows that the count, stored in PlayerPrefs, carries over. The movie test chains the
 * video end report to a settings storage that sets its default key, and a condition then reads
 * that key through its own storage component.
 */
using System.IO;
using AppFlow;
using AppFlow.Behaviours;
using Scripts.AppWorkflow.Conditions;
using Scripts.RateMeDialog;
using Settings;
using UnityEngine;
using Video.Player;
using Xunit;

namespace Tests.AppFlow
{
    public class StartupTests : AppFlowTest
    {
        private static IsFirstLaunchConditionBehaviour Launch()
        {
            var coreApp = new GameObject("CoreApp");
            IsFirstLaunchConditionBehaviour isFirstLaunch = null;
            // Builds the counter, the incrementer and the condition together, so the count is
            // already raised when the condition first reads it.
            EngineHost.BuildObjects(() =>
            {
                var launchCount = Add<LaunchCountProviderBehaviour>(coreApp);
                Add<IncrementAppCountOnAwakeBehaviour>(coreApp, "_appCountSettings", launchCount);
                isFirstLaunch = Make<IsFirstLaunchConditionBehaviour>("_launchCountProvider", launchCount);
            });
            return isFirstLaunch;
        }

        [Fact]
        public void EachLaunchIsCountedAndOnlyTheFirstIsAFirstLaunch()
        {
            Assert.True(Launch().IsMet);
            // The first launch stores a count of 1, and the second launch raises it to 2.
            Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedCount"));

            Relaunch();
            Assert.False(Launch().IsMet);
            Assert.Equal(2, PlayerPrefs.GetInt("AppLaunchedCount"));
        }

        [Fact]
        public void TheEndOfTheTitleMovieIsReportedAndRememberedAsSeen()
        {
            var videoPlayer = Make<VideoPlayerManagerBehaviour>();
            var movieEnded = Make<VideoFinishedReporterBehaviour>();
            var storage = Make<AbstractSettingsStorageBehaviour>("_defaultKey", "HasSeenTitleMovie");
            Make<SetDefaultSettingsOnMonitorReportedBehaviour>("_monitor", movieEnded, "_settingsStorage", storage);
            // The condition reads the flag through its own storage component, so it only sees what
            // the first storage wrote under the shared key.
            var hasSeenTitleMovie = Make<HasSeenTitleMovieConditionBehaviour>("_hasSeenTitleMovieSetting", Make<HasSeenTitleMovieSettingsStorageBehaviour>());
            var reports = 0;
            movieEnded.Reported += (sender, e) => reports++;
            EngineHost.RunFrame();
            Assert.False(hasSeenTitleMovie.IsMet);

            videoPlayer.LoadVideo(Path.Combine(Application.streamingAssetsPath, "temp.mov"), false);
            videoPlayer.Play();
            // Waits for the player to reach the end of the file, which fires the reporter and,
            // through it, the storage.
            RunUntil(() => reports > 0, "the end of the title movie");

            Assert.True(hasSeenTitleMovie.IsMet);
        }
    }
}
