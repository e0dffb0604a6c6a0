// Stand-in for Unity's PlayerPrefs, kept in memory and, when filePath is set, in a plain JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_store = new Store();
        static string s_filePath;

        /// <summary>Null keeps the prefs in memory only; setting it loads that file (if it exists).</summary>
        public static string filePath
        {
            get => s_filePath;
            set
            {
                s_filePath = value;
                s_store = value != null && File.Exists(value) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(value)) ?? new Store() : new Store();
            }
        }

        public static int GetInt(string a_key, int a_default = 0) => s_store.ints.TryGetValue(a_key, out int v) ? v : a_default;
        public static void SetInt(string a_key, int a_value) { Remove(a_key); s_store.ints[a_key] = a_value; }
        public static string GetString(string a_key, string a_default = "") => s_store.strings.TryGetValue(a_key, out string v) ? v : a_default;
        public static void SetString(string a_key, string a_value) { Remove(a_key); s_store.strings[a_key] = a_value; }
        public static void DeleteKey(string a_key) => Remove(a_key);

        /// <summary>
        /// With no filePath nothing is written, and nothing is saved on quit either, unlike Unity,
        /// which also writes prefs to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            if (s_filePath == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(s_filePath, JsonSerializer.Serialize(s_store, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Remove(string a_key)
        {
            s_store.ints.Remove(a_key);
            s_store.strings.Remove(a_key);
        }

        internal static void _Reset() { s_filePath = null; s_store = new Store(); }
    }
}
