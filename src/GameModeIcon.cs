using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameModeIcon : MonoBehaviour
{
    public GameMode gameMode;

    public bool unlocked;
    public int highScore;

    // UI
    public TextMeshProUGUI highScoreText;
    public GameObject lockImage;
    public TextMeshProUGUI levelNameText;            // The UI label in thumbnail
    public Canvas detailsCanvas;                     // Canvas to display on click
    public TextMeshProUGUI levelNameDetailsText;     // UI Label at the bottom
    public LevelSelectMenu menu;

    /// <summary>
    /// Called with the toggle state. Only turning an unlocked icon on changes the menu's game mode,
    /// and turning it off changes nothing.
    /// </summary>
    public void OnSelect(bool selected)
    {
        if (unlocked && selected)
        {
            menu.SetGameMode(gameMode);
        }
    }

    public void SetLocked(bool isLocked)
    {
        unlocked = !isLocked;

        //to prevent user from not being able to select a mode
        //if ever casueing issues, well just lock all modes past novice
        var toggle = GetComponent<Toggle>();
        // Disabling the Toggle keeps a locked mode from being selected. This needs a Toggle on
        // this same object.
        toggle.enabled = unlocked;

        EnableLock(isLocked);
    }

    void EnableLock(bool enableLock)
    {
        // lockImage must be assigned. If it has no Image, the lock state is still stored but
        // nothing is shown.
        Image image = lockImage.GetComponent<Image>();

        if (image != null)
        {
            image.enabled = enableLock;
        }
    }

    public void SetHighScore(int highScoreIn)
    {
        highScore = highScoreIn;
        // The score is stored even when no label is assigned.
        if(highScoreText != null)
        {
            highScoreText.text = "High Score: " + highScore;
        }
    }
}
