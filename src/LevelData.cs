/*
 * A lazily created singleton reads the level list from the level_info file once. It loads each
 * level's full definition from that level's own file and caches only the most recently loaded one.
 * Every lookup caps the index at the last level.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class LevelData
{
    public int LevelCount => mLevels.levels.Length;
    /// <summary>
    /// -1 means no definition is loaded yet, so the first request always loads one.
    /// </summary>
    private int mCurrentLoadedLevelIndex = -1;

    private Normerix.LevelsInfo mLevels;
    private Normerix.LevelDefinition mCurrentLoadedLevel;
    private static LevelData smInstance;

    private LevelData(Normerix.LevelsInfo levelsInfo)
    {
        mLevels = levelsInfo;
    }

    public Normerix.LevelInfo GetLevelInfo(int levelIndex)
    {
        return mLevels.levels[ClampLevelIndex(levelIndex)];
    }

    public string GetNarrativeForLevelIndex(int levelIndex)
    {
        return mLevels.levels[ClampLevelIndex(levelIndex)].narrative;
    }

    public Difficulty GetDifficultyForLevel(int levelIndex)
    {
        return mLevels.levels[ClampLevelIndex(levelIndex)].GetDifficulty();
    }

    /// <summary>
    /// Switching levels replaces the cache, so alternating between two indices reloads the file
    /// each time.
    /// </summary>
    public Normerix.LevelDefinition GetLevelDefinition(int levelIndex)
    {
        levelIndex = ClampLevelIndex(levelIndex);
        if (mCurrentLoadedLevelIndex != levelIndex)
        {
            mCurrentLoadedLevel = LoadLevelDefinition(levelIndex);
            mCurrentLoadedLevelIndex = levelIndex;
        }

        return mCurrentLoadedLevel;
    }

    private Normerix.LevelDefinition LoadLevelDefinition(int levelIndex)
    {
        // File names are one-based, so index 0 reads level_1.
        return JsonUtility.FromJson<Normerix.LevelDefinition>(FileService.ReadFile($"level_{levelIndex + 1}"));
    }

    public static LevelData Instance
    {
        get
        {
            if (smInstance == null)
            {
                smInstance = CreateInstance();
            }
            
            return smInstance;
        }
    }

    private int ClampLevelIndex(int levelIndex)
    {
        // With 20 levels, 25 becomes 19, and smaller indices pass through unchanged.
        return Mathf.Min(levelIndex, LevelCount - 1);
    }

    private static LevelData CreateInstance()
    {
        var levelsInfo = JsonUtility.FromJson<Normerix.LevelsInfo>(FileService.ReadFile("level_info"));
        return new LevelData(levelsInfo);
    }
}
