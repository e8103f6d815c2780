/*
 * Exercises cloud saving against a file-backed account store whose JSON the tests read and edit
 * directly through the ARCADE_PLAYFAB variable. A session logs in by device id and uploads its
 * data on Save. At restart it resolves differences either silently or through the CloudSyncModal.
 * It can also link or unlink a Facebook id given by ARCADE_FB_USER. Account() returns one entry of
 * Session.Accounts, which has the same shape as the store's Accounts entries, so the tests can
 * check what reached the cloud.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
    /// <summary>
    /// Path prefix of the conflict modal's buttons under the persistent Managers object.
    /// </summary>
    const string CloudSync = "Managers/Modals/CloudSync/CloudSyncModal/";

    static JObject Account(int index = 0) { return (JObject)Session.Accounts[index]; }

    [Fact]
    public void TheBootLogsInWithTheDeviceIdAndCreatesTheAccountOnce()
    {
        Session.StartNew();
        string id = Lanretor.PlayFab.PlayFabManager.Instance.PlayFabId;
        Assert.Contains("playfab: " + id, Session.Run("show"));

        // Restart must log back in to the same PlayFab id, and a single account shows the second
        // login found the existing one instead of creating another.
        Session.Restart();
        Assert.Equal(id, Lanretor.PlayFab.PlayFabManager.Instance.PlayFabId);
        Assert.Single(Session.Accounts);
    }

    [Fact]
    public void SaveUploadsThePlayersDataAndANewInstallTakesItAtLogin()
    {
        Session.StartNew();
        Session.Data.Coins = 42;
        AccountManager.Instance.Save();
        Player.Wait(0.2f);

        JObject data = (JObject)Account()["Data"];
        // The uploaded record holds exactly these seven keys, compared sorted so their order does
        // not matter; values are stored as strings under Value, hence "42" below.
        Assert.Equal(new[] { "Coins", "PowerUps", "CollectedPrizes", "Rewards", "Stats", "General", "Metadata" }.OrderBy(k => k), data.Properties().Select(p => p.Name).OrderBy(k => k));
        Assert.Equal("42", (string)data["Coins"]["Value"]);

        // Reusing the device id from ARCADE_DEVICE_ID, or the system's own, makes the fresh
        // install log in to the account just saved.
        Session.StartOnNewDevice(System.Environment.GetEnvironmentVariable("ARCADE_DEVICE_ID") ?? SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(42, Session.Data.Coins);
    }

    /// <summary>Local coins changed to 7 while another device saved 42 to the same account.</summary>
    static void MakeConflict()
    {
        Session.StartNew();
        AccountManager.Instance.Save();
        Player.Wait(0.2f);
        Session.Data.Coins = 7;
        AccountManager.Instance.QuietSave();
        // The stored record is edited outside the game: Coins becomes 42 and DataVersion rises by
        // one, so the cloud looks changed since the last sync while the local side holds 7.
        JObject store = JObject.Parse(System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("ARCADE_PLAYFAB")));
        store["Accounts"][0]["Data"]["Coins"]["Value"] = "42";
        store["Accounts"][0]["DataVersion"] = (int)store["Accounts"][0]["DataVersion"] + 1;
        System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("ARCADE_PLAYFAB"), store.ToString());
        Session.Restart();
    }

    [Fact]
    public void LocalChangesOverACloudRecordUnchangedSinceTheLastSyncAreUploaded()
    {
        Session.StartNew();
        AccountManager.Instance.Save();
        Player.Wait(0.2f);
        Session.Data.Coins = 7;
        AccountManager.Instance.QuietSave();
        // Unlike MakeConflict, the cloud record is left untouched after the save, so the restart
        // uploads the local 7 without showing a modal.
        Session.Restart();

        Assert.Contains("modal: none", Session.Run("show"));
        Assert.Equal("7", (string)Account()["Data"]["Coins"]["Value"]);
    }

    [Fact]
    public void DifferingSavesShowTheChoiceAndKeepCloudLoadsTheCloudCoins()
    {
        MakeConflict();
        string shown = Session.Run("show");
        Assert.Contains("modal: CloudSyncModal", shown);
        Assert.Contains("CloudSyncModal/LocalCoins: 7", shown);
        Assert.Contains("CloudSyncModal/CloudCoins: 42", shown);

        // KeepCloud replaces the local coins with the cloud's 42 and closes the modal.
        Session.Run("click " + CloudSync + "KeepCloudButton", "wait 0.5");
        Assert.Equal(42, Session.Data.Coins);
        Assert.False(Grid.modalManager.IsShowingModal());
    }

    [Fact]
    public void KeepLocalUploadsTheLocalCoins()
    {
        MakeConflict();
        // KeepLocal keeps 7 locally and writes it back into the store record.
        Session.Run("click " + CloudSync + "KeepLocalButton", "wait 0.5");

        Assert.Equal(7, Session.Data.Coins);
        Assert.Equal("7", (string)Account()["Data"]["Coins"]["Value"]);
    }

    [Fact]
    public void AFacebookLoginLinksTheAccountAndLogoutLogsBackInByDevice()
    {
        Session.StartNew();
        // The fake Facebook user is given as id:name; fb1 is the id expected in the show output
        // and stored on the account as FacebookId.
        System.Environment.SetEnvironmentVariable("ARCADE_FB_USER", "fb1:Alice");
        string id = Lanretor.PlayFab.PlayFabManager.Instance.PlayFabId;

        Session.Run("click Menu/FacebookButton", "wait 0.5", "click Managers/Modals/FacebookLogin/FacebookLoginModal/ConfirmButton", "wait 0.5");
        // The PlayFab id is still the device account's id, so the login linked Facebook to it
        // rather than switching accounts.
        Assert.Contains("playfab: " + id + " facebook fb1", Session.Run("show"));
        Assert.Equal("fb1", (string)Account()["FacebookId"]);
        Assert.False(GameObject.Find("Menu/FacebookButton") != null);

        Session.Data.DailyRewardClaimDate = System.DateTime.Now;
        Session.Data.ReviewedVersion = "1.0";
        Session.Run("quit");
        Session.Restart();
        Assert.Contains("playfab: " + id + " facebook fb1", Session.Run("show"));

        // Logout drops the link and logs back in by device; the check after the restart confirms
        // the unlinked state persisted.
        Session.Run("click Menu/SettingsButton", "wait 0.5", "click Managers/Modals/Settings/SettingsModal/FacebookLogoutButton", "wait 0.5");
        string shown = Session.Run("show");
        Assert.DoesNotContain("facebook fb1", shown);
        Assert.Contains("playfab: ", shown);
        Assert.NotNull(GameObject.Find("Menu/FacebookButton"));
        Session.Run("quit");
        Session.Restart();
        Assert.DoesNotContain("facebook fb1", Session.Run("show"));
    }

    [Fact]
    public void AFacebookLoginOnAnotherDeviceLogsInToTheLinkedAccount()
    {
        Session.StartNew();
        System.Environment.SetEnvironmentVariable("ARCADE_FB_USER", "fb1:Alice");
        string id = Lanretor.PlayFab.PlayFabManager.Instance.PlayFabId;
        Session.Run("click Menu/FacebookButton", "wait 0.5", "click Managers/Modals/FacebookLogin/FacebookLoginModal/ConfirmButton", "wait 0.5");

        // The second device first logs in under its own device id; its Facebook login must then
        // land on the first device's account id.
        Session.StartOnNewDevice("device-b");
        Session.Run("click Menu/FacebookButton", "wait 0.5", "click Managers/Modals/FacebookLogin/FacebookLoginModal/ConfirmButton", "wait 0.5");
        Assert.Contains("playfab: " + id + " facebook fb1", Session.Run("show"));
    }
}
