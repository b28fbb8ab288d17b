/*
 * Plays World_One frame by frame through Run commands and checks the outcome in PlayerStats, named
 * UI texts, Scenes progress, the log and the loopback database. Some tests make enemies directly
 * with SO_Enemy.Create and Enemy.Create to control their stats and placement. WaypointIndex reads
 * Enemy's private waypointIndex field by reflection to compare progress along the path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelPlayTests : GameTest
{
    /// <summary>
    /// If the field is renamed, GetField returns null and the call fails with a
    /// NullReferenceException rather than a clear message.
    /// </summary>
    static int WaypointIndex(Enemy e) => (int)typeof(Enemy).GetField("waypointIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e);

    [Fact]
    public void WithTurretsWorldOneIsWonAndProgressAndTheBestScoreAreSaved()
    {
        Load("World_One");
        Run("press Test");
        // Counting distinct positions means two turrets on one spot count once, so ten separate
        // places are required.
        Assert.Equal(10, Engine.objects.Where(o => o.GetComponent<Turret>() != null).Select(o => o.transform.position).Distinct().Count());
        Run("frames 3000");

        Assert.True(Obj("WinScreen").activeSelf);
        Assert.True(PlayerStats.playerScore > 0 && PlayerStats.money > 400 && PlayerStats.Lives == 10);
        Assert.Equal(PlayerStats.playerScore.ToString(), Tmp("Score"));
        Assert.Equal("Final Score: " + PlayerStats.playerScore + " Points", Text("WinPoints"));
        Assert.Equal(0f, Time.timeScale);
        // Winning the normal mode of level index 0 unlocks its CHAOS mode but not SURVIVAL, and
        // opens level index 1.
        Assert.True(Scenes.levelData.IsGameModeUnlocked(0, GameMode.CHAOS));
        Assert.False(Scenes.levelData.IsGameModeUnlocked(0, GameMode.SURVIVAL));
        Assert.True(Scenes.levelData.IsLevelUnlocked(1) && Scenes.levelData.IsGameModeUnlocked(1, GameMode.NORMAL));
        Assert.Contains("\"levels\":[" + PlayerStats.playerScore + ",0]", Db("users/Player.json"));

        Run("press Levels", "press Level1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("High Score: " + PlayerStats.playerScore, Tmp("NORMALScore"));
    }

    [Fact]
    public void WithoutTurretsTheEnemiesTakeTheLivesAndNothingSpawnsAfterTheGameOver()
    {
        Load("World_One");
        Run("press AddPoints");
        Assert.Equal(("10", "$400", "50"), (Tmp("Lives"), Tmp("Money"), Tmp("Score")));

        Run("frames 2500");
        Assert.True(Obj("GameOver").activeSelf);
        Assert.Equal(0, PlayerStats.Lives);
        Assert.Equal("0", Tmp("Lives"));
        Assert.Equal("Final Score: 50 Points", Text("GameOverPoints"));

        // The speed buttons stay on the game-over screen: time runs again, but no wave comes.
        string before = Log;
        Run("press Pause", "press Play", "frames 1500");
        // Only the log written after the game over is searched, so earlier wave lines do not
        // count.
        Assert.DoesNotContain("Wave", Log.Substring(before.Length));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void SurvivalSendsWavesBeyondTheLevelsListUntilTheLivesAreGone()
    {
        Scenes.levelSelect.levelGameMode = GameMode.SURVIVAL;
        Load("World_One");
        // Plenty of lives keep survival going long enough to reach later waves; dropping to 1
        // below lets the game end within the next 1500 frames.
        PlayerStats.Lives = 1000;
        Run("frames 5000");
        Assert.Single(Regex.Matches(Log, "Wave 1:"));
        Assert.Contains("Wave 4: 6 enemies", Log);
        Assert.False(Obj("GameOver").activeSelf);

        PlayerStats.Lives = 1;
        Run("frames 1500");
        Assert.True(Obj("GameOver").activeSelf);
    }

    [Fact]
    public void EnemiesWalkThePathFacingTheirNextWaypoint()
    {
        Load("World_One");
        Run("frames 160");
        Enemy enemy = Find<Enemy>();
        Vector3 p = enemy.transform.position;
        Assert.True(p.x > 1f && p.x < 20f && p.z == 0f, p.ToString());
        // A forward x above 0.95 means the enemy faces within about 18 degrees of +x, since cos
        // 18° ≈ 0.951.
        Assert.True((enemy.transform.rotation * Vector3.forward).x > 0.95f);
    }

    [Fact]
    public void ATurretTurnsToTheNearestEnemyInRangeAndItsBulletsHurtSlowAndBurn()
    {
        Load("World_One");
        SO_Enemy still = SO_Enemy.Create(1000, 1, 1, 0f, null, 0, new List<EffectType>(), new List<EffectType>());
        // The turret at (5, 0, 3) has Near 2 units away and Farther 9 away, so facing +z below
        // shows it chose the nearer enemy.
        GameObject near = new GameObject("Near") { tag = "Enemy" };
        near.transform.position = new Vector3(5f, 0f, 5f);
        new GameObject("Farther") { tag = "Enemy" }.transform.position = new Vector3(5f, 0f, -6f);
        Enemy enemy = Enemy.Create(near, Find<WaveSpawner2>(), Scenes.paths[0], still);
        Object.Instantiate(Scenes.cannon, new Vector3(5f, 0f, 3f), Quaternion.identity);
        Run("frames 90");

        Assert.True((Find<Turret>().partToRotate.rotation * Vector3.forward).z > 0.95f);
        Assert.True(enemy.health < 1000);
        Assert.Contains("Applied effect SLOW", Log);
        Assert.Contains("Applied effect BURN", Log);
    }

    [Fact]
    public void EffectsMergeByTypeTickAwayAndAreRefusedByImmuneEnemies()
    {
        Load("World_One");
        SO_Enemy immuneToSlow = SO_Enemy.Create(100, 1, 1, 0f, null, 0, new List<EffectType> { EffectType.SLOW }, new List<EffectType>());
        Enemy enemy = Enemy.Create(new GameObject("E"), Find<WaveSpawner2>(), Scenes.paths[0], immuneToSlow);
        Run("frames 1");

        // The enemy's data lists SLOW as immune, so the slow is refused.
        Assert.False(enemy.AddEffect(new Effect(EffectType.SLOW, 10, 0, 1, -0.5f, null)));
        Effect burn = new Effect(EffectType.BURN, 4, -10, 10, 0f, null);
        Assert.True(enemy.AddEffect(burn));
        // The second burn merges into the first instance, which is why burn itself is checked:
        // duration takes the larger 6, while health amount (-10, -20), max cooldown (10, 4) and
        // speed multiplier (0, -0.2) come out as their means -15, 7 and -0.1.
        Assert.True(enemy.AddEffect(new Effect(EffectType.BURN, 6, -20, 4, -0.2f, null)));
        Assert.Equal((6, -15, 7, 6), (burn.Duration, burn.HealthAmount, burn.MaxCooldown, burn.Cooldown));
        Assert.Equal(-0.1f, burn.SpeedMultiplier, 3);

        // Six ticks of 0.1 s: the merged burn hits once, on its last tick, and is gone.
        Run("frames 100");
        // 100 health less one merged hit of 15 leaves 85.
        Assert.Equal(85, enemy.health);
    }

    [Fact]
    public void ASplitterKilledTwiceInAFrameScoresOnceAndItsMinionsGoOnFromItsWaypoint()
    {
        Load("World_One");
        Enemy splitter = null;
        // Steps until a Splitter has passed its first waypoint, so the minions' index check is not
        // trivially 0; if none appears in 3000 steps, splitter stays null and the test fails
        // below.
        for (int i = 0; i < 3000 && splitter == null; i++) {
            Engine.Step();
            splitter = Engine.objects.Where(o => o.name == "Splitter").Select(o => o.GetComponent<Enemy>()).FirstOrDefault(e => e != null && WaypointIndex(e) > 0);
        }
        Vector3 at = splitter.transform.position;
        int score = PlayerStats.playerScore, money = PlayerStats.money;
        Find<AudioManager>().sounds = new string[0];
        string before = Log;
        // Two lethal hits before any frame runs must still yield one death, one score and one
        // payout.
        splitter.TakeDamage(1000);
        splitter.TakeDamage(1000);
        Run("frames 1");

        Assert.Single(Regex.Matches(Log.Substring(before.Length), "EnemyDeath"));

        Enemy[] minions = Engine.objects.Where(o => o.name == "Minion").Select(o => o.GetComponent<Enemy>()).ToArray();
        Assert.Equal(2, minions.Length);
        Assert.All(minions, m => Assert.Equal(WaypointIndex(splitter), WaypointIndex(m)));
        Assert.All(minions, m => Assert.True(Vector3.Distance(at, m.transform.position) < 0.5f));
        Assert.Equal(score + splitter.enemy.enemeyScoreValue, PlayerStats.playerScore);
        Assert.Equal(money + splitter.enemy.value, PlayerStats.money);
    }

    [Fact]
    public void TheCameraPansAndZoomsWithinItsBounds()
    {
        Load("World_One");
        Transform cam = Camera.main.transform;
        Run("hold w 200");
        // Holding w for 200 frames drives the camera to both its lowest height and its farthest z
        // allowed by Scenes.cameraData.
        Assert.Equal((Scenes.cameraData.minY, Scenes.cameraData.maxZ), (cam.position.y, cam.position.z));
        Run("mouse 0 300", "frames 200");
        // The mouse at the left edge pans until x reaches minX; scrolling back then raises the
        // camera to maxY.
        Assert.Equal(Scenes.cameraData.minX, cam.position.x);
        Run("scroll -1");
        Assert.Equal(Scenes.cameraData.maxY, cam.position.y);
    }
}
