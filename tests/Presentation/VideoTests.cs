/*
 * Plays a movie through the video player manager and checks the image it draws into, its start and
 * end events, and the cinematic subtitles timed against it. MovieFactory builds the scene each
 * test shares on the iPhone platform, and Line and Timings fill subtitle data through private
 * fields. The subtitle tests wait for the manager to report playing and count frames from there.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Player;
using Scripts.Settings;
using Scripts.Settings.Persistence;
using Scripts.SoundEffects;
using Scripts.Subtitles;
using Scripts.Video;
using UnityEngine;
using UnityEngine.UI;
using Video.Player;
using Xunit;

namespace Tests.Presentation
{
    public class VideoTests : EngineTest
    {
        /// <summary>The video scene: the player singleton, a movie module and its factory.</summary>
        private static MovieModuleFactoryBehaviour MovieFactory(string movieName, out VideoPlayerManagerBehaviour manager)
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            manager = Make<VideoPlayerManagerBehaviour>();
            var prefab = EngineHost.CreatePrefab("Movie");
            var player = Add<GraphicPlaybackVideoTextureBehaviour>(prefab);
            Add<MovieModuleBehaviour>(prefab, "_videoPlayer", player, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            // The factory is given the prefab's MovieModuleBehaviour as its view, along with the
            // name of the file to play.
            return Make<MovieModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<MovieModuleBehaviour>(), "_movieName", movieName);
        }

        [Fact]
        public void AShownMovieLoadsFromStreamingAssetsPlaysFramesIntoTheImageAndReportsItsEnd()
        {
            VideoPlayerManagerBehaviour manager;
            var factory = MovieFactory("temp.mov", out manager);
            var finished = Make<ReportOnVideoFinishedBehaviour>("_videoPlayerManager", manager);
            var events = new List<string>();
            manager.Started += (s, e) => events.Add("started " + e.Duration);
            manager.Ended += (s, e) => events.Add("ended");
            var reports = 0;
            finished.Reported += (s, e) => reports++;

            factory.Show();
            EngineHost.RunFrame();
            // A full garbage collection with finalizers runs after the first frame, so playback
            // has to survive it and still report its end.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            RunUntil(() => reports > 0, "the end of the movie");

            var image = UnityEngine.Object.FindObjectOfType<RawImage>();
            // A non-zero native pointer shows a real texture backs the frames. The events must be
            // exactly the start, with a duration of 1, and then the end, and nothing is playing
            // afterwards.
            Assert.NotEqual(IntPtr.Zero, ((Texture2D)image.texture).GetNativeTexturePtr());
            Assert.Equal(Color.white, image.color);
            Assert.Equal(new[] { "started 1", "ended" }, events);
            Assert.False(manager.IsPlaying());
        }

        /// <summary>
        /// Line builds one subtitle entry, its localization key plus start and duration in movie
        /// time, by setting private fields. Timings groups entries into one language's list.
        /// </summary>
        private static CinematicSubtitleData Line(string key, float start, float duration)
        {
            var line = new CinematicSubtitleData();
            SetField(line, "_key", key);
            SetField(line, "_startTime", start);
            SetField(line, "_duration", duration);
            return line;
        }

        private static LanguageTimings Timings(params CinematicSubtitleData[] lines)
        {
            var timings = new LanguageTimings();
            SetField(timings, "_subtitleData", new List<CinematicSubtitleData>(lines));
            return timings;
        }

        [Fact]
        public void SubtitlesShownByTheSettingFollowTheMovieInTheCurrentLanguage()
        {
            LocalizationManager.CurrentLanguage = "French";
            VideoPlayerManagerBehaviour manager;
            var factory = MovieFactory("temp.mov", out manager);
            Make<SoundSettingsSingletonBehaviour>().SetSubtitlesShown(true);
            var text = Add<Text>(new GameObject("Subtitles"));
            Add<SubtitleVisibilityBehaviour>(text.gameObject, "_soundSettings", Make<SoundSettingsDependencyBehaviour>());
            // Two timing lists are given. The three checks below, a first line, a blank, then a
            // second line, match the second list, whose lines leave a gap from 0.25 to 0.35.
            Add<CinematicSubtitleControllerBehaviour>(text.gameObject, "_videoPlayerManager", manager, "_subtitleTextField", text,
                "_localizedAudio", Make<LocalizedAudioPlayerBehaviour>("_source", Make<AudioSource>()), "_languageTimings", new List<LanguageTimings>
                {
                    Timings(Line("SUBTITLE_DRIVE_1", 0f, 0.25f)),
                    Timings(Line("SUBTITLE_DRIVE_1", 0f, 0.25f), Line("SUBTITLE_DRIVE_2", 0.35f, 0.3f)),
                });
            // Before Show, the field stays empty even with subtitles switched on.
            EngineHost.RunFrames(10);
            Assert.Empty(text.text);

            factory.Show();
            RunUntil(() => manager.IsPlaying(), "the movie");
            EngineHost.RunFrames(10);
            // The text comes from the localized key in the current language, French.
            Assert.Equal("Le droïde est prêt.", text.text);
            EngineHost.RunFrames(5);
            Assert.Equal(string.Empty, text.text);
            EngineHost.RunFrames(10);
            Assert.Equal("Guidez-le avec votre bracelet.", text.text);
            // SubtitleVisibilityBehaviour keeps the field active because the sound settings show
            // subtitles.
            Assert.True(text.gameObject.activeSelf);
        }

        [Fact]
        public void AReplayedMovieTimesItsSubtitlesFromItsOwnStart()
        {
            VideoPlayerManagerBehaviour manager;
            var factory = MovieFactory("temp.mov", out manager);
            var text = Add<Text>(new GameObject("Subtitles"));
            Add<CinematicSubtitleControllerBehaviour>(text.gameObject, "_videoPlayerManager", manager, "_subtitleTextField", text,
                "_localizedAudio", Make<LocalizedAudioPlayerBehaviour>("_source", Make<AudioSource>()), "_languageTimings",
                new List<LanguageTimings> { Timings(Line("SUBTITLE_DRIVE_1", 0f, 0.25f)) });
            factory.Show();
            RunUntil(() => manager.IsPlaying(), "the movie");
            EngineHost.RunFrames(20);
            // Hiding after 20 frames and showing again replays the movie. 10 frames into the
            // replay the first line, which ends at 0.25, must show, so timing restarts with the
            // replay rather than running on from the first start.
            factory.Hide();

            factory.Show();
            RunUntil(() => manager.IsPlaying(), "the replay");
            EngineHost.RunFrames(10);
            Assert.Equal("The droid is ready.", text.text);
        }
    }
}
