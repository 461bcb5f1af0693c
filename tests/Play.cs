using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in the engine stand-in with example/'s scenes, as the player does, and reads the
/// screen and the printed lines back.
/// </summary>
static class Play
{
    public static StringWriter Output { get; private set; }

    /// <summary>Starts at the title screen; with a prefs file, a second start goes on from the first.</summary>
    public static void Start(int seed = 1, string prefsFile = null)
    {
        EngineHost.Reset();
        EngineHost.Seed(seed);
        EngineHost.UsePrefsFile(prefsFile);
        MobileAds.HasAdsToFill = true;
        Advertisement.HasAdsToFill = true;
        Chartboost.HasAdsToFill = true;
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Register();
        EngineHost.Load(0);
        EngineHost.Frame();
    }

    /// <summary>Starts the game, then loads a level scene as LoadingPanel does.</summary>
    public static void Level(int scene, int level = 1)
    {
        Start();
        DataManager._instance.LastSelectLevel = level;
        SceneManager.LoadScene(scene);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public static GameObject Find(string path)
    {
        var found = Program.Resolve(path).FirstOrDefault();
        Assert.True(found != null, "no object at " + path);
        return found;
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static void Click(string path)
    {
        Assert.True(EngineHost.Click(Get<Button>(path)), "not clickable: " + path);
        EngineHost.Frame();
    }

    public static bool Clickable(string path)
    {
        return EngineHost.Clickable(Get<Button>(path));
    }

    public static string Text(string path)
    {
        return Get<Text>(path).text;
    }

    public static bool Shown(string path)
    {
        return Find(path).activeInHierarchy;
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>The lines printed since the last call.</summary>
    public static string[] Printed()
    {
        var lines = Output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Output.GetStringBuilder().Clear();
        return lines;
    }
}
