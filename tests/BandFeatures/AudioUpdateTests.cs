/*
 * Tests the band's voice-pack features against the simulated band: the update button's enabling,
 * the audio-info read after the firmware check, upload retries and failure reports, the progress
 * screen, the language picker with its analytics event, the plug-in prompt's layout and the
 * background volume drop. Band tests start from ConnectedCore or Core, then attach the adapter and
 * screen behaviours. Sim switches set band state, or make uploads fail, and Sim counters check
 * which commands arrived. UploadModule builds the upload module prefab shared by the retry and
 * failure tests.
 */
using System.Collections.Generic;
using System.Linq;
using AudioUpdater;
using AudioUploading;
using ButtonClickedMonitor;
using ConditionsV2;
using Connection.Behaviours;
using Prime31;
using Scripts.Analytics;
using Scripts.AudioUpdater.Analytics;
using Scripts.Settings;
using Scripts.Settings.Persistence;
using Scripts.SoundEffects;
using Sytavan;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.BandFeatures
{
    public class AudioUpdateTests : BandTest
    {
        /// <summary>The upload module's prefab: its starter, failure monitor and completion end condition.</summary>
        private static AudioUpdaterModuleFactoryBehaviour UploadModule(ForceBandAudioLanguageProviderBehaviour languages, int maxAttempts)
        {
            var prefab = EngineHost.CreatePrefab("AudioUpdaterModule");
            // The short delay, retry interval and progress timeout keep the simulated retries
            // within a test's wait. maxAttempts caps how many times the upload is started.
            var starter = Add<StartAudioUpdaterWithProvidedLanguageBehaviour>(prefab, "_startDelay", 0.1f, "_retryInterval", 0.1f,
                "_progressNotReportedTimeout", 0.5f, "_maxAttempts", maxAttempts);
            // The failure reporter watches this same starter, which the failure test looks up by
            // type after the module is shown.
            Add<ReportOnAudioUploadFailedBehaviour>(prefab, "_audioUpdaterStarter", starter);
            var done = Add<AudioUpdateCompletedActiveConditionBehaviour>(prefab);
            // The module ends through the completion condition, which is its only end condition.
            var view = Add<AudioUpdaterModuleBehaviour>(prefab, "_updateStarter", starter, "_endConditions", new AbstractActiveConditionBehaviour[] { done });
            return Make<AudioUpdaterModuleFactoryBehaviour>("_viewPrefab", view, "_audioLanguageProvider", languages);
        }

        [Theory]
        [InlineData("English", 12, true, false)]
        [InlineData("French", 12, true, true)]
        [InlineData("French", 13, true, false)]
        [InlineData("Japanese", 13, false, true)]
        public void TheUpdateButtonIsEnabledForAnIncompletePackOrAnOldTranslation(string language, int revision, bool complete, bool enabled)
        {
            // These cases set the band's reported language, revision and completeness. English 12
            // complete leaves the button disabled, French 12 complete enables it, French 13
            // complete leaves it disabled, and an incomplete Japanese 13 pack enables it.
            ConnectedCore();
            var updater = Make<ForceBandAudioUpdaterAdapterBehaviour>();
            var button = Make<Button>();
            Make<SetButtonInteractableOnForceBandAudioUpdateAvailableBehaviour>("_button", button);
            AudioInfoReceivedEventArgs info = null;
            updater.AudioInfoReceived += (sender, e) => info = e;
            Sim.SIM_set("lang", language);
            Sim.SIM_set("rev", revision.ToString());
            Sim.SIM_set("complete", complete ? "1" : "0");

            Make<RequestAudioInfoOnStartBehaviour>();
            // Waiting for the info event ensures the button has received the same reply before it
            // is checked.
            RunUntil(() => info != null, "the audio info");
            Assert.Equal(enabled, button.interactable);
        }

        [Fact]
        public void TheAudioInfoIsReadOnceTheBandsFirmwareIsFoundUpToDate()
        {
            var core = Core();
            var updater = Make<ForceBandAudioUpdaterAdapterBehaviour>();
            // The firmware provider is given a local address rather than a real server, so the
            // check works from the bundled version alone.
            var offline = Make<ForceBandFirmwareInternetProviderBehaviour>("_url", "http://127.0.0.1:9/firmware");
            var firmware = Make<CheckForceBandFirmwareBehaviour>("_bundledFirmwareVersion", "1.0.0",
                "_bundledFirmwareVersionFilename", "firmware-1.0.0.zip", "_firmwareInternetProvider", offline);
            // The audio info is requested only after the firmware check passes, so nothing is read
            // until the band connects.
            Make<CheckAudioInfoOnFirmwareOkBehaviour>("_checkForcebandFirmwareBehaviour", firmware);
            AudioInfoReceivedEventArgs info = null;
            updater.AudioInfoReceived += (sender, e) => info = e;
            EngineHost.RunFrame();

            Connected(core);
            RunUntil(() => info != null, "the audio info");
            // The info comes from the simulated band's default revision, as no revision was set in
            // this test.
            Assert.Equal(10, info.Revision);
        }

        [Fact]
        public void AnUploadInTheChosenLanguageIsRetriedAfterAFailureAndEndsTheModuleOnce()
        {
            ConnectedCore();
            Make<ForceBandAudioUpdaterAdapterBehaviour>();
            var languages = Languages();
            languages.AudioLanguage = AudioLanguage.FRENCH;
            var module = UploadModule(languages, 16);
            int? ended = null;
            module.Ended += (sender, e) => ended = e.ResolutionCode;

            // Only the next upload fails, so the first attempt fails and the retry succeeds. That
            // makes two upload starts.
            Sim.SIM_failNextAudioUpload(5);
            module.Show();
            RunUntil(() => ended != null, "the module to end");
            Assert.Equal(2, Sim.SIM_receivedCount("austartupload"));
            // The uploaded manifest path is the provider's French path with "ForceBandAudio/" in
            // front, and only required files are sent.
            Assert.Contains("ForceBandAudio/French/manifest.csv;", Sim.LastReceived("austartupload"));
            Assert.Contains("filter=Required;", Sim.LastReceived("austartupload"));
            // After the upload the band is unlocked and reports the French pack at revision 12 as
            // complete.
            Assert.Equal(new[] { "0", "French", "12", "1" }, new[] { "locked", "lang", "rev", "complete" }.Select(Sim.Get));

            // Runs for up to a second and then checks that no third upload started after the
            // module ended.
            EngineHost.RunUntil(() => Sim.SIM_receivedCount("austartupload") > 2, 1f);
            Assert.Equal(2, Sim.SIM_receivedCount("austartupload"));
        }

        [Fact]
        public void AnUploadThatFailsOnEveryAttemptIsReported()
        {
            ConnectedCore();
            Make<ForceBandAudioUpdaterAdapterBehaviour>();
            var module = UploadModule(Languages(), 1);
            Sim.SIM_failNextAudioUpload(5);
            module.Show();
            var reported = false;
            // The report handler is attached after Show but before any frame runs, so it cannot
            // miss the report.
            Object.FindObjectOfType<ReportOnAudioUploadFailedBehaviour>().Reported += (sender, e) => reported = true;

            RunUntil(() => Sim.SIM_receivedCount("austartupload") == 1, "the first upload");
            // A second failure is set only after the first upload has started, so it hits the next
            // one.
            Sim.SIM_failNextAudioUpload(6);
            RunUntil(() => reported, "the failure report");
            Assert.Equal(2, Sim.SIM_receivedCount("austartupload"));
        }

        [Fact]
        public void TheProgressScreenShowsBarsFileCountTimeLeftAndDots()
        {
            ConnectedCore();
            var updater = Make<ForceBandAudioUpdaterAdapterBehaviour>();
            var overall = Make<Slider>();
            var perFile = Make<Slider>();
            Make<FillSliderOnAudioUpdateProgressBehaviour>("_slider", overall);
            Make<FillSliderOnAudioUpdateProgressBehaviour>("_slider", perFile, "_perFileProgress", true);
            var files = Make<Text>();
            Make<UpdateLabelWithAudioUpdateCurrentFileOfTotalFilesBehaviour>("_label", files);
            var estimate = Make<AudioUpdateTimeEstimateCalculatorBehaviour>();
            var timeLeft = Make<Text>();
            Make<UpdateLabelWithAudioTimeEstimateBehaviour>("_label", timeLeft, "_estimateCalculator", estimate, "_format", "{0} s");
            var dots = Make<Text>();
            Make<AnimateLabelOverTimeBehaviour>("_label", dots);
            var complete = false;
            updater.UpdateComplete += (sender, e) => complete = true;
            var shown = new HashSet<string>();

            updater.UpdateAudio("English/manifest.csv", AudioLanguage.ENGLISH, 12, true);
            // Each frame's file-count and dots text is recorded as a side effect of the wait
            // condition. HashSet.Add returns false for a pair already seen, so the wait ends on a
            // completed frame whose pair is new.
            RunUntil(() => shown.Add(files.text + "|" + dots.text) && complete, "the upload");
            // One more frame lets the bars and labels take in the final progress.
            EngineHost.RunFrame();
            Assert.Equal(new[] { 1f, 1f }, new[] { overall.value, perFile.value });
            Assert.Contains(shown, s => s.StartsWith("1 / 3|"));
            Assert.Equal("3 / 3", files.text);
            // At completion nothing is left, so the estimate prints 0 in the given format.
            Assert.Equal("0 s", timeLeft.text);
            // Collects the dots label over 200 frames so that the animation's shortest and longest
            // strings both appear.
            for (var i = 0; i < 200; i++)
            {
                EngineHost.RunFrame();
                shown.Add(dots.text);
            }
            Assert.Contains(". . . . . . .", shown);
            Assert.Contains(".", shown);
        }

        [Fact]
        public void PickingAVoiceLanguageSetsTheProviderAndIsLoggedOnConfirm()
        {
            EngineHost.MapUrl("https://www.bing.com/", "http://127.0.0.1:9/");
            var analytics = new GameObject("Analytics");
            Add<InitializeTemporaryCachePathOnStartBehaviour>(analytics);
            Add<AnalyticsControlBehaviour>(analytics, "_flurryAdapter", Add<FlurryAdapterBehaviour>(analytics));
            var languages = Languages();
            var prefab = EngineHost.CreatePrefab("ChangeLanguageModule");
            var dropdown = Add<Dropdown>(prefab);
            Add<PopulateDropDownTextWithAudioLanguagesOnAwakeBehaviour>(prefab, "_dropDown", dropdown);
            var setter = Add<SetAudioLanguageOnDropdownValueChangedBehaviour>(prefab, "_dropDown", dropdown);
            var confirm = Add<SendReportBehaviour>(prefab);
            var logger = Add<LogAudioLanguageSettingOnReportedBehaviour>(prefab, "_container", Add<AnalyticsControlContainerBehaviour>(prefab), "_monitor", confirm);
            var view = Add<ChangeLanguageModuleBehaviour>(prefab, "_audioLanguageSetter", setter, "_audioLanguageLogger", logger,
                "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var factory = Make<ChangeLanguageModuleFactoryBehaviour>("_viewPrefab", view, "_audioLanguageProvider", languages);
            EngineHost.RunFrame();

            factory.Show();
            var shown = Object.FindObjectOfType<Dropdown>();
            // The picker lists eight languages, and index 1 is French.
            Assert.Equal(8, shown.options.Count);
            Assert.Equal("FRANÇAIS", shown.options[1].text);
            // Setting the Dropdown's value fires its change event, so the provider switches to the
            // French pack at once.
            shown.value = 1;
            Assert.Equal("French/manifest.csv", languages.CurrentData.ManifestRelativePath);
            Object.FindObjectOfType<SendReportBehaviour>().SendReport();
            var logged = FlurryAnalytics.Events.Last();
            Assert.Equal("AudioLanguageChanged", logged.Name);
            // The event parameter key is "Langage", spelled exactly as the logger sends it.
            Assert.Equal("FRENCH", logged.Parameters["Langage"]);
        }

        [Fact]
        public void ThePlugInPromptShowsTheDoubleButtonLayoutWhenAsked()
        {
            var prefab = EngineHost.CreatePrefab("PluginDevicesPrompt");
            var single = new GameObject("Single");
            var pair = new GameObject("Double");
            // The two layouts are children of the prefab, so they are copied with it and found by
            // name under the shown instance.
            single.transform.SetParent(prefab.transform);
            pair.transform.SetParent(prefab.transform);
            var view = Add<PluginDevicesPromptModuleBehaviour>(prefab, "_singleButtonObjects", single, "_doubleButtonObjects", pair,
                "_endConditions", new AbstractActiveConditionBehaviour[0]);
            var factory = Make<PluginDevicesPromptModuleFactoryBehaviour>("_viewPrefab", view, "_showDoubleButtonLayout", true);

            factory.Show();
            var shown = Object.FindObjectOfType<PluginDevicesPromptModuleBehaviour>().transform;
            Assert.False(shown.Find("Single").gameObject.activeSelf);
            Assert.True(shown.Find("Double").gameObject.activeSelf);
        }

        [Fact]
        public void EveryVolumeDropsWhileTheAppIsInTheBackground()
        {
            var mixer = ComponentsHost.CreateAudioMixer("Master", new[] { "Music", "Sfx", "Voice" }, new string[0]);
            var sound = new GameObject("Sound");
            var levels = new[] { "Music", "Sfx", "Voice" }
                .Select(p => new List<NormalizedAudioLevelsBehaviour> { Add<NormalizedAudioLevelsBehaviour>(sound, "_mixer", mixer, "_volumeParameterName", p) })
                .ToArray();
            Add<SoundSettingsSingletonBehaviour>(sound, "_musicLevels", levels[0], "_soundFxLevels", levels[1], "_voiceOverLevels", levels[2]);
            var settings = Add<SoundSettingsDependencyBehaviour>(sound);
            // While the app is in the background, every channel is set to 0.25.
            Add<BackgroundVolumeControllerBehaviour>(sound, "_soundSettingsDependencyProvider", settings, "_volumeToSetOnBackgrounded", 0.25f);

            EngineHost.SetPaused(true);
            Assert.Equal(new[] { 0.25f, 0.25f, 0.25f }, new[] { settings.GetMusicVolume(), settings.GetSoundFxVolume(), settings.GetVoiceOverVolume() });
            EngineHost.SetPaused(false);
            // Resuming restores each channel to 1, the level it had before the pause.
            Assert.Equal(new[] { 1f, 1f, 1f }, new[] { settings.GetMusicVolume(), settings.GetSoundFxVolume(), settings.GetVoiceOverVolume() });
        }
    }
}
