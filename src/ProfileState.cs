/*
 * Keeps the current and best level in PlayerPrefs under fixed keys. Setting the current level
 * raises OnCurrentLevelChanged, and it reads 0 when nothing was saved. The best level is
 * write-only.
 */
using System;
using UnityEngine;

public static class ProfileState
{
    private const string CURRENT_LEVEL_KEY = "currentLevel";
    private const string BEST_LEVEL_KEY = "bestLevel";

    public static event Action OnCurrentLevelChanged;

    public static int CurrentLevel
    {
        get { return PlayerPrefs.GetInt(CURRENT_LEVEL_KEY, 0); }
        set
        {
            PlayerPrefs.SetInt(CURRENT_LEVEL_KEY, value);
            // Listeners run after the value is stored, so they read the new level.
            NotifyCurrentLevelChanged();
        }
    }

    public static int BestLevel
    {
        set { PlayerPrefs.SetInt(BEST_LEVEL_KEY, value); }
    }

    private static void NotifyCurrentLevelChanged()
    {
        if (OnCurrentLevelChanged != null)
        {
            OnCurrentLevelChanged();
        }
    }
}
