using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the start command does, on a data folder of the test's own.
/// </summary>
public static class Session
{
    static readonly string[] settings = { "ARCADE_PLAYFAB", "ARCADE_DEVICE_ID", "ARCADE_FB_USER", "ARCADE_FB_FRIENDS", "ARCADE_IAP_PRICES", "ARCADE_DEBUG_BUILD" };

    public static string DataFolder { get; private set; }

    /// <summary>A first start on a new data folder, with no other settings; the welcome reward is taken unless asked not to.</summary>
    public static void StartNew(bool welcome = true)
    {
        NewFolder();
        Restart();
        if (welcome) Run("click Managers/Modals/InitialReward/InitialRewardModal/ConfirmButton", "wait 3");
    }

    /// <summary>A new data folder, with no other settings.</summary>
    public static void NewFolder()
    {
        foreach (string setting in settings) Environment.SetEnvironmentVariable(setting, null);
        DataFolder = Path.Combine(Path.GetTempPath(), "arcade-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ARCADE_PLAYFAB", Path.Combine(DataFolder, "playfab.json"));
        Environment.SetEnvironmentVariable("ARCADE_DATA", DataFolder);
    }

    /// <summary>A first start on another device: new local data and device id, the same server.</summary>
    public static void StartOnNewDevice(string deviceId)
    {
        Environment.SetEnvironmentVariable("ARCADE_DEVICE_ID", deviceId);
        DataFolder = Path.Combine(Path.GetTempPath(), "arcade-tests", Guid.NewGuid().ToString("N"));
        Restart();
        Run("click Managers/Modals/InitialReward/InitialRewardModal/ConfirmButton", "wait 3");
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

    /// <summary>The PlayFab stand-in's accounts.</summary>
    public static JArray Accounts { get { return (JArray)JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("ARCADE_PLAYFAB")))["Accounts"]; } }

    /// <summary>Swipes the menu's carousel by the given pixels and lets go.</summary>
    public static string SwipeMenu(int pixels)
    {
        const string scroller = "Menu/ScrollerContainer/Scroller";
        return Run("press " + scroller, "drag " + scroller + " " + pixels + " 0", "release " + scroller);
    }

    /// <summary>Runs the start's commands, one a line, and returns what they print.</summary>
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) output.Write(Player.Execute(command));
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}

public static class Demo
{
    /// <summary>Starts the framework's demo scene on a new data folder, with the PlayFab stand-in's store holding the given title data.</summary>
    public static void Start(Newtonsoft.Json.Linq.JObject store = null)
    {
        Session.NewFolder();
        Directory.CreateDirectory(Session.DataFolder);
        if (store != null) File.WriteAllText(Environment.GetEnvironmentVariable("ARCADE_PLAYFAB"), store.ToString());
        Debug.exceptions.Clear();
        Player.Boot("Demo");
        Player.Wait(0.5f);
    }

    /// <summary>Runs the commands and returns what the demo logged.</summary>
    public static string Log(params string[] commands)
    {
        TextWriter errors = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { Session.Run(commands); }
        finally { Console.SetError(errors); }
        return log.ToString();
    }
}
