/*
 * Tests the settings screen's behaviours in the simulated engine. They cover the sound sliders
 * backed by an audio mixer and saved levels, the band's volume slider, the name, version and
 * branch labels, the account label, the support and location buttons, the touch-driving toggle and
 * the aim-mode switch. Each test builds only the components it needs with Make and Add, which take
 * field names and values in pairs. It then runs frames through EngineHost, or waits with RunUntil,
 * before asserting. A preference written before Relaunch is read back after it, so later steps
 * rely on saved values surviving the relaunch.
 */
using System.Collections.Generic;
using ConditionsV2;
using ModulePresentationV2;
using Scripts.AppFlow.Behaviours;
using Scripts.Settings;
using Scripts.Settings.Persistence;
using Scripts.SoundEffects;
using Settings;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static Sytavan.ForceBandToy;

namespace Tests.AppFlow
{
    public class SettingsScreenTests : AppFlowTest
    {
        /// <summary>
        /// Uses the mixer parameter name as the saved-preference key too, so a level saved under
        /// "Music" is the one the Music levels component reads back.
        /// </summary>
        private static NormalizedAudioLevelsBehaviour Levels(GameObject coreApp, AudioMixer mixer, string parameter)
        {
            return Add<NormalizedAudioLevelsBehaviour>(coreApp, "_mixer", mixer, "_volumeParameterName", parameter, "_playerPrefsKey", parameter);
        }

        /// <summary>
        /// Reads the mixer's current value for the parameter in decibels. The bool that GetFloat
        /// returns is ignored, so a missing parameter reads as 0.
        /// </summary>
        private static float Level(AudioMixer mixer, string parameter)
        {
            float level;
            mixer.GetFloat(parameter, out level);
            return level;
        }

        [Fact]
        public void SoundSlidersStartAtTheSavedLevelsAndSetTheMixerAndTheSubtitles()
        {
            // Saves a music level before anything is built, so the sliders start from a saved
            // value rather than a default. With the asserted values below, -40 dB shows as 0.5 on
            // the slider.
            PlayerPrefs.SetFloat("Music", -40f);
            var mixer = ComponentsHost.CreateAudioMixer("Master", new[] { "Music", "Fx", "VoiceOver" }, new string[0]);
            var coreApp = new GameObject("CoreApp");
            // Builds the sound singleton and its three level lists in one BuildObjects call. Each
            // list holds a single levels component tied to its own mixer parameter and preference
            // key.
            EngineHost.BuildObjects(() => Add<SoundSettingsSingletonBehaviour>(coreApp, "_musicLevels", new List<NormalizedAudioLevelsBehaviour> { Levels(coreApp, mixer, "Music") },
                "_soundFxLevels", new List<NormalizedAudioLevelsBehaviour> { Levels(coreApp, mixer, "Fx") }, "_voiceOverLevels", new List<NormalizedAudioLevelsBehaviour> { Levels(coreApp, mixer, "VoiceOver") }));
            var settings = Make<SoundSettingsDependencyBehaviour>();
            var music = Make<Slider>();
            // The two behaviours on each slider name their settings field differently
            // ("_settingsDependencyProvider" against "_soundSettingsDependencyProvider"). The name
            // passed must match each component's own field.
            Add<SetMusicSliderValueOnStartBehaviour>(music.gameObject, "_slider", music, "_settingsDependencyProvider", settings);
            Add<SetMusicVolumeOnSliderValueChangedBehaviour>(music.gameObject, "_slider", music, "_settingsDependencyProvider", settings);
            var fx = Make<Slider>();
            Add<SetSoundFXSliderValueOnStartBehaviour>(fx.gameObject, "_slider", fx, "_settingsDependencyProvider", settings);
            Add<SetSoundFXVolumeOnSliderValueChangedBehaviour>(fx.gameObject, "_slider", fx, "_soundSettingsDependencyProvider", settings);
            var subtitles = Make<Slider>();
            Add<SetSubtitlesSliderValueOnStartBehaviour>(subtitles.gameObject, "_slider", subtitles, "_settingsDependencyProvider", settings);
            Add<SetSubtitlesOnSliderValueChangedBehaviour>(subtitles.gameObject, "_slider", subtitles, "_soundSettingsDependencyProvider", settings);
            // One frame runs the start behaviours, which copy the saved levels onto the sliders.
            // Fx has nothing saved and shows 1, and subtitles start off at 0.
            EngineHost.RunFrame();
            Assert.Equal(new[] { 0.5f, 1f, 0f }, new[] { music.value, fx.value, subtitles.value });

            // Setting a Slider's value fires its onValueChanged at once, so the mixer is updated
            // without another frame.
            music.value = 0.25f;
            fx.value = 0f;
            subtitles.value = 1f;

            // The expected pairs fit a straight line from -80 dB at 0 to 0 dB at 1: 0.5 gives -40
            // and 0.25 gives -60. Switching subtitles on is expected to drop the voice-over level
            // to -80.
            Assert.Equal(new[] { -60f, -80f, -80f }, new[] { Level(mixer, "Music"), Level(mixer, "Fx"), Level(mixer, "VoiceOver") });
            Assert.True(settings.GetSubtitlesShown());
        }

