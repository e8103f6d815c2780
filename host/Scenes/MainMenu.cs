// The root scene "_MainMenu": the persistent Managers object with the managers that Grid names,
// the account's components and the modal groups, and the menu of machines.
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Lanretor;
using Lanretor.Ads;
using Lanretor.Config;
using Lanretor.Data;
using Lanretor.Monetization;
using Lanretor.Network;
using Lanretor.Social;
using PocketArcade;
using PocketArcade.Menu;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This is the version given to the player.dat DataFile in BuildManagers.
    /// </summary>
    public const string PLAYER_DATA_VERSION = "6";

    /// <summary>The menu's items: the machines, the prize wall and the shop, by scene key.</summary>
    public static readonly (string key, GameMachine machine)[] MenuScenes =
    {
        ("gs_ufo_catcher", GameMachine.CraneGame), ("gs_food_crane", GameMachine.FoodCrane), ("gs_coin_pusher", GameMachine.CoinPusher),
        ("gs_hoop_hero", GameMachine.HoopHero), ("gs_prize_wall", GameMachine.None), (PAConstants.KEY_SHOP_SCENE, GameMachine.None)
    };

    /// <summary>
    /// Builds the persistent managers first, then the menu. Only on a fresh session, when
    /// Managers.Instance is still null, does it then call Grid.Find.
    /// </summary>
    static void MainMenu()
    {
        BuildManagers();
        BuildMenu();
        // A new session (not a return to the menu): the locator finds this Managers object.
        if (Managers.Instance == null)
        {
            // Runs after both BuildManagers and BuildMenu, so every component added above is
            // already in place when Find runs.
            Grid.Find();
        }
    }

    /// <summary>
    /// Puts the long-lived managers on one Managers object, with the timers, the modal canvas and
    /// the spinner as its children. Order matters where a later line reads an earlier one. For
    /// example, the MembershipManager reads the ShopManager's shopItemData, so BuildShopManager is
    /// called before it.
    /// </summary>
    static void BuildManagers()
    {
        GameObject managers = Make("Managers");
        managers.AddComponent<Managers>();
        managers.AddComponent<EventManager>();
        managers.AddComponent<SharedConfiguration>();
        managers.AddComponent<FacebookManager>();
        managers.AddComponent<PurchaseManager>();
        managers.AddComponent<NetworkManager>();
        AccountManager account = managers.AddComponent<AccountManager>();
        // GetComponent searches the same Managers object, so a DataManager must already be on it
        // here or AddFile is called on null. The file's version is PLAYER_DATA_VERSION, "6".
        account.GetComponent<DataManager>().AddFile(new DataFile { fileName = "player.dat", directory = "Data", type = "PlayerData", version = PLAYER_DATA_VERSION });
        managers.AddComponent<CloudSyncManager>();

        GameManager gameManager = managers.AddComponent<GameManager>();
        // Adds one GameScene per MenuScenes row, in the same order BuildMenu uses for its menu
        // items, so both lists follow that array.
        foreach (var scene in MenuScenes)
            gameManager.gameScenes.Add(new GameManager.GameScene { key = scene.key, gameMachine = scene.machine });

        SoundManager sound = managers.AddComponent<SoundManager>();
        // These are two separate AudioSource components on one object. The first becomes the music
        // source and the second the effects source, so swapping the lines swaps their roles.
        sound.musicSource = managers.AddComponent<AudioSource>();
        sound.sfxSource = managers.AddComponent<AudioSource>();
        // Each of the five keys gets an AudioClip whose name equals the key.
        foreach (string key in new[] { "common_button", "common_scroll", "fire_impact", "cp_coin_splash", "cp_coin_drop1" })
            sound.clips.Add(new SoundManager.SoundClip { key = key, clip = new AudioClip { name = key } });
        managers.AddComponent<LanguageController>();
        managers.AddComponent<PAUtils>();

        CoinManager coins = managers.AddComponent<CoinManager>();
        coins.coinTimer = Make("CoinTimer", managers.transform).AddComponent<CountdownTimer>();
        // The coin timer counts 300 seconds; the one-hour and piggy-bank timers below use 3600 and
        // 600.
        coins.coinTimer.countdownTime = 300f;
        managers.AddComponent<PowerupManager>();
        RewardsManager rewards = managers.AddComponent<RewardsManager>();
        // One GameRewardList instance is created here and shared: the daily reward manager below
        // receives the same object, not a copy.
        rewards.gameRewardList = RewardList();
        rewards.promoHandler = managers.AddComponent<SocialRewardManager>();
        DailyRewardManager daily = managers.AddComponent<DailyRewardManager>();
        daily.rewardListData = rewards.gameRewardList;
        daily.dailyListData = DailyRewards();
        AchievementReporter achievements = managers.AddComponent<AchievementReporter>();
        achievements.achievementData = Achievements();
        achievements._oneHourTimer = Make("OneHourTimer", managers.transform).AddComponent<CountdownTimer>();
        achievements._oneHourTimer.countdownTime = 3600f;
        achievements.minutesGracePeriod = 5;
        managers.AddComponent<ReviewHandler>();
        managers.AddComponent<InitialRewardManager>();
        managers.AddComponent<GrantPermissionManager>();
        managers.AddComponent<PrizeManager>();
        PiggyBankTimer piggyBank = managers.AddComponent<PiggyBankTimer>();
        piggyBank.timer = Make("PiggyBankTimer", managers.transform).AddComponent<CountdownTimer>();
        piggyBank.timer.countdownTime = 600f;
        // Must run before the MembershipManager lines, which read a ShopManager from managers.
        BuildShopManager(managers, rewards.gameRewardList, MembershipItems());
        MembershipManager membership = managers.AddComponent<MembershipManager>();
        membership.shopItemData = managers.GetComponent<ShopManager>().shopItemData;
        managers.AddComponent<AdNetwork>();
        managers.AddComponent<PA_AdManager>();
        managers.AddComponent<AndroidHandler>();
        managers.AddComponent<LocalNotificationManager>();
        managers.AddComponent<GameCenterController>();

        BuildModals(managers.transform);
        // The spinner is a child of Managers and starts inactive.
        UI("Spinner", managers.transform).gameObject.AddComponent<Spinner>().gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the 1080 by 1920 modal canvas and registers the groups with the ModalManager:
    /// settings, Facebook login and cloud sync first, then the reward groups, then the shop groups.
    /// </summary>
    static void BuildModals(Transform managers)
    {
        RectTransform modals = UI("Modals", managers, 1080, 1920);
        Canvas canvas = modals.gameObject.AddComponent<Canvas>();
        // Sorting order 10 draws the modals above canvases with a lower order, such as the menu
        // canvas, which keeps the default of 0.
        canvas.sortingOrder = 10;
        ModalManager modalManager = modals.gameObject.AddComponent<ModalManager>();
        modalManager.modalGroupList = new List<ModalGroup>
        {
            BuildSettings(modals, canvas),
            BuildFacebookLogin(modals, canvas),
            BuildCloudSync(modals, canvas)
        };
        // BuildRewardModals is an iterator, so its modal objects are only created when AddRange
        // enumerates it here.
        modalManager.modalGroupList.AddRange(BuildRewardModals(modals, canvas));
        modalManager.modalGroupList.AddRange(BuildShopModals(modals, canvas));
    }

    /// <summary>
    /// Creates a UI child with the given name and adds group component T to it. It then sets the
    /// group's type and the shared modal canvas.
    /// </summary>
    static T Group<T>(string name, Transform parent, Canvas canvas, ModalGroupType type) where T : ModalGroup
    {
        T group = UI(name, parent).gameObject.AddComponent<T>();
        group.groupType = type;
        group.modalCanvas = canvas;
        return group;
    }

    /// <summary>
    /// Builds a two-state switch on a whole-number Slider, whose default range of 0 to 1 allows
    /// only 0 and 1. The value is set to 1 before the listener is added, so that assignment does
    /// not call onValueChanged.
    /// </summary>
    static Switch BuildSwitch(string name, Transform parent, UnityEngine.Events.UnityAction<float> onValueChanged)
    {
        Switch sw = UI(name, parent).gameObject.AddComponent<Switch>();
        sw.slider = UI("Slider", sw.transform).gameObject.AddComponent<Slider>();
        sw.slider.wholeNumbers = true;
        sw.slider.value = 1;
        sw.slider.onValueChanged.AddListener(onValueChanged);
        sw.offText = Label("OffText", sw.transform, "OFF").gameObject;
        sw.handleOn = Art("handle_on");
        sw.handleOff = Art("handle_off");
        // The Image of the handle's Button becomes handleImage, and clicking the handle calls
        // OnHandleClick.
        sw.handleImage = Button("Handle", sw.transform, sw.OnHandleClick).image;
        return sw;
    }

    /// <summary>
    /// Builds the settings group: the settings modal with its switches and buttons, plus a
    /// remove-ads modal, a language modal and a confirmation modal.
    /// </summary>
    static ModalGroup BuildSettings(Transform parent, Canvas canvas)
    {
        SettingsModalGroup group = Group<SettingsModalGroup>("Settings", parent, canvas, ModalGroupType.Settings);
        SettingsModal settings = Modal<SettingsModal>("SettingsModal", group.transform);
        Transform t = settings.transform;
        Text title = Label("Title", t, "Settings");
        Text musicLabel = Label("MusicLabel", t, "Music");
        settings.musicSlider = BuildSwitch("MusicSwitch", t, settings.ToggleMusic);
        Text sfxLabel = Label("SoundLabel", t, "Sound");
        settings.sfxSlider = BuildSwitch("SoundSwitch", t, settings.ToggleSFX);
        settings.playFabId = Label("PlayFabId", t);
        settings.applicationVersion = Label("Version", t);
        settings.facebookLogoutButton = Button("FacebookLogoutButton", t, settings.LogoutFromFacebook).gameObject;
        settings.selectedLanguageText = Label("SelectedLanguage", t);
        // Localize takes pairs of a Text and a key. Only the title and the two switch labels get
        // keys; the other labels in this modal have none.
        settings.localizer = Localize(settings.gameObject, (title, "settings_title"), (musicLabel, "settings_music"), (sfxLabel, "settings_sound"));
        Button("MoreGamesButton", t, settings.OpenMoreGames);
        Button("PrivacyPolicyButton", t, settings.PrivacyPolicy);
        Button("DailyRewardButton", t, settings.ShowDailyReward);
        Button("RestorePurchasesButton", t, settings.RestorePurchases);
        // Transform.Find looks up a direct child by name, so it finds the button created just
        // above as long as no earlier child of t has that name.
        settings.restorePurchasesButton = t.Find("RestorePurchasesButton").gameObject;
        Button("CheatButton", t, settings.ShowCheatPanel);
        Button("CloseButton", t, settings.Close);
        settings.cheatPanel = UI("CheatPanel", t).gameObject;
        BuildCheatPanel(settings.cheatPanel);
        // Hidden only after BuildCheatPanel has added its parts.
        settings.cheatPanel.SetActive(false);

        group.settingsModal = settings;
        group.removeAdsModal = Modal<RemoveAdsModal>("RemoveAdsModal", group.transform);
        Button("CloseButton", group.removeAdsModal.transform, group.removeAdsModal.Close);
        // Created after the remove-ads modal, because its click handler is that modal's Show.
        settings.removeAdsButton = Button("RemoveAdsButton", t, group.removeAdsModal.Show).gameObject;

        group.languageModal = Modal<LanguageModal>("LanguageModal", group.transform);
        foreach (SupportedLanguages language in System.Enum.GetValues(typeof(SupportedLanguages)))
        {
            // Copying the value into a local int gives each closure its own index. SelectLanguage
            // receives the enum member's numeric value.
            int index = (int)language;
            Button(language.ToString(), group.languageModal.transform, () => group.languageModal.SelectLanguage(index));
        }
        Button("CloseButton", group.languageModal.transform, group.languageModal.Close);
        Button("LanguageButton", t, group.languageModal.Show);

        // A plain BaseModal; only its close button is wired here.
        group.confirmationModal = Modal<BaseModal>("ConfirmationModal", group.transform);
        Button("CloseButton", group.confirmationModal.transform, group.confirmationModal.Close);
        return group;
    }

    static ModalGroup BuildFacebookLogin(Transform parent, Canvas canvas)
    {
        // Builds the Facebook login group: one modal with a localized message and confirm and
        // close buttons.
        FacebookLoginModalGroup group = Group<FacebookLoginModalGroup>("FacebookLogin", parent, canvas, ModalGroupType.FacebookLogin);
        group.facebookLoginModal = Modal<FacebookLoginModal>("FacebookLoginModal", group.transform);
        Transform t = group.facebookLoginModal.transform;
        Text message = Label("Message", t, "Connect with Facebook");
        Localize(t.gameObject, (message, "facebook_login_message"));
        Button("ConfirmButton", t, group.facebookLoginModal.Confirm);
        Button("CloseButton", t, group.facebookLoginModal.Close);
        return group;
    }

    static ModalGroup BuildCloudSync(Transform parent, Canvas canvas)
    {
        // Builds the cloud sync group with a single CloudSyncModal.
        CloudSyncModalGroup group = Group<CloudSyncModalGroup>("CloudSync", parent, canvas, ModalGroupType.CloudSync);
        CloudSyncModal modal = Modal<CloudSyncModal>("CloudSyncModal", group.transform);
        Transform t = modal.transform;
        Text message = Label("Message", t, "Which progress do you want to keep?");
        Localize(t.gameObject, (message, "cloud_sync_message"));
        // The four labels hold the local and cloud coin and prize values, so the modal can show
        // both sides before KeepLocal or KeepCloud is pressed.
        modal.localCoins = Label("LocalCoins", t);
        modal.localPrizes = Label("LocalPrizes", t);
        modal.cloudCoins = Label("CloudCoins", t);
        modal.cloudPrizes = Label("CloudPrizes", t);
        Button("KeepLocalButton", t, modal.KeepLocal);
        Button("KeepCloudButton", t, modal.KeepCloud);
        group.cloudSyncModal = modal;
        return group;
    }

    /// <summary>
    /// Builds the menu canvas. It holds a horizontal, snapping scroller of machine cells with arrow
    /// buttons, plus the settings, coin, membership, achievements, leaderboard and Facebook
    /// controls.
    /// </summary>
    static void BuildMenu()
    {
        RectTransform menu = UI("Menu", null, 1080, 1920);
        menu.gameObject.AddComponent<Canvas>();
        GameMenu gameMenu = menu.gameObject.AddComponent<GameMenu>();
        MenuScrollerController controller = menu.gameObject.AddComponent<MenuScrollerController>();
        gameMenu.scrollController = controller;

        // The scroller area is 1080 by 1200: full width, but shorter than the 1920-high menu.
        RectTransform container = UI("ScrollerContainer", menu, 1080, 1200);
        controller.scrollerContainer = container;
        // scollerCanvas receives the menu's RectTransform.
        controller.scollerCanvas = menu;
        RectTransform scrollerRect = UI("Scroller", container);
        EnhancedScroller scroller = scrollerRect.gameObject.AddComponent<EnhancedScroller>();
        scroller.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Horizontal;
        scroller.snapping = true;
        scroller.container = UI("Container", scrollerRect);
        controller.scroller = scroller;
        // There are two cell templates, told apart by cellIdentifier: menu_item and menu_shop.
        controller.menuCellViewPrefab = MenuCell("MenuItemCell", "menu_item");
        controller.menuShopCellViewPrefab = MenuCell("MenuShopCell", "menu_shop");

        controller._data = ScriptableObject.CreateInstance<MenuData>();
        controller._data.menuItemList = new List<MenuItem>();
        // Adds one menu item per MenuScenes row, with its art looked up by scene key. The shop row
        // uses PAConstants.KEY_SHOP_SCENE as both scene key and art key.
        foreach (var scene in MenuScenes)
            controller._data.menuItemList.Add(new MenuItem { gameSceneKey = scene.key, menuItemImage = Art(scene.key) });

        // The button is created with no handler. The lambda added next reads controller.leftButton
        // at click time, by which point the field is already set.
        controller.leftButton = Button("LeftButton", menu, null);
        controller.leftButton.onClick.AddListener(() => controller.MoveLeft(controller.leftButton));
        controller.rightButton = Button("RightButton", menu, null);
        controller.rightButton.onClick.AddListener(() => controller.MoveRight(controller.rightButton));
        // Both arrows also call gameMenu.OnScroll. It is added after the move listeners, so it
        // runs after them.
        foreach (Button arrow in new[] { controller.leftButton, controller.rightButton })
            arrow.onClick.AddListener(gameMenu.OnScroll);
        Button("SettingsButton", menu, gameMenu.OpenSettings);
        BuildCoinPanel("CoinPanel", menu).tag = "CoinPanel";
        MembershipBadge badge = UI("MembershipBadge", menu).gameObject.AddComponent<MembershipBadge>();
        badge.membershipBadge = badge.gameObject.AddComponent<Image>();
        badge.badgeButton = Button("Button", badge.transform, badge.LoadShop);
        // Created with no handler. The button's own Image is reused as the icon image, and
        // OpenAchievements becomes its click listener.
        AchievementsIcon achievementsIcon = Button("AchievementsButton", menu, null).gameObject.AddComponent<AchievementsIcon>();
        achievementsIcon.iconImage = achievementsIcon.GetComponent<Image>();
        achievementsIcon.spriteAndroid = Art("achievements_android");
        achievementsIcon.GetComponent<Button>().onClick.AddListener(achievementsIcon.OpenAchievements);
        LeaderboardsIcon leaderboardsIcon = Button("LeaderboardsButton", menu, null).gameObject.AddComponent<LeaderboardsIcon>();
        // The leaderboard id passed on click is always leaderboard_hoop_hero.
        leaderboardsIcon.GetComponent<Button>().onClick.AddListener(() => leaderboardsIcon.ShowLeaderboard("leaderboard_hoop_hero"));

        Button facebook = Button("FacebookButton", menu, gameMenu.OpenFacebookLogin);
        // The button keeps its OpenFacebookLogin handler. A FacebookButton and an Animator go on
        // the same object to flip between SideA and SideB.
        FacebookButton flip = facebook.gameObject.AddComponent<FacebookButton>();
        flip.flipAnimator = facebook.gameObject.AddComponent<Animator>();
        flip.sideA = UI("SideA", facebook.transform).gameObject;
        flip.sideB = UI("SideB", facebook.transform).gameObject;
        flip.connect = Label("Connect", flip.sideA.transform, "Connect");
        flip.localizer = Localize(facebook.gameObject, (flip.connect, "facebook_connect"));
        gameMenu.facebookLoginButton = facebook.gameObject;
    }

    /// <summary>
    /// Builds a cell template from Prefab(name) with an image, a select button and a blocker Image.
    /// OnSelectMenuItem gets a new event instance, so listeners can be added to it right away.
    /// </summary>
    static MenuItemCellView MenuCell(string name, string identifier)
    {
        GameObject prefab = Prefab(name);
        MenuItemCellView cell = prefab.AddComponent<MenuItemCellView>();
        cell.cellIdentifier = identifier;
        cell.OnSelectMenuItem = new MenuItem.MenuItemEvent();
        cell.itemImage = UI("Image", prefab.transform).gameObject.AddComponent<Image>();
        cell.itemButton = Button("Button", prefab.transform, cell.SelectMenuItem);
        cell.blocker = UI("Blocker", prefab.transform).gameObject.AddComponent<Image>();
        return cell;
    }
}
