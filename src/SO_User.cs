using UnityEngine;

/// <summary>
/// The signed-in user (or a guest who continued without saving) and their best score per level.
/// </summary>
[CreateAssetMenu(fileName = "User", menuName = "ScriptableObjects/User")]
public class SO_User : ScriptableObject
{
    public bool ContinuedWithoutSaving;
    public string userdisplayName;
    public int[] levels;

    // Returns true when score beats the stored best for level.
    public bool SetLevelScore(int level, string score)
    {
        int value = int.Parse(score);
        if (level < 0 || level >= levels.Length || value <= levels[level]) {
            return false;
        }
        levels[level] = value;
        return true;
    }
}
