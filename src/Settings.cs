/*
 * Stores the sound, music and vibration switches in PlayerPrefs as 1 or 0, and raises
 * OnSettingsChanged after every write, even when the value did not change.
 */
using System;
using UnityEngine;

public static class Settings
{
    private const string SOUND_KEY = "isSoundEnabled";
    private const string MUSIC_KEY = "isMusicEnabled";
    private const string VIBRATION_KEY = "isVibrationEnabled";

    public static event Action OnSettingsChanged;

    public static bool IsSoundEnabled
    {
        get { return GetFlag(SOUND_KEY); }
        set { SetFlag(SOUND_KEY, value); }
    }

    public static bool IsMusicEnabled
    {
        get { return GetFlag(MUSIC_KEY); }
        set { SetFlag(MUSIC_KEY, value); }
    }

    public static bool IsVibrationEnabled
    {
        get { return GetFlag(VIBRATION_KEY); }
        set { SetFlag(VIBRATION_KEY, value); }
    }

    private static bool GetFlag(string key)
    {
        // A key never written reads as on, because the default is 1; any stored non-zero value
        // also reads as true.
        return PlayerPrefs.GetInt(key, 1) != 0;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        NotifySettingsChanged();
    }

    private static void NotifySettingsChanged()
    {
        if (OnSettingsChanged != null)
        {
            OnSettingsChanged();
        }
    }
}
