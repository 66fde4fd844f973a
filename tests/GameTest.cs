using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh stand-in with its data folder in a temporary directory, and the
/// example's own scene builders registered, so each test plays the game as the program joins it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data_path = Path.Combine(Path.GetTempPath(), "antgame-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Host.Reset();
        Host.DataPath = data_path;
        Host.Log = line => log.Add(line);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(data_path, true); } catch (IOException) { }
    }

    protected static GameObject Obj(string name)
    {
        GameObject g = Host.Find(name);
        Assert.True(g != null, "no object named " + name);
        return g;
    }

    protected static T Get<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }

    /// <summary>Clicks the named button as the player would, then runs a frame.</summary>
    protected static void Click(string name)
    {
        Assert.True(Host.Click(Get<Button>(name)), name + " is not an active, interactable button");
        Host.Frame();
    }

    protected static void Wait(float seconds) { Host.RunSeconds(seconds); }

    protected void NoErrors()
    {
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors.Select(e => e.ToString())));
    }

    /// <summary>Starts the menu, answers the ad dialog on a first start.</summary>
    protected static void StartMenu()
    {
        Host.LoadScene(0);
        Host.Frame();
        GameObject yes = Host.Find("AdYesButton");
        if (yes != null && yes.activeInHierarchy) Click("AdYesButton");
    }

    /// <summary>Starts a new game of species 0 from the menu and waits past the load screen.</summary>
    protected static void StartNewGame(string name = "Test", int size = 0)
    {
        StartMenu();
        Get<Text>("NameInput").text = name;
        Get<Dropdown>("SizeDropdown").value = size;
        Click("NewGameButton");
        Click("GoButton");
        Host.Frame();
        Wait(2f);
    }
}
