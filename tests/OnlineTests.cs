/*
 * Drives the framework's Demo scene against a file-backed PlayFab store. Each test builds a JSON
 * store of title data, content paths, news or accounts, and boots the demo on a fresh data folder
 * with Demo.Start. It then starts fetches by direct manager calls or by clicking demo buttons.
 * Results are read from callbacks, scene objects, the cache folder, or the text the demo writes to
 * standard error, which Demo.Log captures. Fetches answer asynchronously, so each check first runs
 * a Session "wait" command.
 */
using System;
using System.IO;
using System.Linq;
using Lanretor;
using Lanretor.Config;
using Lanretor.PlayFab;
using Lanretor.Social;
using Lanretor.Util;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Local time shifted by whole days, in the sortable "s" format with no offset; Day(-1) to
    /// Day(1) brackets the current moment for start and end dates.
    /// </summary>
    static string Day(int days) { return DateTime.Now.AddDays(days).ToString("s"); }

    /// <summary>
    /// The TitleData entry under key holds titleData serialized to a JSON string rather than a
    /// nested object, so the code under test must parse it as text. content becomes the Content
    /// object mapping content keys to file paths, and news becomes the News array.
    /// </summary>
    static JObject Store(string key, object titleData, object content = null, object news = null)
    {
        JObject store = new JObject { ["TitleData"] = new JObject { [key] = JToken.FromObject(titleData).ToString() } };
        if (content != null) store["Content"] = JObject.FromObject(content);
        if (news != null) store["News"] = JArray.FromObject(news);
        return store;
    }

    /// <summary>
    /// Gift delegate with fixed answers that the gift filters are checked against: only the ID
    /// "claimed" counts as claimed, the player has 2 purchases, and the first login was 10 days
    /// ago.
    /// </summary>
    class Player : IPlayFabGiftDelegate
    {
        public bool HasClaimedGift(string giftID) { return giftID == "claimed"; }
        public string GetPlayFabId() { return PlayFabManager.Instance.PlayFabId; }
        public int GetPurchaseCount() { return 2; }
        public DateTime GetFirstLoginDate() { return DateTime.Now.AddDays(-10); }
    }

    [Fact]
    public void ClaimableGiftsAreThoseInTheirDatesWhoseFiltersPassAndNotClaimedAndTheDataIsCached()
    {
        // Builds one gift whose required_filters is set to the number of filters passed, so a gift
        // without filters has 0.
        object Gift(string id, int from, int to, params object[] filters) => new { id, title = id, start_date = Day(from), end_date = Day(to), required_filters = filters.Length, filters };
        // Expected outcome against Player: welcome's platform filter matches, and veteran passes
        // both filters since 10 days >= 7 and 2 purchases < 5. expired ended yesterday, claimed is
        // reported as claimed, and newcomer fails because 10 days is not lower than 3.
        Demo.Start(Store("Gifts", new
        {
            gifts = new[]
            {
                Gift("welcome", -1, 1, new { type = "Platform", rule = "exact", value = "android" }),
                Gift("veteran", -1, 1, new { type = "DaysSinceFirstLogin", rule = "higher or equal", value = "7" }, new { type = "PurchaseCount", rule = "lower", value = "5" }),
                Gift("expired", -5, -1), Gift("claimed", -1, 1),
                Gift("newcomer", -1, 1, new { type = "DaysSinceFirstLogin", rule = "lower", value = "3" })
            }
        }));
        PlayFabGiftManager gifts = PlayFabGiftManager.Instance;
        gifts.Delegate = new Player();
        string[] found = null;
        gifts.FetchClaimableGifts((m, date, list) => found = list.Select(g => g.giftID).ToArray(), null);
        Session.Run("wait 0.3");
        Assert.Equal(new[] { "welcome", "veteran" }, found);

        // The store file is overwritten with an empty gift list, yet the second fetch still yields
        // two gifts, so the first fetch's title data must be reused rather than read again.
        File.WriteAllText(Environment.GetEnvironmentVariable("ARCADE_PLAYFAB"), Store("Gifts", new { gifts = new object[0] }).ToString());
        gifts.FetchClaimableGifts((m, date, list) => found = list.Select(g => g.giftID).ToArray(), null);
        Session.Run("wait 0.3");
        Assert.Equal(2, found.Length);
    }

    [Fact]
    public void TitleDataThatDoesNotParseGivesNoGiftsOrPromosAndLaterFetchesStillAnswer()
    {
        // Both title data values are plain text that is not JSON, so gift and promo parsing both
        // fail.
        Demo.Start(new JObject { ["TitleData"] = new JObject { ["Gifts"] = "not json", ["Promos"] = "not json" } });
        PlayFabGiftManager gifts = PlayFabGiftManager.Instance;
        gifts.Delegate = new Player();
        int answers = 0;
        // Two rounds check that a failed parse leaves later fetches working: each round must call
        // back with an empty gift list and log that no promo sets are active.
        for (int i = 0; i < 2; i++)
        {
            // Counts only callbacks whose list is empty, so the final total of 2 means both rounds
            // answered with no gifts.
            gifts.FetchClaimableGifts((m, date, list) => answers += list.Count == 0 ? 1 : 0, null);
            Assert.Contains("No active promo sets found", Demo.Log("click Demo/GetPromoItems", "wait 0.3"));
        }
        Assert.Equal(2, answers);
    }

    [Fact]
    public void ADayIntervalSetShowsInItsFirstCycleAndARepeatedProductIdLeavesTheSetsLoaded()
    {
        // Two catalogue items share product_id p1. The set began a minute ago with a one-day
        // repeat interval and a show_duration of 172800 seconds (two days), so it falls in its
        // first cycle.
        Demo.Start(Store("Promos", new
        {
            items = new object[] { new { product_id = "p1", purchase_limit = 0 }, new { product_id = "p1", purchase_limit = 0 } },
            sets = new object[] { new { set_id = "interval", items = new[] { "p1" }, show_count = 1, cycle_mode = "Loop", start_date = DateTime.Now.AddMinutes(-1).ToString("s"), end_date = Day(5), repeat_mode = "DayInterval", repeat_schedule = "1", show_duration = 172800 } }
        }));
        Session.Run("click Demo/GetPromoItems", "wait 0.3");
        // Despite the repeated catalogue entry, the set must still load with exactly one item, p1.
        Assert.Equal("p1", UnityEngine.Object.FindObjectOfType<PromoHandlerDemo>().promoData.Single(set => set.setID == "interval").items.Single().productID);
    }

    [Fact]
    public void ThePromoSetsActiveNowOfferTheirItemsWithinThePurchaseLimits()
    {
        // Only "daily" spans the present, since "later" starts in three days. p1 has
        // purchase_limit 1, and daily allows 2 purchases over its lifetime.
        Demo.Start(Store("Promos", new
        {
            items = new object[] { new { product_id = "p1", purchase_limit = 1 }, new { product_id = "p2", purchase_limit = 0 } },
            sets = new object[]
            {
                new { set_id = "daily", items = new[] { "p1", "p2" }, show_count = 1, cycle_mode = "Loop", start_date = Day(-1), end_date = Day(2), repeat_mode = "None", show_duration = 86400, purchase_limit_lifetime = 2 },
                new { set_id = "later", items = new[] { "p2" }, show_count = 1, cycle_mode = "Loop", start_date = Day(3), end_date = Day(5), repeat_mode = "None", show_duration = 86400 }
            }
        }));
        PromoHandlerDemo handler = UnityEngine.Object.FindObjectOfType<PromoHandlerDemo>();
        Session.Run("click Demo/GetPromoItems", "wait 0.3");
        // With show_count 1, daily offers a single item, and the test expects it to be p1.
        Assert.Equal("daily", handler.promoData.Single().setID);
        Assert.Equal("p1", handler.promoData.Single().items.Single().productID);

        // Buying p1 reaches its limit of 1, after which daily must report no active items. A
        // second purchase, p2, matches the lifetime limit of 2, and then no set may be active at
        // all.
        handler.PurchasePromoItem("daily", "p1", DateTime.Now);
        Assert.Contains("No active items in promo set: daily", Demo.Log("click Demo/GetPromoItems", "wait 0.3"));
        handler.PurchasePromoItem("daily", "p2", DateTime.Now);
        Assert.Contains("No active promo sets found", Demo.Log("click Demo/GetPromoItems", "wait 0.3"));
    }

    [Fact]
    public void TheDemoPrintsTheNewsTimeAndFriendsTheServerAndFacebookHold()
    {
        // The account's FacebookId fb2 is also the Facebook friend set below, and the demo must
        // print that friend by its PlayFab ID, FRIEND01.
        Demo.Start(new JObject
        {
            ["News"] = JArray.FromObject(new[] { new { Title = "Update", Body = "New machine" } }),
            ["Accounts"] = JArray.FromObject(new[] { new { PlayFabId = "FRIEND01", FacebookId = "fb2", DeviceIds = new string[0] } })
        });
        // Facebook settings are "id:name" pairs for friends, invitable friends and the user. They
        // are set after Demo.Start because Session.NewFolder clears ARCADE_FB_USER and
        // ARCADE_FB_FRIENDS.
        Environment.SetEnvironmentVariable("ARCADE_FB_FRIENDS", "fb2:Bob");
        Environment.SetEnvironmentVariable("ARCADE_FB_INVITABLE", "fb9:Carol");
        Environment.SetEnvironmentVariable("ARCADE_FB_USER", "fb1:Alice");
        Session.Run("click Demo/LogInWithReadPermissions");
        // Login must finish before the print buttons run, hence the leading wait; invitable
        // friends print as "(id) name".
        string log = Demo.Log("wait 0.5", "click Demo/PrintNews", "click Demo/PrintTime", "click Demo/PrintFriends", "click Demo/PrintInvitableFriends", "wait 0.3");
        Assert.Contains("The title: Update", log);
        Assert.Contains("The body: New machine", log);
        Assert.Contains("The time is: ", log);
        Assert.Contains("The friend: FRIEND01", log);
        Assert.Contains("(fb9) Carol", log);
    }

    [Fact]
    public void LeaderboardsStoreScoresAndListThemInOrder()
    {
        // Two server accounts score 90 and 10 on HH; only A has a Facebook ID, matching friend
        // fb2.
        Demo.Start(new JObject
        {
            ["Accounts"] = JArray.FromObject(new[]
            {
                new { PlayFabId = "A", FacebookId = "fb2", DeviceIds = new string[0], Stats = new { HH = 90 } },
                new { PlayFabId = "B", FacebookId = (string)null, DeviceIds = new string[0], Stats = new { HH = 10 } }
            })
        });
        Environment.SetEnvironmentVariable("ARCADE_FB_FRIENDS", "fb2:Bob");
        PlayFabManager playFab = PlayFabManager.Instance;
        // The current player submits 50, between A and B. Boards list highest first, so the global
        // board reads A, me, B.
        playFab.SubmitLeaderboardScore("HH", new EncryptedInt(50));
        Session.Run("wait 0.2");
        string me = playFab.PlayFabId;
        string[] global = null, friends = null, around = null;
        // The friends board keeps the player and Facebook friends, so B drops out. One entry
        // around the player returns just the player.
        playFab.FetchLeaderboardScores("HH", false, 0, 10, (m, list) => global = list.Select(e => e.PlayFabId).ToArray());
        playFab.FetchLeaderboardScores("HH", true, 0, 10, (m, list) => friends = list.Select(e => e.PlayFabId).ToArray());
        playFab.FetchLeaderboardScoresAroundPlayer("HH", false, 1, (m, list) => around = list.Select(e => e.PlayFabId).ToArray());
        Session.Run("wait 0.2");
        Assert.Equal(new[] { "A", me, "B" }, global);
        Assert.Equal(new[] { "A", me }, friends);
        Assert.Equal(new[] { me }, around);

        string[] featured = null;
        // Featured scores must come back in the global board's order; this fetch gets a longer
        // wait.
        playFab.FetchLeaderboardFeaturedScores("HH", false, (m, list) => featured = list.Select(e => e.PlayFabId).ToArray());
        Session.Run("wait 0.5");
        Assert.Equal(new[] { "A", me, "B" }, featured);
    }

    [Fact]
    public void TheProfileNameAndPictureComeFromFacebookAndAreCached()
    {
        // No store is written, and read permissions stay off until the login button is clicked.
        Demo.Start();
        Assert.False(FacebookManager.Instance.HasReadPermissions);
        Environment.SetEnvironmentVariable("ARCADE_FB_USER", "fb1:Alice");
        Session.Run("click Demo/LogInWithReadPermissions");
        Session.Run("wait 0.5");
        // The PlayFab ID read after login names both cache files: ProfileNames/<id>.txt holds the
        // Facebook name, and ProfilePictures/<id>_100x100.png holds the picture.
        string id = PlayFabManager.Instance.PlayFabId;
        string name = null;
        PlayFabManager.Instance.FetchProfileName(id, (m, n) => name = n);
        Session.Run("click Demo/FetchProfilePicture", "wait 0.5");
        Assert.Equal("Alice", name);
        Assert.NotNull(GameObject.Find("Demo/ProfilePicture").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal("Alice", File.ReadAllText(Path.Combine(Application.temporaryCachePath, "ProfileNames", id + ".txt")));
        Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "ProfilePictures", id + "_100x100.png")));
    }

    [Fact]
    public void MoreGamesListsTheGamesWithTheirIconsAndTheImageAdIsFetchedForTheAssetSize()
    {
        // A fresh folder of three-byte dummy images per run; the Content entries point at these
        // files by path.
        string folder = Path.Combine(Path.GetTempPath(), "arcade-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        foreach (string file in new[] { "icon1.png", "icon2.png", "ad_small.png", "ad_large.png" }) File.WriteAllBytes(Path.Combine(folder, file), new byte[] { 1, 2, 3 });
        JObject store = Store("MoreGames", new { games = new[] { new { name = "Rocket", icon = "icon1" }, new { name = "Puzzle", icon = "icon2" } } },
            new { icon1 = Path.Combine(folder, "icon1.png"), icon2 = Path.Combine(folder, "icon2.png"), ad_small = Path.Combine(folder, "ad_small.png"), ad_large = Path.Combine(folder, "ad_large.png") });
        // ImageAds is added as a second title data string. Its image maps asset-size keys 1x and
        // 2x to content keys.
        store["TitleData"]["ImageAds"] = JToken.FromObject(new { ads = new[] { new { id = "ad1", target_url = "https://example.com", image = new JObject { ["1x"] = "ad_small", ["2x"] = "ad_large" }, start_date = Day(-1), end_date = Day(1), weight = 1 } } }).ToString();
        Demo.Start(store);
        string log = Demo.Log("click Demo/FetchMoreGames", "click Demo/ShowAd", "wait 0.5");
        Assert.Contains("The game: Rocket", log);
        Assert.Contains("The game: Puzzle", log);
        Assert.NotNull(GameObject.Find("Demo/Icon1").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.NotNull(GameObject.Find("Demo/Icon2").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.NotNull(GameObject.Find("Demo/Ad").GetComponent<UnityEngine.UI.Image>().sprite);
        // The default asset size is 2, as the next test asserts, so the ad must load the 2x image,
        // ad_large.
        Assert.Contains("ad_large", log);
    }

    [Fact]
    public void TheAssetSizeIsTheFirstWhoseFiltersMatchTheDeviceAndTheStoreComesFromTheBuild()
    {
        Demo.Start();
        SharedConfiguration config = SharedConfiguration.Instance;
        // By default the test device gets asset size 2 and the Google Play store type.
        Assert.Equal(2, config.AssetSize);
        Assert.Equal(StoreType.GooglePlay, config.StoreConfiguration);
        (int width, int height) = (Screen.width, Screen.height);
        (Screen.width, Screen.height) = (800, 1280);
        try
        {
            config.ConfigureAssetSize();
            Assert.Equal(1, config.AssetSize);
        }
        finally { (Screen.width, Screen.height) = (width, height); }
    }

    [Fact]
    public void TheDemoSaveChangesAndSyncsItsCoins()
    {
        Demo.Start();
        // ModifyData changes the demo save and Save syncs it. PlayFab user data values are
        // strings, so the coin count is compared as text with the first account's
        // Data.Coins.Value.
        Session.Run("click Demo/ModifyData", "click Demo/Save", "wait 0.3");
        int coins = ((SaveDataDemo)Lanretor.Data.DataManager.Instance.GetSaveData(0)).Coins;
        Assert.Equal(coins.ToString(), (string)Session.Accounts[0]["Data"]["Coins"]["Value"]);
    }
}
