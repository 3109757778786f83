/*
 * Keeps volume settings for three groups of audio level components (sound effects, music and
 * voice-over) and a subtitle flag behind the ISoundSettings interface. Volumes are not stored
 * here: setting a group pushes the value to every component in it, and reading a group returns its
 * first component's value. The subtitle flag goes through a lazily created PlayerPrefsAdapter
 * under a fixed key.
 */
using System.Collections.Generic;
using Scripts.SoundEffects;
using UnityEngine;
using Settings;

namespace Scripts.Settings
{
    public class SoundSettingsSingletonBehaviour : SingletonBehaviour<SoundSettingsSingletonBehaviour>, ISoundSettings
    {
		private const string KEY_SHOW_SUBTITLES = "BoolShowSubtitles";

        [SerializeField] List<NormalizedAudioLevelsBehaviour> _soundFxLevels;
        [SerializeField] List<NormalizedAudioLevelsBehaviour> _musicLevels;
		[SerializeField] List<NormalizedAudioLevelsBehaviour> _voiceOverLevels;
		[SerializeField] bool _bShowSubtitles;

		PlayerPrefsAdapter _playerPrefsAdapter;

		/// <summary>
		/// The adapter is created on first use, so the subtitle calls need no setup step before
		/// them.
		/// </summary>
		PlayerPrefsAdapter Prefs
		{
			get
			{
				if (_playerPrefsAdapter == null)
				{
					_playerPrefsAdapter = new PlayerPrefsAdapter();
				}
				return _playerPrefsAdapter;
			}
		}

        void SetNormalizedLevels(List<NormalizedAudioLevelsBehaviour> levelsGroup, float normalizedLevel)
        {
            // A null group logs an error instead of throwing, while an empty list simply does
            // nothing.
            if(levelsGroup != null)
            {
                Debug.Log("SoundSettingsSingletonBehaviour + Setting normalized levels to: " + normalizedLevel);
                for (var i = 0; i < levelsGroup.Count; i++)
                {
                    levelsGroup[i].SetNormalizedVolume(normalizedLevel);
                }
            }
            else
            {
                Debug.LogError("Unable to set volume levels for audio level group");
            }
        }

        float GetNormalizedLevels(List<NormalizedAudioLevelsBehaviour> levelsGroup)
        {
            // Only element 0 is read; because the setter writes the same value to every element, a
            // group set only through this class agrees. A null or empty group logs an error and
            // returns 1.0.
            if(levelsGroup != null && levelsGroup.Count > 0)
            {
                return levelsGroup[0].GetNormalizedVolume();
            }
            else
            {
                Debug.LogError("Unable to get volume levels from audio level group");
                return 1.0f;
            }
        }
        
        public void SetSoundFxVolume(float normalizedVolume)
        {
            SetNormalizedLevels(_soundFxLevels, normalizedVolume);
        }

		public float GetSoundFxVolume()
        {
            return GetNormalizedLevels(_soundFxLevels);
        }

		public void SetMusicVolume(float normalizedVolume)
        {
            SetNormalizedLevels(_musicLevels, normalizedVolume);
        }

		public float GetMusicVolume()
        {
            return GetNormalizedLevels(_musicLevels);
        }

		public void SetVoiceOverVolume(float normalizedVolume)
		{
			SetNormalizedLevels(_voiceOverLevels, normalizedVolume);
		}

		public float GetVoiceOverVolume()
		{
			return GetNormalizedLevels(_voiceOverLevels);
		}

		public void SetSubtitlesShown(bool bShowSubtitles)
		{
			Prefs.SetBool(KEY_SHOW_SUBTITLES, bShowSubtitles);
		}

		public bool GetSubtitlesShown()
		{
			// Returns false when the key has never been written.
			return Prefs.GetBool(KEY_SHOW_SUBTITLES, false);
		}
    }
}
