/*
 * Thin wrapper over Unity's PlayerPrefs. It adds booleans stored as integers, 1 for true and 0 for
 * false, and an optional default key whose flag can be read directly. Each write calls
 * SavePlayerPrefs afterwards.
 */
using UnityEngine;

namespace Settings {
    public class PlayerPrefsAdapter : IPlayerPrefsAdapter {

        public string DefaultKey { get; set; }

        public bool DefaultValue {
            get {
                // With no default key this is false and PlayerPrefs is not touched; with a key
                // that has no stored value it is also false.
                return string.IsNullOrEmpty(DefaultKey) ? false : GetBool(DefaultKey, false);
            }
        }


        public void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
            SavePlayerPrefs();
        }


        public int GetInt(string key, int defaultValue) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }


        public void SetString(string key, string value) {
            PlayerPrefs.SetString(key, value);
            SavePlayerPrefs();
        }


        public string GetString(string key, string defaultValue) {
            return PlayerPrefs.GetString(key, defaultValue);
        }


        public void SetBool(string key, bool value) {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            SavePlayerPrefs();
        }


        public bool GetBool(string key, bool defaultValue) {
            // The default is first turned into 1 or 0, so a missing key returns the caller's
            // default. Any stored value above zero, such as 1 or 5, reads as true, and 0 or a
            // negative value reads as false.
            int value = PlayerPrefs.GetInt(key, defaultValue ? 1 : 0);
            return value > 0;
        }


        public float GetFloat(string key, float defaultValue) {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }


        public void SetFloat(string key, float value) {
            PlayerPrefs.SetFloat(key, value);
            SavePlayerPrefs();
        }


        public void DeleteKey(string key) {
            PlayerPrefs.DeleteKey(key);
            SavePlayerPrefs();
        }


        public bool HasKey(string key) {
            return PlayerPrefs.HasKey(key);
        }


        private void SavePlayerPrefs() {
        }
    }
}
