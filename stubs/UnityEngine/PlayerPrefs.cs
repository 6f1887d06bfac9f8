// Stand-in for UnityEngine.PlayerPrefs (the engine is not available here): kept in a JSON file so
// that what the game stores survives a restart. The environment variable PLAYERPREFS_FILE points
// it elsewhere (tests use it); by default it lives in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static string sPath;
        private static Store sStore;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MazeChase", "playerprefs.json")
                    : path;
            }
        }

        private static Store Data
        {
            get
            {
                string path = FilePath;
                if (sStore == null || sPath != path)
                {
                    sPath = path;
                    sStore = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return sStore;
            }
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        /// <summary>
        /// Each setter, like DeleteAll, writes the whole store to the file at once, whereas the
        /// engine keeps changes in memory until Save is called or the game quits.
        /// </summary>
        public static void SetInt(string key, int value) { DeleteKey(key); Data.Ints[key] = value; Save(); }

        public static void SetFloat(string key, float value) { DeleteKey(key); Data.Floats[key] = value; Save(); }

        public static void SetString(string key, string value) { DeleteKey(key); Data.Strings[key] = value; Save(); }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            sStore = new Store();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sPath ?? FilePath)));
            File.WriteAllText(sPath ?? FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
