// Unity engine stand-in: PlayerPrefs, kept in a file in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            s_Values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
        public static void Save() { if (Application.persistentDataPath != "") File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values)); }

        static string Get(string key, char type)
        {
            string v;
            return s_Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }
        /// <summary>
        /// Every set rewrites the whole file at once, unlike Unity, which writes prefs to disk only
        /// on Save or on quit.
        /// </summary>
        static void Set(string key, char type, string value) { s_Values[key] = type + value; Save(); }

        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
    }
}
