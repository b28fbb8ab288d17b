/*
 * Registers itself as the game listener of both wave spawners on Awake, enables the one that fits
 * the selected game mode, and sets up the Firebase connection. When a spawner calls EndGame, it
 * shows the win or game-over screen with the current score. A win also unlocks the next game mode
 * on this level and then the next level. Either result then tries to save the score for the user.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour, IGameListener
{

    public WaveSpawner2 normalSpawner;
    public WaveSpawner survivalSpawner;

    [Header("User and Database")]
    public SO_User user;
    public FirebaseManager firebaseManager;

    [Header("Event Canvas Setters")]
    public GameOver gameOver;
    public WinScreen winScreen;

    private bool gameEnded = false;

    [Header("Level Selection Info")]
    public int levelIndex;
    public LevelSelectSO levelSelectSO;
    public LevelDataSO levelDataSO;

    private void Awake() {
        // Set the game listener to me
        normalSpawner.gameListener = this;
        survivalSpawner.gameListener = this;

        // Setup based on gamemode
        switch (levelSelectSO.levelGameMode) {
            // CHAOS falls through to NORMAL, so both use the normal wave spawner and disable the
            // survival one.
            case GameMode.NORMAL:
            case GameMode.CHAOS:
                normalSpawner.enabled = true;
                survivalSpawner.enabled = false;
                break;
            case GameMode.SURVIVAL:
                normalSpawner.enabled = false;
                survivalSpawner.enabled = true;
                break;
        }

        // Trouble shoot
        Debug.Log("GameManager loaded " + SceneManager.GetActiveScene().name);
        firebaseManager.SetUp();
        Debug.Log("Setup the Firebase connection for this scene.");
    }

    //win is false if user looses
    public void EndGame(bool isWin)
    {
        // Nothing shown here reads gameEnded after it is set.
        gameEnded = true;
        if (isWin)
        {
            winScreen.setUp(PlayerStats.playerScore);
            Debug.Log("You win!");
            
            UnlockNextGameMode();
            UnlockNextLevel();
            TryUpdateUser();
            
        }
        else
        {
            gameOver.setUp(PlayerStats.playerScore);
            
            TryUpdateUser();
        }
    }

    private void TryUpdateUser() {
        if (user.ContinuedWithoutSaving) {
            Debug.Log("Continued without saving. Score unsaved for " + user.userdisplayName);
            return;
        }

        // Writes to the database only when SetLevelScore reports a new high score for this level.
        // A user who continued without saving skips both steps.
        bool newHighScore = user.SetLevelScore(levelIndex, PlayerStats.playerScore.ToString());
            if ( newHighScore ) {
                firebaseManager.UpdateUserInDatabse(user);
            }
    }

    // Called when the player beats the game
    private void UnlockNextLevel() {

        // The next level opens in NORMAL mode only; its other modes open as they are completed
        // below.
        int levelToUnlock = levelSelectSO.levelNumber + 1;

        // unlock the next level
        levelDataSO.UnlockLevel(levelToUnlock);
        levelDataSO.UnlockGameMode(levelToUnlock, GameMode.NORMAL);
        
    }

    private void UnlockNextGameMode() {
        
        // unlock the next game mode based on which mode you completed on this level
        int levelToUnlock = levelSelectSO.levelNumber;
        // Completing NORMAL opens CHAOS, and completing CHAOS opens SURVIVAL on the same level.
        // SURVIVAL unlocks nothing further.
        switch (levelSelectSO.levelGameMode) {

            case GameMode.NORMAL:
                levelDataSO.UnlockGameMode(levelToUnlock, GameMode.CHAOS);
                break;
            case GameMode.CHAOS:
                levelDataSO.UnlockGameMode(levelToUnlock, GameMode.SURVIVAL);
                break;
            case GameMode.SURVIVAL:
                break;
        }
    }
    public void AddFiftyTestPoints()
    {
        PlayerStats.playerScore += 50; // Increase the score by 50
    }
}
