/*
 * Exercises the audio components against the simulated engine: banked sources that pick, loop,
 * fade and delay clips, override banks played on monitor reports and collisions, a source that
 * outlives a scene load, localized voice-over, mixer levels and snapshots, and the behaviour-tree
 * tasks that drive audio sources. Each test builds its objects through the EngineTest helpers,
 * advances time with EngineHost frame runs and reads the outcome from an event log or from engine
 * state. The frame counts here imply about 0.02 s per frame, and the clip lengths and delays are
 * chosen against that step.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorTreeTasks;
using BehaviourTreeTasks;
using I2.Loc;
using ModulePresentationV2;
using NodeCanvas;
using NodeCanvas.Framework;
using Scripts.BehaviorTreeTasks;
using Scripts.Settings;
using Scripts.Settings.Persistence;
using Scripts.SoundEffects;
using Scripts.Video;
using Sounds;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests.Presentation
{
    public class AudioTests : EngineTest
    {
        /// <summary>
        /// Builds a mono clip with seconds * 1000 samples at 1000 samples per second, so its length
        /// equals the seconds asked for: 0.3 gives 300 samples, which is 0.3 s.
        /// </summary>
        private static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        }

        /// <summary>
        /// Wraps each clip in a BankedClip and writes the list into the bank's private _clips
        /// field, so clip indices follow argument order: Bank(one, two) makes Play(1) choose two.
        /// </summary>
        private static AudioBank Bank(params AudioClip[] clips)
        {
            var bank = new AudioBank();
            SetField(bank, "_clips", clips.Select(clip =>
            {
                var banked = new BankedClip();
                SetField(banked, "_clip", clip);
                return banked;
            }).ToList());
            return bank;
        }

        /// <summary>
        /// Wires the new AudioSource in as _source ahead of the caller's name/value pairs, and
        /// records Started, Finished and Stopped into log as "start name", "finish name" and
        /// "stopped" so tests can compare whole sequences.
        /// </summary>
        private static T Speaker<T>(List<string> log, params object[] fields) where T : BankedAudioSourceBehaviour
        {
            var source = Add<AudioSource>(new GameObject("Speaker"));
            var speaker = Add<T>(source.gameObject, new object[] { "_source", source }.Concat(fields).ToArray());
            speaker.Started += (s, e) => log.Add("start " + e.Clip.name);
            speaker.Finished += (s, e) => log.Add("finish " + e.Clip.name);
            speaker.Stopped += (s, e) => log.Add("stopped");
            return speaker;
        }

        [Fact]
        public void ABankedSourcePlaysTheChosenClipReportsItsEndAndLoopsAfterItsDelay()
        {
            var log = new List<string>();
            // Clip two lasts 0.3 s and the loop delay range is fixed at 0.2 s, so with
            // _randomClipOnLoop off the same clip comes back about 0.5 s after it first started.
            var speaker = Speaker<BankedAudioSourceBehaviour>(log, "_bank", Bank(Clip("one", 0.5f), Clip("two", 0.3f)),
                "_loop", true, "_randomClipOnLoop", false, "_loopDelay", new Vector2(0.2f, 0.2f));

            speaker.Play(1);
            // 20 frames is about 0.4 s, past the end of the 0.3 s clip but short of the 0.5 s
            // restart.
            EngineHost.RunFrames(20);
            Assert.Equal(new[] { "start two", "finish two" }, log);
            // 12 more frames reach about 0.64 s, which is after the restart at 0.5 s.
            EngineHost.RunFrames(12);
            Assert.Equal(new[] { "start two", "finish two", "start two" }, log);
            // With looping stopped and the speaker muted, a new Play is expected to end in a stop
            // event and leave nothing playing.
            speaker.StopLooping();
            speaker.Mute = true;
            speaker.Play(0);
            Assert.Equal("stopped", log.Last());
            Assert.False(speaker.IsPlaying);
        }

        [Fact]
        public void AFadeLowersTheVolumeToSilenceThenStartsTheNextClipAtFullVolume()
        {
            var log = new List<string>();
            // Both clips last 5 s, so within this test only the fade can end the first one.
            var speaker = Speaker<BankedAudioSourceBehaviour>(log, "_bank", Bank(Clip("theme", 5f), Clip("battle", 5f)));
            speaker.Play(0);

            // The volume falls from 1 toward 0 over 0.5 s before clip index 1 starts; after 12
            // frames, about 0.24 s, it sits near 0.5.
            speaker.FadeTo(1, 0.5f);
            EngineHost.RunFrames(12);
            Assert.InRange(speaker.Source.volume, 0.45f, 0.55f);
            // 14 more frames pass the 0.5 s mark, by which time theme has stopped, battle has
            // started and the volume is back at 1.
            EngineHost.RunFrames(14);

            Assert.Equal(new[] { "start theme", "stopped", "start battle" }, log);
            Assert.Equal(1f, speaker.Source.volume);
            Assert.False(speaker.IsFading);
        }

        [Fact]
        public void OverridesPlayTheirOwnBankOnAReportOrAHardEnoughHitAndDelayedSourcesWait()
        {
            var log = new List<string>();
            // The speaker waits 0.3 s before playing and may cut off a clip that is already
            // playing; the override banks below supply the clips it actually plays.
            var speaker = Speaker<DelayedBankedAudioSourceBehaviour>(log, "_bank", Bank(Clip("idle", 0.2f)), "_interruptIfPlaying", true, "_playDelay", new Vector2(0.3f, 0.3f));
            var monitor = Make<AbstractMonitorBehaviour>();
            // Each override is bound to a single trigger: the monitor's report plays chime, and
            // collisions reported by the wall play crash.
            Make<PlayOverriddenSoundOnMonitorReported>("_source", speaker, "_audioBank", Bank(Clip("chime", 0.2f)), "_monitor", monitor);
            var wall = new GameObject("Wall");
            // The wall's box collider sits at the origin; the ball has no gravity, starts at x =
            // -3 and moves along x toward it.
            Add<BoxCollider>(wall);
            var reporter = Add<CollisionReporterBehaviour>(wall);
            Make<PlayOverriddenSoundOnCollidedReportedBehaviour>("_source", speaker, "_audioBank", Bank(Clip("crash", 0.2f)), "_collisionReporter", reporter);
            var ball = Add<Rigidbody>(new GameObject("Ball"));
            ball.useGravity = false;
            Add<SphereCollider>(ball.gameObject);

            monitor.OnReported(System.EventArgs.Empty);
            // 10 frames, about 0.2 s, is still inside the 0.3 s play delay, so nothing has
            // started.
            EngineHost.RunFrames(10);
            Assert.Empty(log);
            // 6 more frames bring the total to about 0.32 s, past the delay.
            EngineHost.RunFrames(6);
            Assert.Equal(new[] { "start chime" }, log);

            ball.transform.position = new Vector3(-3f, 0f, 0f);
            ball.velocity = new Vector3(0.5f, 0f, 0f);
            // A hit at speed 0.5 must be too soft to play crash; the loop ends once the wall has
            // stopped the ball.
            RunUntil(() => ball.velocity.x == 0f, "the soft touch");
            ball.transform.position = new Vector3(-3f, 0f, 0f);
            // A hit at speed 2 is hard enough to play crash, and by then the 0.2 s chime has
            // finished, which gives the three entries checked below.
            ball.velocity = new Vector3(2f, 0f, 0f);
            RunUntil(() => log.Count == 3, "the crash");
            Assert.Equal(new[] { "start chime", "finish chime", "start crash" }, log);
            // The override is expected to play at volume 0.5, compared to two decimals.
            Assert.Equal(0.5f, speaker.Source.volume, 2);
        }

        [Fact]
        public void ACrossSceneSourceOutlivesItsSceneAndGoesAwayWhenItsClipEnds()
        {
            var log = new List<string>();
            // Registers an empty scene named Next so that LoadScene below has a target.
            EngineHost.RegisterScene("Next", () => { });
            var speaker = Speaker<CrossSceneBankedAudioSourceBehaviour>(log, "_bank", Bank(Clip("outro", 0.5f)));

            speaker.Play();
            // Loading Next replaces the current scene, yet this source type is expected to stay
            // alive while its 0.5 s clip plays.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
            EngineHost.RunFrames(5);
            Assert.True(speaker != null && speaker.IsPlaying);
            EngineHost.RunFrames(25);
            // After about 0.6 s the clip has ended and the speaker has been destroyed; Unity's
            // overloaded == makes a destroyed object compare equal to null.
            Assert.True(speaker == null);
            Assert.Equal(new[] { "start outro", "finish outro" }, log);
        }

        [Theory]
        [InlineData("English", 1f)]
        [InlineData("French", 0.5f)]
        public void VoiceOverPlaysTheClipOfTheCurrentLanguageAndTheTaskWaitsForIt(string language, float length)
        {
            // The clip name is the language's first two letters in upper case, then an underscore
            // and the suffix: English gives EN_DRIVE_BRIEFING and French gives FR_DRIVE_BRIEFING.
            LocalizationManager.CurrentLanguage = language;
            var source = Add<AudioSource>(new GameObject("Voice"));
            var line = new SerializedLocalAudioClip();
            SetField(line, "_key", "briefing");
            SetField(line, "_fileNameSuffix", "DRIVE_BRIEFING");
            var voice = Add<LocalizedAudioPlayerBehaviour>(source.gameObject, "_source", source, "_serializedClips", new List<SerializedLocalAudioClip> { line });
            var finished = 0;
            voice.Finished += (s, e) => finished++;
            // With _waitForFinished set, the task returns Running until the clip ends instead of
            // succeeding at once.
            var task = new PlayOneShotLocalizedAudioActionTask { _audioKey = new BBParameter<string>("briefing"), _waitForFinished = new BBParameter<bool>(true) };

            Assert.Equal(Status.Running, task.ExecuteAction(voice, null));
            Assert.Equal(language.Substring(0, 2).ToUpperInvariant() + "_DRIVE_BRIEFING", source.clip.name);
            Assert.Equal(length, voice.GetClipLength("briefing"));
            // RunTask ticks the task every frame until it succeeds, which should take the clip
            // length plus at most 0.1 s of frame slack, with Finished raised exactly once.
            Assert.Equal(Status.Success, EffectsTests.RunTask(task, voice));
            Assert.InRange(Time.time, length, length + 0.1f);
            Assert.Equal(1, finished);
            // Playing a key that no serialized clip holds is expected to return a length of 0.
            Assert.Equal(0f, voice.Play("unknown"));
        }

        [Fact]
        public void ALocalizedPlayerDestroyedLogsTheClipsItNeverPlayed()
        {
            var source = Add<AudioSource>(new GameObject("Voice"));
            var lines = new List<SerializedLocalAudioClip> { new SerializedLocalAudioClip(), new SerializedLocalAudioClip() };
            SetField(lines[0], "_key", "briefing");
            SetField(lines[0], "_fileNameSuffix", "DRIVE_BRIEFING");
            SetField(lines[1], "_key", "unused");
            // Both entries share a suffix but only briefing is played, so the error raised on
            // destroy should name the unused key alone.
            SetField(lines[1], "_fileNameSuffix", "DRIVE_BRIEFING");
            var voice = Add<LocalizedAudioPlayerBehaviour>(source.gameObject, "_source", source, "_serializedClips", lines);

            voice.Play("briefing");
            Object.Destroy(voice);
            // Destroy takes effect at the end of the frame, so one frame has to run before the
            // error appears in EngineHost.Log.
            EngineHost.RunFrame();
            Assert.Contains(EngineHost.Log, l => l.Key == LogType.Error && l.Value == "LocalizedAudioPlayer never played the following clips:\nKey: unused Clip Name: EN_DRIVE_BRIEFING");
        }

        [Fact]
        public void VolumeLevelsMapOntoTheMixerBetweenSilenceAndTheAssetLevelAndAMonitorMutesThemAll()
        {
            var mixer = ComponentsHost.CreateAudioMixer("Main", new[] { "Music", "Fx", "Voice" }, new[] { "Normal", "Ducked" });
            // The -10 dB set here is the Music level the asset starts with, which is the top of
            // its normalized range.
            mixer.SetFloat("Music", -10f);
            var music = Make<NormalizedAudioLevelsBehaviour>("_mixer", mixer, "_volumeParameterName", "Music", "_playerPrefsKey", "MusicLevel");
            // Fx has a default normalized level and no prefs key; Voice has neither.
            var fx = Make<NormalizedAudioLevelsBehaviour>("_mixer", mixer, "_volumeParameterName", "Fx", "_defaultNormalizedLevel", 0.5f);
            var voice = Make<NormalizedAudioLevelsBehaviour>("_mixer", mixer, "_volumeParameterName", "Voice");
            Make<SoundSettingsSingletonBehaviour>("_musicLevels", new List<NormalizedAudioLevelsBehaviour> { music },
                "_soundFxLevels", new List<NormalizedAudioLevelsBehaviour> { fx }, "_voiceOverLevels", new List<NormalizedAudioLevelsBehaviour> { voice });
            var monitor = Make<AbstractMonitorBehaviour>();
            Make<MuteAllSoundsOnMonitorReportedBehaviour>("_monitor", monitor, "_soundSettingsDependencyProvider", Make<SoundSettingsDependencyBehaviour>());
            float level;

            Assert.True(mixer.GetFloat("Music", out level) && level == -10f);
            // Normalized levels map linearly from -80 dB at 0 to the asset level at 1, so 0.5
            // gives -80 + 0.5 * (-10 - -80) = -45 dB, and that decibel value is also saved under
            // MusicLevel.
            music.SetNormalizedVolume(0.5f);
            Assert.True(mixer.GetFloat("Music", out level) && level == -45f);
            Assert.Equal(-45f, PlayerPrefs.GetFloat("MusicLevel"));
            Assert.Equal(0.5f, music.GetNormalizedVolume());

            // The monitor report reaches every music, effects and voice-over level through the
            // sound settings, driving each to -80 dB and saving the muted level as well.
            monitor.OnReported(System.EventArgs.Empty);
            Assert.Equal(new[] { -80f, -80f, -80f }, new[] { "Music", "Fx", "Voice" }.Select(p => { mixer.GetFloat(p, out level); return level; }));
            Assert.Equal(-80f, PlayerPrefs.GetFloat("MusicLevel"));
        }

        [Fact]
        public void SnapshotTransitionsBlendTheMixerAndReportWhenTheyEnd()
        {
            var mixer = ComponentsHost.CreateAudioMixer("Main", new[] { "Music" }, new[] { "Normal", "Ducked", "Cinematic" });
            // The container holds Ducked; the transition behaviour holds Cinematic, reaches it
            // over 0.5 s and does not start on its own.
            var container = Make<AudioMixerSnapshotContainerBehaviour>("_mixerSnapshot", mixer.FindSnapshot("Ducked"));
            var transition = Make<TransitionToMixerSnapshotBehaviour>("_mixerSnapshot", mixer.FindSnapshot("Cinematic"), "_timeToReach", 0.5f, "_transitionOnStart", false);
            var reports = 0;
            Make<ReportOnMixerSnapshotTransitionedBehaviour>("_transitionToSnapshotBehaviour", transition).Reported += (s, e) => reports++;

            // The mixer reports the target snapshot as current as soon as a transition begins,
            // before the blend has finished.
            container.TransitionTo(0.2f);
            Assert.Same(mixer.FindSnapshot("Ducked"), ComponentsHost.CurrentMixerSnapshot(mixer));
            transition.TransitionTo();
            Assert.Same(mixer.FindSnapshot("Cinematic"), ComponentsHost.CurrentMixerSnapshot(mixer));
            // 20 frames, about 0.4 s, falls short of the 0.5 s blend, so no report yet; 10 more
            // frames pass it and the report fires once.
            EngineHost.RunFrames(20);
            Assert.Equal(0, reports);
            EngineHost.RunFrames(10);
            Assert.Equal(1, reports);
        }

        [Fact]
        public void AudioTasksPlayAndStopSources()
        {
            var ambience = Add<AudioSource>(new GameObject("Ambience"));
            ambience.clip = Clip("wind", 2f);
            var radio = Add<AudioSource>(new GameObject("Radio"));
            radio.clip = Clip("static", 2f);

            // The environment task plays its own _audioSource and needs no agent, while the other
            // tasks act on the agent source passed to them.
            Assert.Equal(Status.Success, new PlayEnvironmentSoundActionTask { _audioSource = ambience }.ExecuteAction(null, null));
            Assert.Equal(Status.Success, new PlayAudioSourceActionTask().ExecuteAction(radio, null));
            Assert.True(ambience.isPlaying && radio.isPlaying);
            Assert.Equal(Status.Success, new StopAudioSourceActionTask().ExecuteAction(radio, null));
            Assert.False(radio.isPlaying);
            // The one-shot task waits for the 0.3 s ping to end, so Time.time lands between 0.3
            // and 0.4 s.
            var oneShot = new Scripts.PlayAudioSourceOneShotActionTask { _clip = new BBParameter<AudioClip>(Clip("ping", 0.3f)), _waitForFinished = new BBParameter<bool>(true) };
            Assert.Equal(Status.Success, EffectsTests.RunTask(oneShot, radio));
            Assert.InRange(Time.time, 0.3f, 0.4f);
        }
    }
}
