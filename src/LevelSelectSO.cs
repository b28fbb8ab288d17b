using UnityEngine;

/// <summary>
/// The level and game mode chosen in the level select, read by the level that loads.
/// </summary>
[CreateAssetMenu(fileName = "LevelSelect", menuName = "ScriptableObjects/LevelSelect")]
public class LevelSelectSO : ScriptableObject
{
    public int levelNumber;
    public string levelSceneName;
    public GameMode levelGameMode;
}
