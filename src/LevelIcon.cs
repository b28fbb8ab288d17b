/*
 * One level thumbnail on the level select screen: it shows or hides its lock image and, when
 * unlocked, passes its levelId to LevelSelectMenu, opens the shared details canvas and copies its
 * own name into the details label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelIcon : MonoBehaviour
{
    public bool unlocked;
    public int levelId;

    // UI
    public GameObject lockImage;
    public TextMeshProUGUI levelNameText;            // The UI label in thumbnail
    public Canvas detailsCanvas;                     // Canvas to display on click
    public TextMeshProUGUI levelNameDetailsText;     // UI Label at the bottom
    public LevelSelectMenu menu;

    public void SetLocked(bool isLocked)
    {
        unlocked = !isLocked;

        EnableLock(isLocked);
    }

    void EnableLock(bool isLocked)
    {
        Image image = lockImage.GetComponent<Image>();

        if (image != null)
        {
            image.enabled = isLocked;
        }
    }

    public void ShowDetailsCanvas(bool show)
    {
        // Locked icons do nothing; SetLevel has to run before the menu's ShowDetailsCanvas, which
        // reads the stored level number to lock game modes and fetch high scores.
        if(unlocked && menu != null && detailsCanvas != null && levelNameDetailsText != null)
        {
            menu.SetLevel(levelId);
            menu.ShowDetailsCanvas(show);
            levelNameDetailsText.text = levelNameText.text;
        }
    }
}
