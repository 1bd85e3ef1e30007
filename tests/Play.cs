/*
 * Starts the game as the start does, in a fresh user folder, and acts as the player through the
 * start's commands. The engine stand-in is shared by the process, so the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static string[] options;

    /// <summary>A first start: no save in a new user folder.</summary>
    public static void Fresh(params string[] config)
    {
        var home = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(home, ".config"));
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        options = config;
        Launcher.Boot(Launcher.ReadConfig(options));
    }

    /// <summary>A start with a saved player "Ana" whose save the setup changes before it is written.</summary>
    public static void WithPlayer(Action<Player> setup = null, params string[] config)
    {
        Fresh(config);
        Do("player Ana");
        setup?.Invoke(Main.main.player);
        Main.main.Save();
        Restart();
    }

    /// <summary>Quits and starts again on the same user folder, with other options when they are given.</summary>
    public static void Restart(params string[] config)
    {
        if (config.Length > 0) options = config;
        Launcher.Boot(Launcher.ReadConfig(options));
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Launcher.Do(command);
    }

    public static string Scene => Launcher.Watch()["scene"];
    public static string[] Dialogs => Launcher.Watch()["dialogs"].Split(", ", StringSplitOptions.RemoveEmptyEntries);
    public static string Label(string name) => Launcher.Watch().TryGetValue("label " + name, out var text) ? text : null;
    public static bool Logged(string text) => Engine.Log.Any(line => line.Contains(text));
    public static PlayerSaveData Player => Main.main.player.SaveData;
    public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
}
