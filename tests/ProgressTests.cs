/*
 * Checks progress rules: which levels and modes the level select offers, what a win unlocks, when
 * a score counts as a best and is saved, and that leaving an end screen or the pause menu restores
 * the time scale. State is changed both through menus and directly on Scenes.levelData and
 * Scenes.user.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void TheLevelSelectOffersOnlyUnlockedLevelsAndModesAndLoadsTheChoice()
    {
        Load("LevelSelect");
        // With fresh progress level 2 shows its lock and level 1 does not.
        Assert.True(Obj("Lock2").GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.False(Obj("Lock1").GetComponent<UnityEngine.UI.Image>().enabled);
        Canvas details = Find<LevelSelectMenu>().detailsCanvas;

        // A locked level does not open the details panel.
        Run("press Level2");
        Assert.False(details.enabled);
        // Before CHAOS is unlocked, toggling it leaves the mode at NORMAL.
        Run("press Level1", "toggle CHAOS");
        Assert.True(details.enabled);
        Assert.Equal(GameMode.NORMAL, Scenes.levelSelect.levelGameMode);

        Scenes.levelData.UnlockGameMode(0, GameMode.CHAOS);
        Scenes.user.levels[0] = 70;
        Run("press Level1", "toggle CHAOS");
        Assert.Equal(GameMode.CHAOS, Scenes.levelSelect.levelGameMode);
        Assert.Equal("High Score: 70", Tmp("CHAOSScore"));

        Run("press Play");
        Assert.Equal("World_One", Scene);
        GameManager manager = Find<GameManager>();
        // A CHAOS game uses the normal spawner, not the survival one.
        Assert.True(manager.normalSpawner.enabled);
        Assert.False(manager.survivalSpawner.enabled);
    }

    [Fact]
    public void WinningTheLastLevelUnlocksNothingPastItAndAGuestIsNeverSaved()
    {
        Scenes.levelSelect.levelNumber = 1;
        Scenes.levelSelect.levelGameMode = GameMode.CHAOS;
        Scenes.user.ContinuedWithoutSaving = true;
        Scenes.user.userdisplayName = "Guest";
        Load("World_Two");
        PlayerStats.playerScore = 40;
        Find<GameManager>().EndGame(true);

        Assert.True(Scenes.levelData.IsGameModeUnlocked(1, GameMode.SURVIVAL));
        // With only two levels, winning index 1 unlocks no index 2, and the query answers false
        // rather than failing.
        Assert.Equal(2, Scenes.levelData.levelData.Length);
        Assert.False(Scenes.levelData.IsLevelUnlocked(2));
        // A guest's score is kept neither in the user's levels nor in the database, which answers
        // null for Guest.
        Assert.Equal(new[] { 0, 0 }, Scenes.user.levels);
        Assert.Equal("null", Db("users/Guest.json"));
    }

    [Fact]
    public void OnlyABetterScoreIsANewBest()
    {
        SO_User user = Scenes.user;
        // Scores arrive as strings: 30 beats 0, an equal 30 and a lower 20 are rejected, and 45
        // beats 30, landing at index 1.
        Assert.True(user.SetLevelScore(1, "30"));
        Assert.False(user.SetLevelScore(1, "30"));
        Assert.False(user.SetLevelScore(1, "20"));
        Assert.True(user.SetLevelScore(1, "45"));
        Assert.Equal(new[] { 0, 45 }, user.levels);
    }

    [Fact]
    public void TheMenuReachedFromAnEndScreenOrThePauseMenuIsNotFrozen()
    {
        foreach (bool isWin in new[] { true, false }) {
            Load("World_One");
            Find<GameManager>().EndGame(isWin);
            Assert.Equal(0f, Time.timeScale);
            Run("press MainMenu");
            Assert.Equal(("MainMenu", 1f), (Scene, Time.timeScale));
        }

        Load("World_One");
        // Pausing still works after leaving a level through the pause menu and starting it again.
        Run("key escape", "press Menu", "press Play", "press Level1", "press Play", "key escape");
        Assert.True(PauseMenu.GameIsPaused);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheSaveScorePanelPostsANamedScoreAndShowsItReadBack()
    {
        Load("World_One");
        PlayerStats.playerScore = 120;
        Find<GameManager>().EndGame(false);
        Run("press SaveScore", "press Submit");
        Assert.Equal("High Score:: 120", Text("Feedback"));
        Assert.Equal("Enter valid name.", Text("DatabaseText"));

        Run("type Name bob", "press Submit");
        Assert.Equal("User: bob updated with 120", Text("DatabaseText"));
        // The named score is posted on its own, and the player's level record at index 0 takes the
        // same 120.
        Assert.Equal("{\"userName\":\"bob\",\"userScore\":120}", Db("bob.json"));
        Assert.Contains("\"levels\":[120,0]", Db("users/Player.json"));

        Run("press MainMenu");
        Assert.Equal(("MainMenu", 1f), (Scene, Time.timeScale));
    }
}
