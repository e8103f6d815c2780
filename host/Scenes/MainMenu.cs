// The root scene "_MainMenu": the persistent Managers object with the managers that Grid names and
// the account's components, and the menu.
using Lanretor;
using Lanretor.Config;
using Lanretor.Data;
using Lanretor.Monetization;
using Lanretor.Network;
using Lanretor.Social;
using UnityEngine;

public static partial class Scenes
{
    public const string PLAYER_DATA_VERSION = "6";

    static void MainMenu()
    {
        GameObject managers = Make("Managers");
        managers.AddComponent<Managers>();
        managers.AddComponent<EventManager>();
        managers.AddComponent<SharedConfiguration>();
        managers.AddComponent<FacebookManager>();
        managers.AddComponent<PurchaseManager>();
        managers.AddComponent<NetworkManager>();
        AccountManager account = managers.AddComponent<AccountManager>();
        account.GetComponent<DataManager>().AddFile(new DataFile { fileName = "player.dat", directory = "Data", type = "PlayerData", version = PLAYER_DATA_VERSION });
        managers.AddComponent<CloudSyncManager>();
        managers.AddComponent<GameManager>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        sound.musicSource = managers.AddComponent<AudioSource>();
        sound.sfxSource = managers.AddComponent<AudioSource>();
        managers.AddComponent<LanguageController>();
        // A new session (not a return to the menu): the locator finds this Managers object.
        if (Managers.Instance == null)
        {
            Grid.Find();
        }
    }
}
