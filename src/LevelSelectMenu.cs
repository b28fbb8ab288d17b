/*
 * Runs the level select screen: Start clears the selection and locks level icons from
 * unlockDataSO. Icons call SetLevel and SetGameMode to store the chosen level, scene name and mode
 * in levelSelectSO, which later scenes read; LoadLevel opens the stored scene, and
 * ShowDetailsCanvas refreshes game-mode locks and high scores for the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectMenu : MonoBehaviour
{
    public LevelSelectSO levelSelectSO;
    public LevelDataSO unlockDataSO;
    public SO_User user;
    public Canvas detailsCanvas;

    public LevelIcon[] levelIcons;
    public GameModeIcon[] gameModeIcons;


    public void Start()
    {
        ResetValues();

        foreach (LevelIcon icon in levelIcons)
        {
            // The local holds the unlocked result despite its name; negating it passes true to
            // SetLocked when the level is not unlocked.
            bool isLocked = unlockDataSO.IsLevelUnlocked(icon.levelId);
            icon.SetLocked(!isLocked);
        }
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void SetLevel(int levelNumber)
    {
        //update some scriptable object states
        levelSelectSO.levelNumber = levelNumber;
        // Out-of-range numbers, such as the -1 from ResetValues, update levelNumber but leave
        // levelSceneName at its previous value.
        if (levelNumber >= 0 && levelNumber < unlockDataSO.levelData.Length)
        {
            levelSelectSO.levelSceneName = unlockDataSO.levelData[levelNumber].sceneName;
        }
    }

    public void SetGameMode(GameMode mode)
    {
        //update some scriptable object states
        levelSelectSO.levelGameMode = mode;
    }

    /// <summary>
    /// Load the level we selected with selected configuration
    /// </summary>
    public void LoadLevel()
    {
        //update scriptable state
        if(levelSelectSO.levelSceneName != null && levelSelectSO.levelSceneName != "")
        {
            SceneManager.LoadScene(levelSelectSO.levelSceneName);
        }
    }

    public void ResetValues()
    {
        ShowDetailsCanvas(false);
        SetLevel(-1);
        SetGameMode(GameMode.NORMAL);
    }

    public void ShowDetailsCanvas(bool show)
    {
        detailsCanvas.enabled = show;
        if(show == true)
        {
            int curentLevel = levelSelectSO.levelNumber;
            foreach(GameModeIcon icon in gameModeIcons)
            {
                bool isLocked = unlockDataSO.IsGameModeUnlocked(curentLevel, icon.gameMode);
                icon.SetLocked(!isLocked);

                // user.levels is indexed by level number; with 3 entries, level 2 shows
                // user.levels[2] while level 3 gets no high-score update.
                if(user != null 
                    && user.levels != null 
                    && user.levels.Length > curentLevel
                    )
                {
                    icon.SetHighScore(user.levels[curentLevel] );
                }
            }
        }
    }
}
