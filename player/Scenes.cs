/*
 * Builds every scene in code, along with the ScriptableObject assets and prefabs that the scenes
 * share. Make picks the database address, hands MakePrefabs to Engine.Assets, creates the camera
 * and path data and resets the progress assets. It then maps each scene name in
 * SceneManager.scenes to a builder method. Builders create objects through the small helpers at
 * the end (Obj, Add, Btn, Txt, Tmp, Panel) and wire fields and button listeners the way a scene
 * file would. The static assets are passed to every scene, so the chosen level, unlocks and scores
 * carry between scenes until ResetAssets replaces them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes as their scene files would hold them, built in code, and the assets they share.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each builder hands out these same instances, so a change made in one scene is read by the
    /// next one loaded.
    /// </summary>
    public static LevelSelectSO levelSelect;
    public static LevelDataSO levelData;
    public static SO_User user;
    public static SO_LevelNodes levelNodes;
    public static SO_Waypoints editorPath;
    public static SO_CameraData cameraData;
    /// <summary>
    /// paths[i] holds routes[i], so a level index selects both.
    /// </summary>
    public static SO_Waypoints[] paths;
    public static Wave[] waves;
    public static GameObject standard, cannon, buildEffect;
    public static string databaseUrl;

    // World_One and World_Two: the enemies' path, about 60 units each.
    static readonly Vector3[][] routes = {
        new[] { V(0, 0), V(20, 0), V(20, 20), V(40, 20) },
        new[] { V(0, 30), V(15, 30), V(15, 5), V(40, 5) } };

    public static void Make()
    {
        // A non-empty environment variable wins; an unset or empty one falls back to the local
        // default.
        databaseUrl = Environment.GetEnvironmentVariable("DATABASE_URL") is string url && url != "" ? url : "http://127.0.0.1:8765/";
        Engine.Assets(MakePrefabs);
        cameraData = With(SO<SO_CameraData>(), c => { c.panSpeed = 30f; c.panBoarderThickness = 10f; c.scrollSpeed = 5f;
            // The X bounds 0 to 40 span the x range of both routes.
            c.minX = 0f; c.maxX = 40f; c.minY = 10f; c.maxY = 80f; c.minZ = -30f; c.maxZ = 20f; });
        // One waypoint asset per route, kept in route order.
        paths = Array.ConvertAll(routes, r => With(SO<SO_Waypoints>(), w => w.Points = r));
        ResetAssets();
        SceneManager.scenes["MainMenu"] = Menu;
        SceneManager.scenes["Credits"] = Credits;
        SceneManager.scenes["LevelSelect"] = Levels;
        // Each lambda fixes its level index: World_One is 0 and World_Two is 1. That index selects
        // routes, paths and the slot in user.levels.
        SceneManager.scenes["World_One"] = () => World(0);
        SceneManager.scenes["World_Two"] = () => World(1);
        SceneManager.scenes["NodeEditor"] = Editor;
    }

    /// <summary>Fresh progress, user and editor data, as a new install would have.</summary>
    public static void ResetAssets()
    {
        // A new player starts on World_One, level 0, in NORMAL.
        levelSelect = With(SO<LevelSelectSO>(), s => { s.levelNumber = 0; s.levelSceneName = "World_One"; s.levelGameMode = GameMode.NORMAL; });
        // Entry order is the level index. Only World_One is unlocked, with only NORMAL; World_Two
        // starts locked with no modes.
        levelData = With(SO<LevelDataSO>(), d => d.levelData = new[] {
            new LevelDataSO.LevelData { sceneName = "World_One", unlocked = true, unlockedModes = new List<GameMode> { GameMode.NORMAL } },
            new LevelDataSO.LevelData { sceneName = "World_Two", unlockedModes = new List<GameMode>() } });
        // One best-score slot per level, both zero, so any positive score counts as a new best.
        user = With(SO<SO_User>(), u => { u.userdisplayName = "Player"; u.levels = new int[2]; });
        // A 5 by 4 grid gives 20 cells. The node array stays null until CheckNodes fills it.
        levelNodes = With(SO<SO_LevelNodes>(), n => { n.cellSize = 2f; n.gridSize = new Vector2Int(5, 4); });
        editorPath = SO<SO_Waypoints>();
    }

    static void MakePrefabs()
    {
        buildEffect = Obj("BuildEffect");
        GameObject impact = Obj("Impact"), minion = Body("Minion");
        // Health 20, damage 1, score 5, money 2 and speed 6 against the default 5. The prefab
        // carries its Enemy itself, because SpawnMinions passes no SO_Enemy and Spawn then uses
        // SetupEnemy.
        minion.AddComponent<Enemy>().enemy = Foe(20, 1, 5, 2, 6f);
        SO_Enemy immune = Foe(80, 3, 30, 15);
        // This wave's enemies list SLOW as an immunity, which targets the cannon's slow effect.
        immune.immuneEffects.Add(EffectType.SLOW);
        // Without turrets the first two waves take all 10 lives; Test's turrets clear all three.
        waves = new[] {
            new Wave { enemyPrefab = Body("Plain"), enemy = Foe(40, 2, 10, 5), count = 3, rate = 1f },
            new Wave { enemyPrefab = Body("Splitter"), enemy = Foe(60, 3, 20, 10, 5f, minion, 2), count = 2, rate = 0.5f },
            new Wave { enemyPrefab = Body("Immune"), enemy = immune, count = 3, rate = 1f } };
        // The standard turret fires 2 times per second for 10 damage. The cannon fires once per
        // second for 15 damage and adds slow and burn.
        standard = Tower("Standard", 2f, Shot("Bullet", 10, impact));
        cannon = Tower("Cannon", 1f, Shot("CannonBall", 15, impact, Fx(EffectType.SLOW, 20, 0, -0.5f), Fx(EffectType.BURN, 30, -5, 0f)));
    }

    static SO_Enemy Foe(int health, int damage, int score, int money, float speed = 5f, GameObject minion = null, int count = 0)
    {
        // Create takes no money argument, so value is set right after it.
        SO_Enemy e = SO_Enemy.Create(health, damage, score, speed, minion, count, new List<EffectType>(), new List<EffectType>());
        e.value = money;
        return e;
    }

    // An enemy body: tagged "Enemy", with a health bar Image under its own Canvas.
    static GameObject Body(string name)
    {
        GameObject g = Obj(name, null, "Enemy");
        // The chain is body, then Canvas, then HealthBar. The bar is a red Image tagged
        // "HealthBar".
        Obj("HealthBar", Add<Canvas>("Canvas", g.transform).transform, "HealthBar").AddComponent<Image>().color = Color.red;
        return g;
    }

    static GameObject Tower(string name, float fireRate, GameObject shot)
    {
        Turret t = Add<Turret>(name);
        // Both towers share range 15 and turn speed 10; only the fire rate and the shot differ.
        t.turretData = With(SO<SO_TurretData>(), d => { d.range = 15f; d.fireRate = fireRate; d.turretTurnSpeed = 10f; d.bulletPrefab = shot; });
        t.partToRotate = Obj("PartToRotate", t.transform).transform;
        t.firePoint = Obj("FirePoint", t.partToRotate).transform;
        // This is a world position; with the prefab at the origin it sits one unit up and one
        // forward.
        t.firePoint.position = new Vector3(0f, 1f, 1f);
        t.range = Obj("Range", t.transform);
        // The range marker starts hidden.
        t.range.SetActive(false);
        return t.gameObject;
    }

    static GameObject Shot(string name, int damage, GameObject impact, params SO_Effect[] effects)
    {
        bullet b = Add<bullet>(name);
        b.bulletData = With(SO<SO_BulletData>(), d => { d.speed = 40f; d.impactEffect = impact; d.damageToEnemy = damage; });
        b.effectsDataList = new List<SO_Effect>(effects);
        return b.gameObject;
    }

    static SO_Effect Fx(EffectType type, int duration, int health, float speed) => With(SO<SO_Effect>(), e => {
        // Each effect is named after its type, and all of them use cooldown 10.
        e.name = type.ToString(); e.Type = type; e.Duration = duration; e.HealthAmount = health; e.Cooldown = 10; e.SpeedMultiplier = speed; });

    static void Menu()
    {
        MainMenu m = Add<MainMenu>("MainMenu");
        Btn("Play", null, m.PlayGame);
        Btn("Credits", null, m.ViewCredits);
        Btn("Quit", null, m.QuitGame);
        Button login = Btn("Login", null, m.DisplayLogin);
        ButtonClick click = login.gameObject.AddComponent<ButtonClick>();
        click.button = login;
        click.swappedColor = new Color(0.2f, 0.6f, 1f, 1f);
        // ChangeButtonColor is added after DisplayLogin, so one click runs both, in that order.
        login.onClick.AddListener(click.ChangeButtonColor);
        m.loginMenu = Panel("LoginMenu");
        Btn("Close", m.loginMenu.transform, m.ClearLogin);
        // The menu is hidden only after its Close button is parented to it.
        m.loginMenu.SetActive(false);
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.AddComponent<cubeRotate>().transform.position = new Vector3(0f, 1f, 5f);
        Slider volume = Add<Slider>("Volume");
        volume.value = 1f;
        VolumeSaveControl save = volume.gameObject.AddComponent<VolumeSaveControl>();
        // volumeSlider is a private serialized field, so it is set by reflection.
        Set(save, "volumeSlider", volume);
        // The new value is dropped, because ChangeVolume takes no argument.
        volume.onValueChanged.AddListener(v => save.ChangeVolume());
    }

    static void Credits()
    {
        CreditScene c = Add<CreditScene>("CreditScene");
        Txt("CreditsText", null, "Tower Defense");
        Btn("Back", null, c.LoadMainMenu);
    }

    static void Levels()
    {
        LevelSelectMenu m = Add<LevelSelectMenu>("LevelSelectMenu");
        m.levelSelectSO = levelSelect;
        m.unlockDataSO = levelData;
        m.user = user;
        m.levelIcons = new LevelIcon[2];
        m.gameModeIcons = new GameModeIcon[3];
        m.detailsCanvas = Add<Canvas>("Details");
        Transform details = m.detailsCanvas.transform, modes = Obj("Modes", details).transform;
        // One name text is shared by both level icons, and both write into it.
        TextMeshProUGUI detailsName = Tmp("LevelName", details);
        for (int i = 0; i < 2; i++)
        {
            LevelIcon icon = m.levelIcons[i] = Add<LevelIcon>("Level" + (i + 1));
            icon.levelId = i;
            icon.menu = m;
            icon.detailsCanvas = m.detailsCanvas;
            icon.levelNameDetailsText = detailsName;
            icon.lockImage = Add<Image>("Lock" + (i + 1), icon.transform).gameObject;
            icon.levelNameText = Tmp("Level" + (i + 1) + "Name", icon.transform, i == 0 ? "World One" : "World Two");
            // Clicking a level icon opens the details canvas.
            icon.gameObject.AddComponent<Button>().onClick.AddListener(() => icon.ShowDetailsCanvas(true));
        }
        for (int i = 0; i < 3; i++)
        {
            // The GameMode values 0 to 2 name the icons NORMAL, CHAOS and SURVIVAL. Those names
            // are what the toggle command uses.
            string mode = ((GameMode)i).ToString();
            GameModeIcon icon = m.gameModeIcons[i] = Add<GameModeIcon>(mode, modes);
            icon.gameMode = (GameMode)i;
            icon.menu = m;
            icon.highScoreText = Tmp(mode + "Score", icon.transform);
            icon.lockImage = Add<Image>(mode + "Lock", icon.transform).gameObject;
            Toggle toggle = icon.gameObject.AddComponent<Toggle>();
            // Only NORMAL starts selected. The three toggles are siblings under Modes, so
            // Player.Switch turns the others off.
            toggle.isOn = i == 0;
            toggle.onValueChanged.AddListener(icon.OnSelect);
        }
        Btn("Play", details, m.LoadLevel);
        Btn("Back", null, m.LoadMainMenu);
    }

    static void World(int level)
    {
        Vector3[] route = routes[level];
        GameObject manager = Obj("GameManager");
        // With 10 lives, the first two waves unopposed cost 3 × 2 + 2 × 3 = 12 lives, which is
        // enough to lose.
        manager.AddComponent<PlayerStats>().startLives = 10;
        manager.AddComponent<AudioManager>().sounds = new[] { "EnemyHurt", "EnemyDeath", "CannonFire" };
        GameManager gm = manager.AddComponent<GameManager>();
        gm.firebaseManager = manager.AddComponent<FirebaseManager>();
        gm.firebaseManager.databaseUrl = databaseUrl;
        gm.user = user;
        gm.levelIndex = level;
        gm.levelSelectSO = levelSelect;
        gm.levelDataSO = levelData;
        Transform start = Obj("START").transform;
        // Both spawners start from the first point of the route.
        start.position = route[0];
        // Every level holds both spawners, sharing the waves and the path, with 3 seconds between
        // waves.
        gm.normalSpawner = Spawner<WaveSpawner2>("NormalSpawner", start, level);
        gm.survivalSpawner = Spawner<WaveSpawner>("SurvivalSpawner", start, level);

        // Camera at height 40, tilted 60 degrees, with orthographic size 5.
        Cam(new Vector3(20f, 40f, -12f), 60f, 5f).gameObject.AddComponent<CameraControllerScript>().cameraData = cameraData;

        // Build spots 4 units either side of each leg, a quarter and three quarters along it, all within
        // turret range of the path: room for Test's ten turrets on ten different spots.
        for (int i = 1; i < route.Length; i++)
        {
            Vector3 leg = route[i] - route[i - 1], dir = leg.normalized;
            // The leg direction turned a quarter turn in the XZ plane and scaled to 4. For the leg
            // from (0, 0) to (20, 0) this gives (0, 0, -4), so its spots are at x 5 and 15, z ±4.
            // Three legs give 12 spots in total.
            Vector3 side = new Vector3(dir.z, 0f, -dir.x) * 4f;
            foreach (float along in new[] { 0.25f, 0.75f })
            {
                Obj("Node", null, "nodes").transform.position = route[i - 1] + leg * along + side;
                Obj("Node", null, "nodes").transform.position = route[i - 1] + leg * along - side;
            }
        }

        TextMeshProUGUI lives = Tmp("Lives"), money = Tmp("Money"), score = Tmp("Score");
        lives.gameObject.AddComponent<LivesUI>().livesText = lives;
        money.gameObject.AddComponent<MoneyUI>().moneyText = money;
        score.gameObject.AddComponent<ScoreUI>().ScoreText = score;

        GameSpeed speed = Add<GameSpeed>("GameSpeed");
        // Local helper that parents each speed button under GameSpeed.
        GameObject B(string name, UnityAction onClick) => Btn(name, speed.transform, onClick).gameObject;
        speed.playButton = B("Play", speed.Play);
        speed.pauseButton = B("Pause", speed.Pause);
        // All three fast-forward buttons call the same FastForward method.
        speed.fastFWDOne = B("FastForward1", speed.FastForward);
        speed.fastFWDTwo = B("FastForward2", speed.FastForward);
        speed.fastFWDThree = B("FastForward3", speed.FastForward);

        TestButton test = Add<TestButton>("Test");
        test.standard = standard;
        test.cannon = cannon;
        test.buildEffect = buildEffect;
        test.gameObject.AddComponent<Button>().onClick.AddListener(test.StartTest);
        Btn("AddPoints", null, gm.AddFiftyTestPoints);

        PauseMenu pause = Add<PauseMenu>("PauseMenu");
        pause.pauseMenuUI = Panel("PauseMenuUI");
        Transform p = pause.pauseMenuUI.transform;
        Btn("Resume", p, pause.Resume);
        Btn("Audio", p, pause.AudioMenu);
        Btn("Menu", p, pause.LoadMenu);
        Btn("Quit", p, pause.QuitGame);
        pause.audioMenuUI = Panel("AudioMenuUI");
        Slider volume = Add<Slider>("Volume", pause.audioMenuUI.transform);
        volume.value = 1f;
        VolumeControl control = volume.gameObject.AddComponent<VolumeControl>();
        // mixer and slider are private serialized fields, so reflection sets them.
        Set(control, "mixer", new AudioMixer());
        Set(control, "slider", volume);

        GameOver over = gm.gameOver = Panel("GameOver").AddComponent<GameOver>();
        over.pointText = Txt("GameOverPoints", over.transform);
        over.levelSelectSO = levelSelect;
        Btn("Restart", over.transform, over.restartButton);
        Btn("MainMenu", over.transform, over.mainMenuButton);
        SaveScore save = Panel("SaveScorePanel").AddComponent<SaveScore>();
        // The SaveScore button sits on the GameOver panel but opens the separate SaveScorePanel.
        Btn("SaveScore", over.transform, save.setUp);

        WinScreen win = gm.winScreen = Panel("WinScreen").AddComponent<WinScreen>();
        win.pointText = Txt("WinPoints", win.transform);
        Btn("Levels", win.transform, win.levelButton);
        Btn("MainMenu", win.transform, win.mainMenuButton);

        Transform s = save.transform;
        save.databaseUrl = databaseUrl;
        save.gameOver = over.gameObject;
        save.userInputName = Add<InputField>("Name", s);
        save.subButton = Btn("Submit", s, save.submitButton).gameObject;
        save.restart = Btn("Restart", s, save.restartButton).gameObject;
        save.mainMenu = Btn("MainMenu", s, save.mainMenuButton).gameObject;
        save.feedBack = Txt("Feedback", s);
        save.dataBaseText = Txt("DatabaseText", s);
        // Alternate buttons, menus, end screens and the save panel start hidden. Play stays hidden
        // while Pause shows, and FastForward2 and 3 stay hidden while FastForward1 shows.
        foreach (GameObject g in new[] { speed.playButton, speed.fastFWDTwo, speed.fastFWDThree, pause.pauseMenuUI, pause.audioMenuUI, save.restart, save.mainMenu, over.gameObject, win.gameObject, save.gameObject })
        {
            g.SetActive(false);
        }
    }

    static T Spawner<T>(string name, Transform start, int level) where T : WaveSpawner, new()
    {
        T s = Add<T>(name);
        s.waves = waves;
        s.waypoints = paths[level];
        s.spawnPoint = start;
        s.timeBetweenWaves = 3f;
        return s;
    }

    // Top-down camera: screen pixel (X, Y) looks at world (X/10, 0, Y/10).
    static void Editor()
    {
        // Pitch 90 looks straight down, with orthographic size 30.
        Cam(new Vector3(40f, 20f, 30f), 90f, 30f);
        MeshCollider ground = Add<MeshCollider>("Ground");
        // NodeEditor sits on an object that also has a LineRenderer.
        NodeEditor e = Add<LineRenderer>("NodeEditor").gameObject.AddComponent<NodeEditor>();
        e.nodes = levelNodes;
        e.nodeMaterial = new Material();
        e.so_waypoints = new[] { editorPath };
        e.meshCollider = ground;
        e.alpha = 0.5f;
        GameObject path = Obj("Waypoints");
        // Four points that form the default path in the editor.
        Vector3[] points = { V(0, 0), V(4, 0), V(4, 6), V(8, 6) };
        for (int i = 0; i < points.Length; i++)
        {
            Obj("Point" + i, path.transform).transform.position = points[i];
        }
        e.waypoints = new[] { path };
        e.controlsCanvas = Add<Canvas>("Controls");
        e.currentSelection = Txt("Selection", e.controlsCanvas.transform);
    }

    static Camera Cam(Vector3 position, float pitch, float size)
    {
        Camera c = Add<Camera>("Main Camera");
        // Name and tag both mark this as the main camera.
        c.tag = "MainCamera";
        c.orthographicSize = size;
        c.transform.position = position;
        c.transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
        return c;
    }

    /// <summary>
    /// Builds a point on the ground plane, with y always 0.
    /// </summary>
    static Vector3 V(float x, float z) => new Vector3(x, 0f, z);

    static T SO<T>() where T : ScriptableObject, new() => ScriptableObject.CreateInstance<T>();

    /// <summary>
    /// Runs set on o and returns o, so an object can be built and set up inside one expression.
    /// </summary>
    static T With<T>(T o, Action<T> set)
    {
        set(o);
        return o;
    }

    // For [SerializeField] private fields, which a scene file sets and code cannot.
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        if (tag != null) g.tag = tag;
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// A panel is a top-level object with an Image.
    /// </summary>
    static GameObject Panel(string name) => Add<Image>(name).gameObject;

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent = null, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }
}
