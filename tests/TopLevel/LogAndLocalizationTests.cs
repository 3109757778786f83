/*
 * Drives logging and localization behaviours through the engine host and checks what reaches text
 * labels. The IFTTT test chains a gesture monitor, a poster, success and failure reporters and two
 * log writers onto one scrolling log, then counts log lines as posts succeed or fail. The other
 * tests check the log's 32-entry cap, keyed labels under different languages and platforms,
 * integer formatting and voice-over subtitles. Log lines are matched with the Line pattern, which
 * accepts any timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IFTTT;
using ModulePresentationV2;
using Scripts.SoundEffects;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Localization.LocalizationUtility;

namespace Tests.TopLevel
{
    public class LogAndLocalizationTests : EngineTest
    {
        /// <summary>
        /// postTo remaps this address with EngineHost.MapUrl, so each gesture's post reaches the
        /// server chosen for that step.
        /// </summary>
        private const string Ingress = "https://ifttt-staging.api.example/";

        [Fact]
        public void ForceControlPostsAndSuccessesAreLoggedAndThreeFailuresInARowLeaveOnlyTheTroubleShootHint()
        {
            using (var account = new AccountServer { Username = "Rey" })
            using (var ifttt = new IftttServer())
            {
                var auth = Make<SytavanAuth>("_authenticationUrl", account.Url);
                auth.Authenticate();
                // Posting needs a signed-in account, so the test waits for authentication before
                // wiring the behaviours.
                RunUntil(() => auth.IsAuthenticated, "the sign-in");
                var gesture = Make<AbstractMonitorBehaviour>();
                var post = Make<PostIFTTTOnMonitorReportedBehaviour>("_monitor", gesture, "_eventName", "push");
                var failed = Make<ReportOnIFTTTEventFailedBehaviour>("_ifttEvent", post);
                var succeeded = Make<ReportOnIFTTTEventSucceededBehaviour>("_ifttEvent", post);
                var text = new GameObject("log").AddComponent<Text>();
                var log = Make<ScrollingLogTextBehaviour>("_text", text, "_scrollbar", new GameObject("bar").AddComponent<Scrollbar>());
                Make<AppendIFTTTMessageLogBehaviour>("_reportOnPost", Make<ReportOnIFTTTEventPostedBehaviour>("_ifttEvent", post),
                    "_reportOnSuccess", succeeded, "_reportOnFail", failed, "_log", log, "_gestureKey", "PUSH");
                Make<AppendIFTTTTroubleShootLogBehaviour>("_reportOnSuccess", new AbstractMonitorBehaviour[] { succeeded }, "_reportOnFail", new AbstractMonitorBehaviour[] { failed },
                    "_log", log, "_troubleShootMessageKey", "FORCE CONTROL TROUBLESHOOT");
                var answers = 0;
                failed.Reported += (sender, e) => answers++;
                succeeded.Reported += (sender, e) => answers++;
                // before is captured ahead of the gesture, so RunUntil waits for exactly one new
                // success or failure report from this post rather than an earlier one.
                Action<string> postTo = url =>
                {
                    var before = answers;
                    EngineHost.MapUrl(Ingress, url);
                    gesture.OnReported(EventArgs.Empty);
                    RunUntil(() => answers == before + 1, "the answer from " + url);
                };
                EngineHost.RunFrame();

                postTo(ifttt.Url);
                Assert.Single(ifttt.Events);
                Assert.Matches(Line("Force Control sent: PUSH") + Line("Force Control success: PUSH") + "$", text.text);

                // The loopback address is treated as a failure by the assertions below.
                postTo("http://127.0.0.1:9/");
                postTo("http://127.0.0.1:9/");
                // The success here breaks the run of two failures, so the failures in the loop
                // count from zero.
                postTo(ifttt.Url);
                for (var attempt = 1; attempt <= 3; attempt++)
                {
                    postTo("http://127.0.0.1:9/");
                    // Each post adds a "sent" line and a result line: 2 after the first post, 8
                    // after the next three, then 10 and 12, but the third failure in a row
                    // replaces the log with the single troubleshoot line.
                    Assert.Equal(attempt < 3 ? 8 + 2 * attempt : 1, text.text.Count(c => c == '\n'));
                }

                Assert.Matches(Line(GetLocalizedString("FORCE CONTROL TROUBLESHOOT")) + "$", text.text);
            }
        }

        [Fact]
        public void TheLogKeepsItsLast32EntriesMarksErrorsInRedAndClears()
        {
            var text = new GameObject("log").AddComponent<Text>();
            var bar = new GameObject("bar").AddComponent<Scrollbar>();
            var log = Make<ScrollingLogTextBehaviour>("_text", text, "_scrollbar", bar);

            for (var i = 1; i <= 32; i++)
            {
                log.AppendEntry("entry " + i);
            }

            // Thirty-three entries go in and only the last 32 stay, so "entry 1" is dropped and
            // the error line is wrapped in a red colour tag.
            log.AppendEntry("boom", isError: true);
            Assert.Equal(32, text.text.Count(c => c == '\n'));
            Assert.StartsWith("entry 2\n", text.text);
            Assert.EndsWith("entry 32\n<color=red>boom</color>\n", text.text);
            // The scrollbar is moved off zero first so that Clear is seen to reset it.
            bar.value = 1f;
            log.Clear();
            Assert.Equal(string.Empty, text.text);
            Assert.Equal(0f, bar.value);
        }

        [Theory]
        [InlineData(SystemLanguage.English, "Rare", "")]
        [InlineData(SystemLanguage.ChineseSimplified, "designed", "FZCuYuan-M03")]
        public void ALabelShowsItsKeysTranslationAndTakesTheChineseFontInChinese(SystemLanguage language, string shown, string font)
        {
            // In English the key gives "Rare" and the font keeps its unnamed default; in Chinese
            // the label keeps its earlier text and only the font is swapped for the Chinese one.
            EngineHost.SetSystemLanguage(language);
            var label = new GameObject("label").AddComponent<Text>();
            label.text = "designed";
            label.font = new Font();

            var localizer = Add<LabelLocalizerBehavior>(label.gameObject, "m_Key", "RARITY_NAME_3");

            Assert.Equal(shown, label.text);
            Assert.Equal(font, label.font.name);
            // A key set after Awake must update the label at once, giving "Ultimate" in English
            // and leaving the text unchanged in Chinese.
            localizer.Key = "RARITY_NAME_5";
            Assert.Equal(language == SystemLanguage.English ? "Ultimate" : "designed", label.text);
        }

        [Theory]
        [InlineData(RuntimePlatform.IPhonePlayer, "Common")]
        [InlineData(RuntimePlatform.Android, "Uncommon")]
        public void APlatformLabelTakesItsPlatformsKeyOverTheDefault(RuntimePlatform platform, string shown)
        {
            // Only the Android setting exists, so Android takes RARITY_NAME_2 ("Uncommon") and any
            // other platform falls back to the default key RARITY_NAME_1 ("Common").
            EngineHost.SetPlatform(platform);
            var android = new PlatformLocalizationSetting();
            SetField(android, "m_platform", RuntimePlatform.Android);
            SetField(android, "m_key", "RARITY_NAME_2");
            var label = new GameObject("label").AddComponent<Text>();
            Add<PlatformLabelLocalizerBehavior>(label.gameObject, "m_defaultKey", "RARITY_NAME_1",
                "m_platformLocalizations", new List<PlatformLocalizationSetting> { android });

            EngineHost.RunFrame();

            Assert.Equal(shown, label.text);
        }

        /// <summary>
        /// The parameter 3 fills {0}; a format that refers to a missing {1} leaves the label
        /// showing the key text unchanged.
        /// </summary>
        [Theory]
        [InlineData("{0} HOLOCRONS FOUND", "3 HOLOCRONS FOUND")]
        [InlineData("{1} HOLOCRONS FOUND", "{1} HOLOCRONS FOUND")]
        public void ANumberIsFormattedIntoItsLocalizedLabel(string key, string shown)
        {
            var label = new GameObject("label").AddComponent<Text>();
            Make<LocalizeLabelWithIntParameterBehaviour>("_parameter", 3, "_localizationKey", key, "_textLabel", label);

            EngineHost.RunFrame();

            Assert.Equal(shown, label.text);
        }

        [Fact]
        public void AVoiceOverShowsTheSubtitleOfItsClipUntilItEnds()
        {
            var clip = new SerializedLocalAudioClip();
            SetField(clip, "_key", "card name");
            SetField(clip, "_fileNameSuffix", "FA_CARD_NAME_1");
            var voiceOver = Make<LocalizedAudioPlayerBehaviour>("_source", new GameObject("voice").AddComponent<AudioSource>(),
                "_serializedClips", new List<SerializedLocalAudioClip> { clip });
            var subtitle = new GameObject("subtitle").AddComponent<Text>();
            Make<LocalizedSubtitleTextPopulatorBehaviour>("_textField", subtitle, "_localizedAudio", voiceOver);

            // Playing the clip by its key shows the subtitle at once, and two frames later it is
            // empty again once the clip has ended.
            voiceOver.Play("card name");
            Assert.Equal("Wise Teacher", subtitle.text);
            EngineHost.RunFrames(2);
            Assert.Equal(string.Empty, subtitle.text);
        }

        private static string Line(string message)
        {
            // Matches a bracketed hh:mm:ss stamp of any value, the escaped message and the newline
            // each log entry ends with.
            return "\\[\\d\\d:\\d\\d:\\d\\d\\] " + Regex.Escape(message) + "\n";
        }
    }
}
