// Part of the Unity engine stand-in: saved key-value settings, kept in playerprefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each key holds one type; setting another type replaces it, and reading a key as the wrong
    /// type gives the default. The file is read on first access and written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "playerprefs.json";

        /// <summary>
        /// The file's shape: one object per value type, keys sorted.
        /// </summary>
        private sealed class Storage
        {
            public SortedDictionary<string, int> ints { get; set; } = new SortedDictionary<string, int>();
            public SortedDictionary<string, float> floats { get; set; } = new SortedDictionary<string, float>();
            public SortedDictionary<string, string> strings { get; set; } = new SortedDictionary<string, string>();
        }

        private static readonly JsonSerializerOptions JSON_OPTIONS = new JsonSerializerOptions { WriteIndented = true };

        private static string smFolder;
        private static Storage smStorage;

        internal static void SetFolder(string folder)
        {
            smFolder = folder;
            smStorage = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Load().ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Storage storage = Load();
            RemoveKey(storage, key);
            storage.ints[key] = value;
            Write();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Load().floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Storage storage = Load();
            RemoveKey(storage, key);
            storage.floats[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Load().strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Storage storage = Load();
            RemoveKey(storage, key);
            storage.strings[key] = value ?? string.Empty;
            Write();
        }

        public static bool HasKey(string key)
        {
            Storage storage = Load();
            return storage.ints.ContainsKey(key) || storage.floats.ContainsKey(key) || storage.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            RemoveKey(Load(), key);
            Write();
        }

        public static void DeleteAll()
        {
            smStorage = new Storage();
            Write();
        }

        public static void Save()
        {
            Write();
        }

        private static void RemoveKey(Storage storage, string key)
        {
            storage.ints.Remove(key);
            storage.floats.Remove(key);
            storage.strings.Remove(key);
        }

        private static Storage Load()
        {
            if (smStorage != null)
            {
                return smStorage;
            }

            smStorage = new Storage();
            string path = GetPath();
            if (path == null || !File.Exists(path))
            {
                return smStorage;
            }

            try
            {
                Storage loaded = JsonSerializer.Deserialize<Storage>(File.ReadAllText(path), JSON_OPTIONS);
                if (loaded != null)
                {
                    smStorage.ints = loaded.ints ?? smStorage.ints;
                    smStorage.floats = loaded.floats ?? smStorage.floats;
                    smStorage.strings = loaded.strings ?? smStorage.strings;
                }
            }
            catch (Exception exception) when (exception is JsonException || exception is IOException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ", starting empty: " + exception.Message);
            }

            return smStorage;
        }

        private static void Write()
        {
            string path = GetPath();
            if (path == null)
            {
                return;
            }

            Directory.CreateDirectory(smFolder);
            File.WriteAllText(path, JsonSerializer.Serialize(Load(), JSON_OPTIONS));
        }

        private static string GetPath()
        {
            return string.IsNullOrEmpty(smFolder) ? null : Path.Combine(smFolder, FILE_NAME);
        }
    }
}
