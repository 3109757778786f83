/*
 * An inspector-configured store over player prefs. Every read and write goes through one lazily
 * created adapter, and the class carries a default key and a default boolean. Its one-argument
 * GetBool writes the default into storage when the key is missing.
 */
using Settings;
using UnityEngine;

namespace Settings
{
    public class AbstractSettingsStorageBehaviour : MonoBehaviour, IPlayerPrefsAdapter
    {
        [SerializeField]
        private bool _defaultValue;

        [SerializeField]
        private string _defaultKey = string.Empty;
        
        public string DefaultKey
        {
            get { return _defaultKey; }
            set { _defaultKey = value; }
        }

        /// <summary>
        /// Read-only in code, so it can be set only in the inspector. It is the fallback for the
        /// one-argument GetBool.
        /// </summary>
        public bool DefaultValue
        {
            get { return _defaultValue; }
        }

        private PlayerPrefsAdapter _playerPrefsAdapter;

        private PlayerPrefsAdapter PlayerPrefsAdapter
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

        /// <summary>
        /// Unlike the overload that takes a default, this one persists the default on first read. A
        /// later change to the inspector default therefore does not affect an existing key.
        /// Example: with default true and no key, it stores true and returns true.
        /// </summary>
        public bool GetBool(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefsAdapter.SetBool(key, _defaultValue);
            }

            return PlayerPrefsAdapter.GetBool(key, _defaultValue);
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefsAdapter.SetBool(key, value);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefsAdapter.SetInt(key, value);
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefsAdapter.GetInt(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefsAdapter.SetString(key, value);
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefsAdapter.GetString(key, defaultValue);
        }

        /// <summary>
        /// This overload only reads through the adapter and does not seed the key itself.
        /// </summary>
        public bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefsAdapter.GetBool(key, defaultValue);
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefsAdapter.GetFloat(key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefsAdapter.SetFloat(key, value);
        }
    }
}
