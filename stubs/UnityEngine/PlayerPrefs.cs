// Part of the Unity engine stand-in: saved settings, in a JSON file written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    private sealed class Storage
    {
        public SortedDictionary<string, int> ints { get; set; } = new();
    }

    private static readonly JsonSerializerOptions JSON_OPTIONS = new() { WriteIndented = true };

    private static string smPath;
    private static Storage smStorage;

    internal static void SetFolder(string folder)
    {
        smPath = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "playerprefs.json");
        smStorage = null;
    }

    public static int GetInt(string key, int defaultValue = 0) => Load().ints.TryGetValue(key, out int value) ? value : defaultValue;

    public static void SetInt(string key, int value)
    {
        Load().ints[key] = value;
        // With no folder set, values stay in memory only; Unity keeps them in its own store.
        if (smPath != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(smPath));
            File.WriteAllText(smPath, JsonSerializer.Serialize(smStorage, JSON_OPTIONS));
        }
    }

    private static Storage Load()
    {
        smStorage ??= File.Exists(smPath) ? JsonSerializer.Deserialize<Storage>(File.ReadAllText(smPath)) : new();
        return smStorage;
    }
}
