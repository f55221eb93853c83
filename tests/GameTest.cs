using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player's scene on a fresh saved-data file and plays it with the player's own typed
/// commands; what the game and the stand-ins print is kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        Environment.SetEnvironmentVariable("APP_IDENTIFIER", null);
        Environment.SetEnvironmentVariable("LAUNCH_NOTIFICATION", null);
        Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", null);
        Console.SetOut(log);
    }

    /// <summary>Saves the given ints (strings when quoted) and starts the game: scene load and its first frame.</summary>
    protected void Start(params (string key, object value)[] saved)
    {
        PlayerPrefs.file = prefs;
        foreach (var (key, value) in saved)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        GameController.gameState = GameState.Menu;
        Scene.Build();
        Engine.Frame();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Player.Run(command);
    }

    protected string Log => log.ToString();
    protected static GameObject Obj(string name) => Engine.objects.LastOrDefault(g => g.name == name && !g.destroyed);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static bool Shown(string name) => Obj(name)?.activeInHierarchy == true;
    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name)?.text ?? Get<TMPro.TMP_Text>(name).text;
    protected static int Count<T>() => UnityEngine.Object.FindObjectsOfType<T>().Length;

    /// <summary>Level 1: its rings let the first shots through; both stations cleared.</summary>
    protected static void ClearLevelOne() => Run("click PlayButton", "hold 1", "wait 1.5", "hold 1.2", "wait 1");

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        File.Delete(prefs);
        Assert.Empty(Engine.errors);
    }
}
