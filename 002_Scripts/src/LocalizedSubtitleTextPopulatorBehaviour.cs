/*
 * Shows a localized subtitle for each clip the localized audio player starts, and clears it when
 * that same clip finishes. Awake builds a localizer backed by the I2 plugin strategy and
 * subscribes to the player's start and finish events; OnDestroy removes both handlers.
 */
using Attributes;
using Scripts.LocalizationScripts.Localization;
using Scripts.SoundEffects;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSubtitleTextPopulatorBehaviour : MonoBehaviour
{
    [SerializeField]
    private Text _textField;

    [Require]
    [SerializeField]
    private LocalizedAudioPlayerBehaviour _localizedAudio;

    [SerializeField]
    private bool _shouldClearTextOnAudioFinished = true;

    private AudioClip _audioClip;

    private Localizer _localizer;
    /// <summary>
    /// Name of the most recently started clip, used to match finish events to the subtitle now on
    /// screen.
    /// </summary>
    private string _currentClipName = string.Empty;

    private void Awake()
    {
        var strategy = new I2LocalizationPluginStrategy();
        _localizer = new Localizer();
        _localizer.Strategy = strategy;

        _localizedAudio.Started += BankedAudioSource_Started;
        _localizedAudio.Finished += BankedAudioSource_Finished;
    }

    private void BankedAudioSource_Started(object sender, AudioClipEventArgs e)
    {
        Debug.Log("audio finished");

        _currentClipName = e.Clip.name;

        // For example a clip named "VO_Intro" is looked up as "Intro"; a name shorter than three
        // characters throws here.
        var localizationKey = e.Clip.name.Substring(3); // Chop off 'VO_'

        var localized = _localizer.Localize(localizationKey);

        _textField.text = localized;
    }

    private void BankedAudioSource_Finished(object sender, AudioClipEventArgs e)
    {
        Debug.Log("audio finished");
        // A finish from an older clip whose name differs from the current one leaves the newer
        // subtitle in place.
        if (_shouldClearTextOnAudioFinished && _currentClipName == e.Clip.name)
        {
            _textField.text = string.Empty;
        }
    }

    private void OnDestroy()
    {
        _localizedAudio.Started -= BankedAudioSource_Started;
        _localizedAudio.Finished -= BankedAudioSource_Finished;
    }
}
