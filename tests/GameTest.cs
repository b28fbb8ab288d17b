using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in holds global state (time, input, the scene), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the player's own scenes and assets, fresh progress, a running database
/// stand-in on loopback, and the game's log captured.
/// </summary>
public abstract class GameTest
{
    const string DatabaseUrl = "http://127.0.0.1:8791/";
    static readonly StringWriter log = new StringWriter();

    static GameTest()
    {
        DatabaseServer.Start(DatabaseUrl);
        Console.SetOut(log);
    }

    protected GameTest()
    {
        Player.Setup();
        Scenes.ResetAssets();
        Scenes.databaseUrl = DatabaseUrl;
        PlayerPrefs.path = Path.GetTempFileName();
        Time.timeScale = 1f;
        PauseMenu.GameIsPaused = false;
        Engine.quit = false;
        log.GetStringBuilder().Clear();
    }

    protected static string Log => log.ToString();
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) {
            Assert.Equal("", Player.Run(line));
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);
    protected static string Text(string name) => Obj(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static string Tmp(string name) => Obj(name).GetComponent<TMPro.TextMeshProUGUI>().text;
    protected static string Db(string path) => new HttpClient().GetStringAsync(DatabaseUrl + path).Result;
}
