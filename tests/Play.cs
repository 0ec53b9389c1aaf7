using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using MyCrossAdPlugin;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The tests keep their own PlayerPrefs file from the start, before Play loads a scene.</summary>
static class TestPrefs
{
    [ModuleInitializer]
    internal static void Own()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    }
}

/// <summary>
/// Drives the example's scenes and commands; output is what Debug.Log printed. The config is
/// downloaded once per process, here, as the game does.
/// </summary>
static class Play
{
    public static readonly bool ConfigFlagAfterDownload;

    static Play()
    {
        Scenes.Setup(null);
        Load("Home");
        ConfigFlagAfterDownload = GameConfigLoader.IsTodayConfigLoaded();
    }

    /// <summary>Loads a scene afresh, as a new launch would find it; the config stays.</summary>
    public static string Load(string scene, bool online = true)
    {
        Time.timeScale = 1;
        FB.IsLoggedIn = false;
        BPNetworkUtils.IsNetworkAvailable = online;
        foreach (var type in new[] { typeof(SoundManager), typeof(CrossAdsManager) })
            foreach (Component c in UnityEngine.Object.FindObjectsOfType(type)) UnityEngine.Object.Destroy(c.gameObject);
        var log = Capture(() => { Engine.LoadScene(scene); Engine.Frame(); });
        GoogleAnalyticManager.Instance.events.Clear();
        return log;
    }

    public static string Run(params string[] commands)
    {
        return Capture(() => { foreach (var c in commands) Program.Command(c); });
    }

    /// <summary>Runs the example as a user would: the scene, then the commands on its input.</summary>
    public static string Example(string scene, string input)
    {
        var start = new ProcessStartInfo("dotnet", "Example.dll " + scene)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppContext.BaseDirectory
        };
        using (var process = Process.Start(start))
        {
            process.StandardInput.Write(input);
            process.StandardInput.Close();
            return process.StandardOutput.ReadToEnd();
        }
    }

    static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
