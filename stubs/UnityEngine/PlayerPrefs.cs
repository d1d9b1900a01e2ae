// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in memory, loaded from and saved to playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Store Data { get { return store ?? (store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store()); } }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { DeleteKey(key); Data.Ints[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.Floats[key] = value; }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.Strings[key] = value; }
        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }
        public static void DeleteAll() { store = new Store(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // A NaN or infinite float makes this throw, because System.Text.Json by default cannot
            // write such numbers, whereas Unity stores them.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        /// <summary>Forgets the in-memory values so the next access reloads the file (PlayerLoop.Reset).</summary>
        internal static void Drop() { store = null; }
    }
}