        [Fact]
        public void TheVolumeSliderShowsTheBandsVolumeSendsTheNewOneAndPlaysTheTestSound()
        {
            // The simulated band starts at volume 90, which the slider must pick up once the app
            // reads it.
            Sim.SIM_set("vol", "90");
            var adapter = MakeBandCoreApp();
            EngineHost.RunFrame();
            ConnectThroughApp(adapter);
            var slider = Make<Slider>();
            // The band's volume is a byte, so the slider runs from 0 to 255.
            slider.maxValue = 255f;
            // This monitor stands for the slider being released. Reporting it sends the slider's
            // value to the band and plays the test sound.
            var released = Make<Assets.Scripts.UI.MonitorReportedBehaviour>();
            Add<SetSliderValueOnForceBandVolumeReceivedBehaviour>(slider.gameObject, "_slider", slider);
            Add<SetForceBandVolumeWithSliderOnMonitorReportedBehaviour>(slider.gameObject, "_monitors", new AbstractMonitorBehaviour[] { released }, "_slider", slider);
            Add<PlayForceBandSoundOnMonitorReportedBehaviour>(slider.gameObject, "_monitors", new AbstractMonitorBehaviour[] { released }, "_playbackMode", AudioPlaybackMode.Immediately);
            var volumeChanged = Make<ForceBandAudioVolumeChangedPassiveConditionBehaviour>();
            Make<ReadForceBandVolumeOnStartBehaviour>();
            RunUntil(() => slider.value == 90f, "the band's volume on the slider");
            // Reading the band's volume alone must not meet the volume-changed condition.
            Assert.False(volumeChanged.IsMet);

            slider.value = 200f;
            released.Report();
            // Waits until the band holds the new volume and has been told to play the expected
            // sound section.
            RunUntil(() => Sim.Get("vol") == "200" && Sim.Get("sec") == "1422", "the new volume and the test sound");

            Assert.True(volumeChanged.IsMet);
        }

        [Fact]
        public void LabelsShowTheBandItsNicknameTheAppVersionAndTheBuildBranch()
        {
            var adapter = MakeBandCoreApp();
            var current = Make<Text>();
            Add<SetCurrentForceBandNameLabelBehaviour>(current.gameObject, "_label", current, "_format", "Band: {0}");
            var deviceId = Make<Text>();
            Add<SetFBNameLabelWithLocalizedFormatBehaviour>(deviceId.gameObject, "_label", deviceId, "_formatKey", "DEVICE ID: {0}");
            var saved = Make<Text>();
            Add<MyForceBand.SetForceBandNameTextBehaviour>(saved.gameObject, "_text", saved, "_format", "Saved: {0}");
            var textMesh = Make<TextMesh>();
            Add<MyForceBand.SetForceBandTextMeshLabelBehaviour>(textMesh.gameObject, "_textMeshLabel", textMesh, "_prefix", "Name: ");
            var version = Make<Text>();
            Add<SetAppVersionLabelWithLocalizedFormatBehaviour>(version.gameObject, "_label", version, "_formatKey", "Version {0}");
            var branch = Make<Text>();
            // Unlike the other labels, which get their format from a field, the branch label takes
            // its format from its own starting text.
            branch.text = "Branch: {0}";
            Add<SetBuildBranchLabelBehaviour>(branch.gameObject, "_label", branch, "_fileName", "BuildBranch.txt");
            Add<ForceBandNamePrefUpdaterBehaviour>(adapter.gameObject);
            EngineHost.RunFrame();
            // Before any band is connected, the saved-name text falls back to "none".
            Assert.Equal("Saved: none", saved.text);

            ConnectThroughApp(adapter);
            // Setting the nickname through the preference singleton must update the current-band
            // label straight away, with no frame run.
            MyForceBandNamePrefManagerBehaviour.Instance.MyForceBandNickName = "Lightning";

            Assert.Equal("Band: Lightning", current.text);
            // The format key passed in capitals is expected to come back in its localized form,
            // "Device ID".
            Assert.Equal("Device ID: FB-TEST", deviceId.text);
            Assert.Equal("Saved: FB-TEST", saved.text);
            Assert.Equal("Name: FB-TEST", textMesh.text);
            Assert.Equal("Version 1.0 (246)", version.text);
            // Trim drops any line ending read from the branch file.
            Assert.Equal("Branch: main", branch.text.Trim());
        }

