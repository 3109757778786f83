namespace Settings
{
    /// <summary>
    /// Typed access to player prefs. Every getter returns defaultValue when the key is missing.
    /// DefaultKey and DefaultValue name the one bool setting an implementer stands for.
    /// </summary>
    public interface IPlayerPrefsAdapter
    {
        string DefaultKey { get; set; }

        bool DefaultValue { get; }

        void SetInt(string key, int value);

        int GetInt(string key, int defaultValue);

        void SetString(string key, string value);

        string GetString(string key, string defaultValue);

        void SetBool(string key, bool value);

        bool GetBool(string key, bool defaultValue);

        void SetFloat(string key, float value);

        float GetFloat(string key, float defaultValue);
    }
}
