/*
 * Drives one exposed AudioMixer parameter from a 0..1 value, treating the parameter's value at
 * Awake as the top of the range and MIN_LEVEL as the bottom. When a PlayerPrefs key is set, every
 * SetVolume stores the raw level under it. Awake then restores that stored level, falling back to
 * the default normalized level.
 */
using UnityEngine;
using UnityEngine.Audio;
using Settings;

namespace Scripts.SoundEffects
{
    public class NormalizedAudioLevelsBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField]
        private AudioMixer _mixer;

        [SerializeField]
        private string _volumeParameterName;

        [Header("Won't save if prefs empty")]
        [SerializeField]
        private string _playerPrefsKey;

        [SerializeField]
        private float _defaultNormalizedLevel = 1.0f;

        #endregion // Serialized Members

        private const float MIN_LEVEL = -80.0f;
        private PlayerPrefsAdapter _playerPrefsAdapter;
        private float _maxLevel;

        private PlayerPrefsAdapter Prefs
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

        void Awake()
        {
            _maxLevel = GetVolume();
            RestoreSavedVolume();
        }

        void RestoreSavedVolume()
        {
            // With an empty key nothing is restored and the mixer keeps its current value; a
            // restore goes through SetVolume, so the level is also written back.
            float defaultLevel = ComputeLevel(_defaultNormalizedLevel);
            if (!string.IsNullOrEmpty(_playerPrefsKey))
            {
                float restoredLevel = Prefs.GetFloat(_playerPrefsKey, defaultLevel);
                SetVolume(restoredLevel);
            }
        }

        public void SetNormalizedVolume(float normalizedLevel)
        {
            SetVolume(ComputeLevel(normalizedLevel));
        }

        /// <summary>
        /// Clamps to 0..1 and interpolates; example: with _maxLevel 0, a normalized 0.5 gives -40
        /// and 0 gives -80.
        /// </summary>
        private float ComputeLevel(float normalizedLevel)
        {
            normalizedLevel = Mathf.Min(1.0f, normalizedLevel);
            normalizedLevel = Mathf.Max(0.0f, normalizedLevel);
            return Mathf.Lerp(MIN_LEVEL, _maxLevel, normalizedLevel);
        }

        public void SetVolume(float level)
        {
            if (!_mixer.SetFloat(_volumeParameterName, level))
            {
                Debug.LogError("Unable to set volume property named " + _volumeParameterName);
            }

            if (!string.IsNullOrEmpty(_playerPrefsKey))
            {
                Prefs.SetFloat(_playerPrefsKey, level);
            }
        }

        /// <summary>
        /// InverseLerp clamps, so a level above _maxLevel reads as 1.
        /// </summary>
        public float GetNormalizedVolume()
        {
            return Mathf.InverseLerp(MIN_LEVEL, _maxLevel, GetVolume());
        }

        /// <summary>
        /// Returns 0 and logs an error when the parameter isn't exposed.
        /// </summary>
        public float GetVolume()
        {
            float volume = 0.0f;
            if (!_mixer.GetFloat(_volumeParameterName, out volume))
            {
                Debug.LogError("Unable to find volume property named " + _volumeParameterName);
            }
            return volume;
        }
    }
}
