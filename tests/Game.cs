using System;
using System.IO;
using ConsolePlayer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a new persistent folder unless one is given.</summary>
public static class Game
{
    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "pixel-tests", Guid.NewGuid().ToString("N"));
    }

    public static string Start(string folder = null)
    {
        folder = folder ?? NewFolder();
        Application.platform = RuntimePlatform.LinuxPlayer;
        TJSDKBase.Instance = new TJSDKBase();
        TimerManager.ClearTimer();
        Host.Start(folder);
        return folder;
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Output(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    public static T Panel<T>() where T : PanelLogic
    {
        return UIManager.GetPanelScript<T>();
    }
}
