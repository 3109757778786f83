/*
 * Shows timed subtitles for a cinematic. Once the video player reports Started, a timer runs each
 * frame, and the subtitle whose window contains the timer is localized into the text field. The
 * timing list is picked by the position that matches the current I2 language, and each language
 * entry holds key, start and duration records.
 */
using System;
using System.Collections.Generic;
using Attributes;
using AudioUpdater;
using Scripts.LocalizationScripts.Localization;
using Scripts.SoundEffects;
using Sytavan;
using UnityEngine;
using UnityEngine.UI;
using Video.Player;
using Video;

namespace Scripts.Subtitles
{
  public class CinematicSubtitleControllerBehaviour : MonoBehaviour
  {
    private const float DEFAULT_START_TIME = 0f;
    private const float DEFAULT_DURATION = 1f;
    /// <summary>
    /// Indexed by position to match GetLanguageIndex, so entries must follow the order English,
    /// French, Italian, German, Spanish, Japanese, SimplifiedChinese, Korean.
    /// </summary>
    [SerializeField] private List<LanguageTimings> _languageTimings;
    private Localizer _localizer;
    [Require] [SerializeField] private LocalizedAudioPlayerBehaviour _localizedAudio;
    [Require] [SerializeField] private VideoPlayerManagerBehaviour _videoPlayerManager;
    [SerializeField] [Require] private Text _subtitleTextField;
    private ForceBandAudioLanguageProviderBehaviour _audioLanguageProvider;
    private bool _startTimer;
    private float _currentTime;

    private void Start()
    {
      var localizationPlugin = new I2LocalizationPluginStrategy();
      _localizer = new Localizer {Strategy = localizationPlugin};
      _videoPlayerManager.Started += _videoPlayerManager_Started;
    }

    /// <summary>
    /// Each Started event resets the timer to zero, so a restarted video replays its subtitles from
    /// the beginning.
    /// </summary>
    private void _videoPlayerManager_Started(object sender, VideoProgressChangedEventArgs e)
    {
      _startTimer = true;
      _currentTime = 0f;
    }

    private void Update()
    {
      int audioLanguage = GetLanguageIndex();
      
      
      string localizedKey = string.Empty;
      if (_startTimer)
      {
        // A language index past the end of the list yields null, and the text field is then left
        // as it was.
        LanguageTimings audioLanguageSubtitles =
          audioLanguage < _languageTimings.Count ? _languageTimings[audioLanguage] : null;
        if (audioLanguageSubtitles != null && audioLanguageSubtitles.SubtitleData != null)
        {
          List<CinematicSubtitleData> dataReferences = audioLanguageSubtitles.SubtitleData;
          _currentTime += Time.deltaTime;
          for (int i = 0; i < dataReferences.Count; i++)
          {
            // Both bounds are strict: StartTime 2 with Duration 3 shows the key only for 2 < t <
            // 5. When windows overlap, the later list entry wins because the loop keeps
            // overwriting, and with no match the field is cleared to an empty string.
            if ( _currentTime > dataReferences[i].StartTime && _currentTime <  dataReferences[i].StartTime + dataReferences[i].Duration)
            {
              localizedKey = _localizer.Localize(dataReferences[i].Key);
            }
          }
          _subtitleTextField.text = localizedKey;
        }
      }
    }

    /// <summary>
    /// Maps the I2 current language name to a list position. English and any unlisted name give 0.
    /// </summary>
    private int GetLanguageIndex()
    {
      int index = 0;
      switch (I2.Loc.LocalizationManager.CurrentLanguage)
      {
        case "English":
          break;
        case "French":
          index = 1;
          break;
        case "Italian":
          index = 2;
          break;
        case "German":
          index = 3;
          break;
        case "Spanish":
          index = 4;
          break;
        case "Japanese":
          index = 5;
          break;
        case "SimplifiedChinese":
          index = 6;
          break;
        case "Korean":
          index = 7;
          break;
      }

      return index;
    }

    private void OnDestroy()
    {
      _videoPlayerManager.Started -= _videoPlayerManager_Started;
    }
  }

  [Serializable]
  public class LanguageTimings
  {
    /// <summary>
    /// This value is descriptive only, because the controller picks timings by list position rather
    /// than by this field.
    /// </summary>
    [SerializeField] private AudioLanguage _language;
    [SerializeField] private List<CinematicSubtitleData> _subtitleData;

    public AudioLanguage Language
    {
      get { return _language; }
    }

    public List<CinematicSubtitleData> SubtitleData
    {
      get { return _subtitleData; }
    }
  }

  [Serializable]
  public class CinematicSubtitleData
  {
    [SerializeField] private string _key;

    [SerializeField] private float _startTime;
    [SerializeField] private float _duration;

    public string Key
    {
      get { return _key; }
    }

    public float StartTime
    {
      get { return _startTime; }
    }

    public float Duration
    {
      get { return _duration; }
    }
  }
}
