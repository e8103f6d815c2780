// The framework's demo scene ("Demo", started with `dotnet run --project host -- Demo`): the
// framework's managers, the demo scripts GameManagerDemo and PromoHandlerDemo, and a button for each
// of their handlers; "Two" is the empty scene the demo loads on top.
using Lanretor;
using Lanretor.Config;
using Lanretor.Data;
using Lanretor.Monetization;
using Lanretor.Network;
using Lanretor.PlayFab;
using Lanretor.Social;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string DEMO_SCENE = "Demo";

    /// <summary>
    /// Builds the scene only by side effect. One top-level Framework object carries the managers,
    /// and a separate UI root carries the demo scripts and the buttons that call their handlers.
    /// </summary>
    static void Demo()
    {
        GameObject framework = Make("Framework");
        framework.AddComponent<EventManager>();
        framework.AddComponent<SharedConfiguration>();
        framework.AddComponent<FacebookManager>();
        framework.AddComponent<PurchaseManager>();
        framework.AddComponent<NetworkManager>();
        framework.AddComponent<PlayFabSyncManager>();
        // GetComponent expects a DataManager to be on Framework at this point, because AddFile is
        // called on its result without a null check. The demo save is registered as Data/demo.dat,
        // type SaveDataDemo, version 1.
        framework.GetComponent<DataManager>().AddFile(new DataFile { fileName = "demo.dat", directory = "Data", type = "SaveDataDemo", version = "1" });
        framework.AddComponent<PlayFabGiftManager>();
        framework.AddComponent<PlayFabPromoManager>();

        // The null parent and the 1080 by 1920 size match the roots that the other scenes build
        // with UI.
        RectTransform demo = UI("Demo", null, 1080, 1920);
        demo.gameObject.AddComponent<Canvas>();
        GameManagerDemo manager = demo.gameObject.AddComponent<GameManagerDemo>();
        // The more-games and ad managers are added to Framework with the other managers. The demo
        // script reaches them through these fields rather than by lookup.
        manager.moreGamesManager = framework.AddComponent<PlayFabMoreGamesManager>();
        manager.adManager = framework.AddComponent<PlayFabAdManager>();
        manager.profilePicture = UI("ProfilePicture", demo).gameObject.AddComponent<Image>();
        manager.icon1 = UI("Icon1", demo).gameObject.AddComponent<Image>();
        manager.icon2 = UI("Icon2", demo).gameObject.AddComponent<Image>();
        manager.icon3 = UI("Icon3", demo).gameObject.AddComponent<Image>();
        manager.ad = UI("Ad", demo).gameObject.AddComponent<Image>();
        PromoHandlerDemo promos = demo.gameObject.AddComponent<PromoHandlerDemo>();
        // This button is bound to the FacebookManager itself, not to a GameManagerDemo handler.
        Button("LogInWithReadPermissions", demo, framework.GetComponent<FacebookManager>().LogInWithReadPermissions);
        // Each remaining button name matches the handler method it is bound to, so a new demo
        // handler needs its own line here.
        Button("LoadScene", demo, manager.LoadScene);
        Button("LoadSceneOne", demo, manager.LoadSceneOne);
        Button("Save", demo, manager.Save);
        Button("ModifyData", demo, manager.ModifyData);
        Button("FetchProfilePicture", demo, manager.FetchProfilePicture);
        Button("PrintFriends", demo, manager.PrintFriends);
        Button("PrintInvitableFriends", demo, manager.PrintInvitableFriends);
        Button("PrintNews", demo, manager.PrintNews);
        Button("PrintTime", demo, manager.PrintTime);
        Button("FetchMoreGames", demo, manager.FetchMoreGames);
        Button("ShowAd", demo, manager.ShowAd);
        Button("FetchGifts", demo, manager.FetchGifts);
        Button("GetPromoItems", demo, promos.GetPromoItems);
    }
}
