// Stand-in for UnityEngine.PlayerPrefs: values kept in a file under persistentDataPath, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string[]> _values = new Dictionary<string, string[]>();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            _values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string[]>();
        }

        private static string Get(string key, string type)
        {
            string[] v;
            return _values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static bool HasKey(string key) { return _values.ContainsKey(key); }

        public static void DeleteKey(string key) { _values.Remove(key); }

        public static void SetString(string key, string value) { _values[key] = new[] { "s", value }; }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }

        public static void SetInt(string key, int value) { _values[key] = new[] { "i", value.ToString() }; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v);
        }

        public static void SetFloat(string key, float value) { _values[key] = new[] { "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture) }; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only this call writes the file; Unity also writes its prefs to disk when the application
        /// quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(_values)); }
    }
}
