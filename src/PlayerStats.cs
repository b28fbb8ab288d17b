using UnityEngine;

/// <summary>
/// The player's lives, money and score for the level being played; each level starts from its own
/// starting values.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public static int playerScore;
    public static int Lives;
    public static int money;

    public int startLives = 20;
    public int startMoney = 400;

    void Awake()
    {
        Lives = startLives;
        money = startMoney;
        playerScore = 0;
    }
}