        [Fact]
        public void TheAccountLabelShowsTheSignedInUserUntilSignOut()
        {
            // The local account server is disposed at the end of the using block. Its Url is what
            // the auth component signs in against.
            using (var account = new Servers.AccountServer { Username = "luke" })
            {
                var auth = Make<SytavanAuth>("_authenticationUrl", account.Url);
                var user = Make<Text>();
                Add<SetTextToUserIDOnAuthenticatedBehaviour>(user.gameObject, "_text", user);
                var signOut = MakeButton("SignOut");
                Make<SignOutOnMonitorReportedBehaviour>("_monitor", signOut);
                EngineHost.RunFrame();

                auth.Authenticate();
                RunUntil(() => auth.IsAuthenticated, "the sign-in");
                // The label shows the username the server reports once authentication succeeds.
                Assert.Equal("luke", user.text);
                Click(signOut);
                // Sign-out takes effect on the click itself, without running a frame.
                Assert.False(auth.IsAuthenticated);
            }
        }

        [Fact]
        public void SupportOpensAMailToTheSupportAddressAndLocationOpensTheSystemSettings()
        {
            // On Android the location button goes through Java calls, which EngineHost records
            // instead of performing.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var support = MakeButton("Support");
            Make<OpenEmailComposerOnMonitorReportedBehaviour>("_monitor", support, "_emailComposer", Make<EmailComposerBehaviour>("_body", "My band & app"));
            var location = MakeButton("Location");
            Make<OpenLocationSettingsOnMonitorReportedBehaviour>("_monitor", location);

            Click(support);
            Click(location);

            // The body is URL-encoded: "My band & app" becomes "My%20band%20%26%20app", with
            // spaces as %20 and the ampersand as %26, and the subject is encoded the same way.
            Assert.Equal(new[] { "mailto:support@vendor.example?subject=Support%20Question%20for%20Force%20Band&body=My%20band%20%26%20app" }, EngineHost.OpenedUrls);
            Assert.Contains("com.ixdenodev.locationsettingsintentprovider.LocationSettingsIntentProvider.GetLocationSettingsIntent", EngineHost.AndroidCalls);
            Assert.Contains("currentActivity.startActivity", EngineHost.AndroidCalls);
        }

        [Fact]
        public void TouchDrivingSwitchedOnSticksLetsANewTouchDismissTheModuleAndTiesTheVirtualButtonToIt()
        {
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var toggle = Make<Toggle>();
            var setting = Make<SetTouchDrivingSettingBehaviour>("_virtualDriveSettingToggle", toggle);
            // The toggle's change is wired to the setting by hand, so clicking it saves the
            // choice.
            toggle.onValueChanged.AddListener(isOn => setting.SetVirtualDriveSetting());
            Click(toggle);
            // The choice is saved as an int under "IsTouchDrivingEnabled", with 1 meaning on.
            Assert.Equal(1, PlayerPrefs.GetInt("IsTouchDrivingEnabled"));

            Relaunch();
            var shownAgain = Make<Toggle>();
            // A fresh setting component after the relaunch must read the saved 1 and switch its
            // toggle on.
            Make<SetTouchDrivingSettingBehaviour>("_virtualDriveSettingToggle", shownAgain);
            Assert.True(shownAgain.isOn);
            // The module has no end conditions, so only the touch-dismiss behaviour can close it.
            var module = Make<ModuleBehaviour>("_endConditions", new AbstractActiveConditionBehaviour[0]);
            Add<DismissModuleOnMouseClickInEditor>(module.gameObject, "_module", module);
            var virtualButton = Make<Button>();
            var showing = Make<ModulePresentationShowingConditionBehaviour>("_presentation", Make<ModulePresentationBehaviour>());
            Make<VirtualForceBandButtonBehaviour>("button", virtualButton, "showing", showing);
            EngineHost.RunFrames(2);
            // The virtual button must stay non-interactable while the showing condition for the
            // presentation is in place.
            Assert.False(virtualButton.interactable);

            // A new touch in its Began phase stands for the tap that dismisses the module.
            EngineHost.SetTouches(new Touch { phase = TouchPhase.Began });
            EngineHost.RunFrames(2);
            // Unity's == treats a destroyed object as null, so this checks that the module was
            // destroyed.
            Assert.True(module == null);
        }

        [Theory]
        [InlineData(1f, 1)]
        [InlineData(0f, 0)]
        public void TheAimModeSwitchSavesExpertAimOnlyAtItsTop(float value, int expected)
        {
            var slider = Make<Slider>();
            // Starts the slider at the opposite end. Setting the tested value is then a real
            // change, and Slider fires onValueChanged only on a change.
            slider.value = 1f - value;
            var aimMode = Make<SetPlayerPrefBoolOnSliderValueChanged>();
            slider.onValueChanged.AddListener(newValue => aimMode.SetToTrueOrFalse(slider));

            slider.value = value;

            // The default of -1 tells an unsaved preference apart from a saved 0.
            Assert.Equal(expected, PlayerPrefs.GetInt("ExpertAimModeEnabled", -1));
        }
    }
}
