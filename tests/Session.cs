using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the start command does, on a data folder of the test's own.
/// </summary>
public static class Session
{
    public static string DataFolder { get; private set; }

    /// <summary>A first start on a new data folder.</summary>
    public static void StartNew()
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "arcade-tests", Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>The next start on the same data folder.</summary>
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("ARCADE_DATA", DataFolder);
        Debug.exceptions.Clear();
        Player.Boot();
        Player.Wait(0.5f);
    }

    public static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "Data", "player.dat"); } }

    public static PlayerData Data { get { return AccountManager.Instance.SaveData; } }
}
