// The root scene's reward data (the reward list, the 30 daily rewards, the achievements, the
// membership items), the coin panel, the coin particles and the reward modal groups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Creates a T and fills in the shared fields. Its art is Art(key) and its particle art is
    /// Art(key + "_particle"). Callers cast the GameRewardData result back to T to set the
    /// type-specific fields.
    /// </summary>
    static GameRewardData Reward<T>(string key, string name, bool openable = false) where T : GameRewardData, new()
    {
        return new T { key = key, rewardName = name, rewardSprite = Art(key), rewardParticleSprite = Art(key + "_particle"), isOpenable = openable };
    }

    /// <summary>Coins, random coins, a reward for each power-up, the chests and the memberships.</summary>
    static GameRewardList RewardList()
    {
        GameRewardList list = ScriptableObject.CreateInstance<GameRewardList>();
        // The single fixed coins reward, under key coins.
        list.rewardList = new List<GameRewardData> { Reward<GameRewardData>("coins", "Coins") };
        RandomGameRewardData random = (RandomGameRewardData)Reward<RandomGameRewardData>("coins_random", "Coins");
        // The random coins reward ranges from 50 to 150. The daily list refers to it by its key,
        // coins_random.
        random.range = new Vector2(50, 150);
        list.randomRewardList = new List<RandomGameRewardData> { random };
        // Creates one reward per PowerupType except None. The key is pup_ plus the lowercased
        // name, so a name starting with CP gives a key starting with pup_cp.
        list.powerupRewardList = Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Where(p => p != PowerupType.None).Select(p =>
        {
            PowerupRewardData reward = (PowerupRewardData)Reward<PowerupRewardData>("pup_" + p.ToString().ToLower(), p.ToString());
            reward.powerupType = p;
            // The game type comes from the name's prefix: UC gives UFOCatcher, CP gives
            // CoinPusher, and AW gives AlienWhacker. Every other name falls through to HoopHero.
            reward.gameType = p.ToString().StartsWith("UC") ? GameType.UFOCatcher : p.ToString().StartsWith("CP") ? GameType.CoinPusher : p.ToString().StartsWith("AW") ? GameType.AlienWhacker : GameType.HoopHero;
            return reward;
        }).ToList();
        list.chestRewardList = new List<ChestRewardData>();
        // Each tuple is (chest, coins, power-ups): Powerup is 0 and 3, Bronze is 100 and 1, Silver
        // is 250 and 2, and Gold is 500 and 3. Only chests are built with openable set to true.
        foreach (var chest in new[] { (ChestType.Powerup, 0, 3), (ChestType.Bronze, 100, 1), (ChestType.Silver, 250, 2), (ChestType.Gold, 500, 3) })
        {
            // Keys come out as chest_powerup, chest_bronze, chest_silver and chest_gold; the daily
            // list names chest_bronze and chest_gold.
            ChestRewardData reward = (ChestRewardData)Reward<ChestRewardData>("chest_" + chest.Item1.ToString().ToLower(), chest.Item1 + " Chest", true);
            reward.chestType = chest.Item1;
            reward.noOfCoins = chest.Item2;
            reward.noOfPowerups = chest.Item3;
            list.chestRewardList.Add(reward);
        }
        list.membershipRewardList = new List<MembershipRewardData>();
        // Each tuple is (tier, chest, coins). Platinum reuses the Gold chest, but with 400 coins.
        foreach (var tier in new[] { (MembershipType.Bronze, ChestType.Bronze, 50), (MembershipType.Silver, ChestType.Silver, 100), (MembershipType.Gold, ChestType.Gold, 200), (MembershipType.Platinum, ChestType.Gold, 400) })
        {
            MembershipRewardData reward = (MembershipRewardData)Reward<MembershipRewardData>("membership_" + tier.Item1.ToString().ToLower(), tier.Item1 + " Membership");
            reward.membershipType = tier.Item1;
            reward.chestType = tier.Item2;
            reward.noOfCoins = tier.Item3;
            list.membershipRewardList.Add(reward);
        }
        // An empty bundle list rather than a null field.
        list.bundleRewardList = new List<BundleRewardData>();
        return list;
    }

    /// <summary>Thirty days: random coins, with a chest every seventh day and a gold chest on the last.</summary>
    static DailyRewardList DailyRewards()
    {
        DailyRewardList list = ScriptableObject.CreateInstance<DailyRewardList>();
        // Day 30 is checked first, then multiples of 7. Days 7, 14, 21 and 28 give a bronze chest,
        // day 30 gives the gold chest, and the other 25 days give random coins.
        list.dailyList = Enumerable.Range(1, 30).Select(day => day == 30
            ? new DailyRewardData { description = "Gold Chest", rewardClassKey = "chest_gold", cellType = CellType.Special }
            : day % 7 == 0
                ? new DailyRewardData { description = "Bronze Chest", rewardClassKey = "chest_bronze", cellType = CellType.Large }
                : new DailyRewardData { description = "Coins", rewardClassKey = "coins_random", cellType = CellType.Regular }).ToList();
        return list;
    }

    /// <summary>One achievement for each stat the game tracks, at a first milestone.</summary>
    static AchievementList Achievements()
    {
        AchievementList list = ScriptableObject.CreateInstance<AchievementList>();
        // GetFields returns the public fields, and each value is read with a null target and cast
        // to string. Every public field of StatConstants therefore has to be a static string: an
        // instance field fails GetValue(null), and a non-string value fails the cast.
        list.achievementList = typeof(StatConstants).GetFields().Select(f => (string)f.GetValue(null)).Select(stat => new AchievementData
        {
            name = stat, key = stat, description = stat, requireAllStats = true,
            statTracked = new List<StatData> { new StatData { key = stat, amountRequired = stat == StatConstants.Coins_Earned ? 1000 : stat.EndsWith("_Max_Score") ? 100 : 1 } },
            appleId = "ios." + stat.ToLower(), googleId = "gpg." + stat.ToLower()
        }).ToList();
        return list;
    }

    /// <summary>The membership items, a tier each.</summary>
    static List<ShopItem> MembershipItems()
    {
        // The indexed Select gives i from 0 to 3. Costs are therefore 4.99 times 1 to 4, about
        // 4.99, 9.98, 14.97 and 19.96, and coin discounts are about 0.1, 0.2, 0.3 and 0.4 as
        // floats.
        return new[] { MembershipType.Bronze, MembershipType.Silver, MembershipType.Gold, MembershipType.Platinum }.Select((tier, i) =>
        {
            MembershipShopItem item = ScriptableObject.CreateInstance<MembershipShopItem>();
            item.key = "membership_" + tier.ToString().ToLower();
            item.itemName = tier + " Membership";
            item.itemType = ItemType.Membership;
            item.costType = CostType.Hard;
            // The store code is the same string as the key, for example membership_gold.
            item.itemStoreCode = item.key;
            item.cost = 4.99f * (i + 1);
            item.membershipType = tier;
            item.dailyFreeItemType = FreeItemType.Chest;
            item.coinDiscount = 0.1f * (i + 1);
            item.duration = 30;
            return (ShopItem)item;
        }).ToList();
    }

    /// <summary>A coin panel: the balance, the refill timer and the buy button.</summary>
    static CoinPanel BuildCoinPanel(string name, Transform parent)
    {
        // Used for both the menu's coin panel and the modal canvas's coin panel. The timer panel
        // starts hidden.
        CoinPanel panel = UI(name, parent).gameObject.AddComponent<CoinPanel>();
        panel.coinCountText = Label("Coins", panel.transform);
        panel.coinTimer = UI("Timer", panel.transform).gameObject.AddComponent<CoinTimer>();
        panel.coinTimer.timerPanel = UI("TimerPanel", panel.coinTimer.transform).gameObject;
        panel.coinTimer.timerText = Label("Time", panel.coinTimer.timerPanel.transform);
        panel.coinTimer.timerPanel.SetActive(false);
        // The lambda reads Grid.gameManager when the button is clicked, not when it is built.
        panel.buyButton = Button("BuyButton", panel.transform, () => Grid.gameManager.LoadShop());
        panel.bouncer = panel.gameObject.AddComponent<JellyBouncer>();
        panel.coinTransfer = UI("CoinTransfer", panel.transform);
        panel.bannerParent = UI("Banners", panel.transform);
        panel.coinBannerPrefab = CoinBannerPrefab();
        return panel;
    }

    static ParticleRewarder BuildParticleRewarder(Transform parent, CoinPanel panel)
    {
        // The rewarder's spawn point is its own transform, and its panel is the one passed in.
        ParticleRewarder rewarder = UI("ParticleRewarder", parent).gameObject.AddComponent<ParticleRewarder>();
        rewarder.panel = panel;
        rewarder.spawnPoint = rewarder.transform;
        // A new event instance, so listeners can be added without a null check.
        rewarder.didCompleteAnim = new UnityEngine.Events.UnityEvent();
        return rewarder;
    }

    /// <summary>The reward groups on the modal canvas, and the coin particles that fly to its coin panel.</summary>
    static IEnumerable<ModalGroup> BuildRewardModals(Transform modals, Canvas canvas)
    {
        // One hidden coin panel on the modal canvas, shared by the initial and daily reward groups
        // and by the particle rewarders built with it. It and the spawner are created on the first
        // MoveNext.
        CoinPanel modalCoinPanel = BuildCoinPanel("ModalCoinPanel", modals);
        modalCoinPanel.gameObject.SetActive(false);
        PACurrencySpawner spawner = UI("CurrencySpawner", modals).gameObject.AddComponent<PACurrencySpawner>();
        spawner.modalCoinPanel = modalCoinPanel;

        InitialRewardModalGroup initial = Group<InitialRewardModalGroup>("InitialReward", modals, canvas, ModalGroupType.InitialReward);
        initial.usesCoinPanel = true;
        initial.coinPanel = modalCoinPanel.gameObject;
        InitialRewardModal welcome = Modal<InitialRewardModal>("InitialRewardModal", initial.transform);
        welcome.welcomeText = Label("Welcome", welcome.transform, "Welcome!");
        welcome.descriptionHolder = Label("DescriptionHolder", welcome.transform, "Here are %d coins to start with");
        // The holder label is hidden and keeps its text; the visible text goes in the separate
        // Description label.
        welcome.descriptionHolder.enabled = false;
        welcome.descriptionText = Label("Description", welcome.transform);
        welcome.confirmText = Label("ConfirmText", welcome.transform, "Collect");
        welcome.localizer = Localize(welcome.gameObject, (welcome.welcomeText, "welcome_title"), (welcome.descriptionHolder, "welcome_description"), (welcome.confirmText, "collect"));
        welcome.particleRewarder = BuildParticleRewarder(welcome.transform, modalCoinPanel);
        welcome.particleRewarderOrigin = welcome.transform;
        Button("ConfirmButton", welcome.transform, welcome.Confirm);
        initial.initialRewardModal = welcome;
        // Since this method is an iterator, each later group is built only when the caller's
        // enumeration reaches it.
        yield return initial;

        DailyRewardModalGroup daily = Group<DailyRewardModalGroup>("DailyReward", modals, canvas, ModalGroupType.DailyReward);
        daily.usesCoinPanel = true;
        daily.coinPanel = modalCoinPanel.gameObject;
        daily.dailyRewardModal = Modal<DailyRewardModal>("DailyRewardModal", daily.transform);
        daily.dailyRewardModal.dayText = Label("Day", daily.dailyRewardModal.transform);
        daily.dailyRewardModal.descriptionText = Label("Description", daily.dailyRewardModal.transform);
        Button("ClaimButton", daily.dailyRewardModal.transform, daily.dailyRewardModal.Confirm);
        Button("CloseButton", daily.dailyRewardModal.transform, daily.dailyRewardModal.Close);
        // The daily group's reward modal flies its coins to the same modal coin panel.
        daily.rewardModal = BuildRewardModal(daily.transform, modalCoinPanel);
        daily.rewardHandler = daily.gameObject.AddComponent<RewardHandler>();
        yield return daily;

        ReviewModalGroup review = Group<ReviewModalGroup>("Review", modals, canvas, ModalGroupType.Review);
        review.reviewModal = Modal<ReviewModal>("ReviewModal", review.transform);
        Button("YesButton", review.reviewModal.transform, review.reviewModal.Confirm);
        Button("NoButton", review.reviewModal.transform, review.reviewModal.Cancel);
        Button("CloseButton", review.reviewModal.transform, review.reviewModal.Close);
        review.reviewRequestModal = Modal<ReviewRequestModal>("ReviewRequestModal", review.transform);
        Button("RateButton", review.reviewRequestModal.transform, review.reviewRequestModal.Confirm);
        Button("CloseButton", review.reviewRequestModal.transform, review.reviewRequestModal.Close);
        review.feedbackRequestModal = Modal<FeedbackRequestModal>("FeedbackRequestModal", review.transform);
        Button("CloseButton", review.feedbackRequestModal.transform, review.feedbackRequestModal.Close);
        yield return review;

        GrantPermissionModalGroup permission = Group<GrantPermissionModalGroup>("GrantPermission", modals, canvas, ModalGroupType.GrantPermission);
        permission.grantPermissionInfoModal = Modal<GrantPermissionInfoModal>("GrantPermissionInfoModal", permission.transform);
        Button("CloseButton", permission.grantPermissionInfoModal.transform, permission.grantPermissionInfoModal.Close);
        yield return permission;

        AdFailedModalGroup adFailed = Group<AdFailedModalGroup>("AdFailed", modals, canvas, ModalGroupType.AdFailed);
        adFailed.adFailedModal = Modal<AdFailedModal>("AdFailedModal", adFailed.transform);
        Button("CloseButton", adFailed.adFailedModal.transform, adFailed.adFailedModal.Close);
        yield return adFailed;

        NoCoinsWarningModalGroup noCoins = Group<NoCoinsWarningModalGroup>("NoCoinsWarning", modals, canvas, ModalGroupType.NoCoinsWarning);
        noCoins.noCoinsWarningModal = Modal<NoCoinsWarningModal>("NoCoinsWarningModal", noCoins.transform);
        Button("CloseButton", noCoins.noCoinsWarningModal.transform, noCoins.noCoinsWarningModal.Close);
        yield return noCoins;
    }

    /// <summary>The modal that shows one reward: chests open, coins fly to the panel.</summary>
    static RewardModal BuildRewardModal(Transform parent, CoinPanel panel)
    {
        RewardModal modal = Modal<RewardModal>("RewardModal", parent);
        // Clip is called twice on the same trigger, naming OnRewardOpen at 0.5 and
        // OnRewardOpenFinished at 1.
        modal.GetComponent<Animator>().Clip("openRewardTrigger", 0.5f, "OnRewardOpen").Clip("openRewardTrigger", 1f, "OnRewardOpenFinished");
        modal.rewardReceivedHolder = Label("RewardHolder", modal.transform, "%d %s");
        modal.rewardReceivedHolder.enabled = false;
        modal.rewardReceived = Label("Reward", modal.transform);
        modal.image = UI("Image", modal.transform).gameObject.AddComponent<Image>();
        GameObject effect = Prefab("OpenEffect");
        effect.AddComponent<ParticleSystem>();
        modal.particleEffect = effect;
        modal.particleRewarder = BuildParticleRewarder(modal.transform, panel);
        modal.particleRewarderOrigin = modal.transform;
        modal.confirmButton = Button("ConfirmButton", modal.transform, modal.Confirm);
        modal.closeButton = Button("CloseButton", modal.transform, modal.Confirm);
        return modal;
    }

    /// <summary>The debug cheats, in the settings modal.</summary>
    static void BuildCheatPanel(GameObject panel)
    {
        // Adds a coin amount field and one prize list per machine source, with buttons for the
        // three cheats.
        CheatPanel cheats = panel.AddComponent<CheatPanel>();
        cheats.coinAmount = UI("CoinAmount", panel.transform).gameObject.AddComponent<InputField>();
        // Builds one PrizeItemData per PrizeKeys source through PrizeList, in the dictionary's key
        // order.
        cheats.prizeItemDataList = PrizeKeys.Keys.Select(PrizeList).ToArray();
        Button("AddCoinsButton", panel.transform, cheats.AddCoins);
        Button("UnlockAllPrizesButton", panel.transform, cheats.UnlockAllPrizes);
        Button("PermissionButton", panel.transform, cheats.ShowPermissionPanel);
    }
}

public static partial class Scenes
{
    /// <summary>The prizes of each machine, by the source the machine records them under.</summary>
    public static readonly Dictionary<string, string[]> PrizeKeys = new Dictionary<string, string[]>
    {
        { "ufo_catcher", new[] { "uc_alien_plush", "uc_robot", "uc_rocket", "uc_astronaut" } },
        { "food_crane", new[] { "oc_sushi", "oc_dumpling", "oc_ramen", "oc_onigiri" } },
        { "mayan_coin_pusher", new[] { "cp_mayan_mask", "cp_idol", "cp_jade_skull", "cp_golden_cup" } },
        { "hoop_hero", new[] { "hh_trophy", "hh_jersey", "hh_sneaker", "hh_whistle" } }
    };

    /// <summary>
    /// Names the data after the source and turns each of its keys into a prize worth 10. An unknown
    /// source makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static PrizeItemData PrizeList(string source)
    {
        PrizeItemData data = ScriptableObject.CreateInstance<PrizeItemData>();
        data.name = source;
        data.itemList = PrizeKeys[source].Select(key => new PrizeItem { key = key, value = 10, isPrize = true }).ToList();
        return data;
    }
}
