// Stand-in for the engine's PlayerPrefs: values in memory; Save writes them to a file under
// persistentDataPath, which is read back on first use.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath
        {
            get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var parts = line.Split(new[] { '\t' }, 3);
                            _values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? (object)float.Parse(parts[2], CultureInfo.InvariantCulture)
                                : parts[2].Replace("\\n", "\n");
                        }
                    }
                }

                return _values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Only this call writes the file here. Unity's PlayerPrefs also writes to disk when the
        /// application quits, so values set without Save are lost when this process ends.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(pair =>
                (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t" + pair.Key + "\t" +
                (pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture)
                    : ((string)pair.Value).Replace("\n", "\\n"))));
        }

        /// <summary>Forgets the values and the saved file (EngineHost.Reset).</summary>
        internal static void Clear()
        {
            _values = null;
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }
}
