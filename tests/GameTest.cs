using System;
using System.IO;
using com.example.mylibrary;
using UnityEngine;
using Xunit;

// The engine stand-in, PlayerPrefs and the console are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the start's scene with its own PlayerPrefs file and reads what it printed.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    protected Scene scene;
    protected Menu menu => scene.menu;
    protected Player player => scene.player;

    protected GameTest()
    {
        PlayerPrefs.path = prefsFile;
        UnityBinder.marketVersion = UnityBinder.appVersion = "1.0";
        Social.serviceUp = true;
        UnityEngine.Random.InitState(7);
        Console.SetOut(printed);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    /// <summary>Saves these values, launches the game and lets the splash go.</summary>
    protected void Launch(params (string key, int value)[] saved)
    {
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        scene = Scene.Build();
        Do("wait 2");
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) scene.Do(command);
    }

    /// <summary>What the stand-ins printed since the last call.</summary>
    protected string Printed()
    {
        var text = printed.ToString();
        printed.GetStringBuilder().Clear();
        return text;
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string Message => GameObject.Find("Message").GetComponent<UnityEngine.UI.Text>().text;

    protected bool BladeOnEnemy() =>
        Physics2D.Linecast(player.transform.position, player.spot.transform.position, 1 << LayerMask.NameToLayer("Enemy"));

    /// <summary>Frames until the enemy is out and tappable, and the blade on it when onEnemy.</summary>
    protected void WaitForEnemy(bool onEnemy = false)
    {
        for (int i = 0; i < 1200 && !(player.enemy.activeSelf && !player.keyOn && (!onEnemy || BladeOnEnemy())); i++) Engine.Step();
    }

    protected void Kill()
    {
        WaitForEnemy(true);
        Do("tap");
    }

    /// <summary>A tap as soon as the enemy is out, with the blade off it.</summary>
    protected void Miss()
    {
        WaitForEnemy();
        Assert.False(BladeOnEnemy());
        Do("tap");
    }
}
