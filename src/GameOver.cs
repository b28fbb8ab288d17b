/*
 * Shows the game-over panel with the final score and freezes game time; its buttons reload the
 * chosen level or return to the main menu, each restoring normal time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public Text pointText;
    public LevelSelectSO levelSelectSO;

    public void setUp(int score)
    {
        gameObject.SetActive(true);
        pointText.text = "Final Score: " + score.ToString() + " Points";
        disableAllGameElements();
    }

    public void restartButton()
    {
        // levelSelectSO holds the scene name stored by the level select menu, so restart replays
        // that same level.
        SceneManager.LoadScene(levelSelectSO.levelSceneName);
        // timeScale is global and survives the scene load, so it must go back to 1 or the new
        // scene starts frozen.
        Time.timeScale = 1f;
    }

    public void mainMenuButton()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }

    public void disableAllGameElements()
    {
        Time.timeScale = 0f;
    }
}
