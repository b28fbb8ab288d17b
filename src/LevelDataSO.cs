/*
 * Holds unlock state per level, indexed by level number. Every query and unlock checks the index
 * through Exists first. Out-of-range levels therefore read as locked, and unlocking them is
 * ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which levels and which game modes on each level are unlocked; unlocking past the last level
/// does nothing.
/// </summary>
[CreateAssetMenu(fileName = "LevelData", menuName = "ScriptableObjects/LevelData")]
public class LevelDataSO : ScriptableObject
{
    [Serializable]
    public class LevelData
    {
        public string sceneName;
        public bool unlocked;
        /// <summary>
        /// Starts empty rather than null, so Contains and Add need no null check.
        /// </summary>
        public List<GameMode> unlockedModes = new List<GameMode>();
    }

    public LevelData[] levelData;

    bool Exists(int level)
    {
        return level >= 0 && level < levelData.Length;
    }

    public void UnlockLevel(int level)
    {
        if (Exists(level)) {
            levelData[level].unlocked = true;
        }
    }

    public void UnlockGameMode(int level, GameMode mode)
    {
        // An already unlocked mode is not added again, so each mode appears at most once.
        if (Exists(level) && !levelData[level].unlockedModes.Contains(mode)) {
            levelData[level].unlockedModes.Add(mode);
        }
    }

    public bool IsLevelUnlocked(int level)
    {
        return Exists(level) && levelData[level].unlocked;
    }

    public bool IsGameModeUnlocked(int level, GameMode mode)
    {
        return Exists(level) && levelData[level].unlockedModes.Contains(mode);
    }
}
