// The shop: its catalogue and rows (made with the root scene, where the persistent ShopManager
// keeps them), the purchase modal groups, and the "gs_shop" scene loaded on top of the current one.
using System;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using Lanretor.Monetization;
using PocketArcade;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds any catalogue item as a ScriptableObject, using the key as its asset name,
    /// localization key and sprite name. Only items with a Hard cost get a store code, which is the
    /// key itself; Soft items keep null. For example, Coins("coins_pack1", …) gets store code
    /// "coins_pack1", while a Soft power-up gets none.
    /// </summary>
    static T Item<T>(string key, string name, ItemType type, CostType costType, float cost) where T : ShopItem
    {
        T item = ScriptableObject.CreateInstance<T>();
        item.name = key;
        item.key = key;
        item.itemName = name;
        item.itemType = type;
        item.costType = costType;
        item.cost = cost;
        item.itemStoreCode = costType == CostType.Hard ? key : null;
        item.localizationKey = key;
        item.itemSprite = Art(key);
        return item;
    }

    /// <summary>
    /// Each row is a new ScriptableObject tagged with its row type; the typed helpers below fill in
    /// the rest.
    /// </summary>
    static T Row<T>(ShopRowType type) where T : ShopRow
    {
        T row = ScriptableObject.CreateInstance<T>();
        row.rowType = type;
        return row;
    }

    static HeaderShopRow Header(string name, string key)
    {
        HeaderShopRow header = Row<HeaderShopRow>(ShopRowType.Header);
        header.headerName = name;
        header.localizationKey = key;
        return header;
    }

    /// <summary>
    /// The params items are copied into a new list, so later changes to the caller's array do not
    /// reach the row.
    /// </summary>
    static GridShopRow GridRow(GridRowType type, params ShopItem[] items)
    {
        GridShopRow row = Row<GridShopRow>(ShopRowType.ItemGrid);
        row.gridRowType = type;
        row.items = items.ToList();
        return row;
    }

    static SingleShopRow SingleRow(SingleRowType type, ShopItem item)
    {
        SingleShopRow row = Row<SingleShopRow>(ShopRowType.ItemSingle);
        row.singleRowType = type;
        row.item = item;
        return row;
    }

    /// <summary>
    /// Coin packs are always Hard cost, so each gets its key as a store code. The coin count is set
    /// separately from the price shown.
    /// </summary>
    static CoinShopItem Coins(string key, string name, float cost, int coins)
    {
        CoinShopItem item = Item<CoinShopItem>(key, name, ItemType.Coin, CostType.Hard, cost);
        item.noOfCoins = coins;
        return item;
    }

    /// <summary>The shop's items and rows, the featured bundles, and the rewards the bundles give, on the persistent ShopManager.</summary>
    static void BuildShopManager(GameObject managers, GameRewardList rewardList, List<ShopItem> memberships)
    {
        // Requires that managers already carries a PurchaseManager, which is read further down.
        // This must run before ShopScene, which reads the catalogue and rows back through
        // Grid.shopManager.
        ShopManager shop = managers.AddComponent<ShopManager>();
        List<CoinShopItem> coins = new List<CoinShopItem> { Coins("coins_pack1", "500 Coins", 0.99f, 500), Coins("coins_pack2", "1,200 Coins", 1.99f, 1200), Coins("coins_pack3", "3,000 Coins", 4.99f, 3000) };
        // Badges follow list order: the second pack (1,200 coins) is most popular and the third
        // (3,000 coins) is best value.
        coins[1].isMostPopular = true;
        coins[2].isBestValue = true;
        PiggyBankShopItem piggyBank = Item<PiggyBankShopItem>("coins_piggybank1", "Piggy Bank", ItemType.Coin, CostType.Hard, 1.99f);
        piggyBank.piggyBankSprites = new[] { Art("piggy_small"), Art("piggy_medium"), Art("piggy_large") };
        List<ChestShopItem> chests = new[] { ChestType.Bronze, ChestType.Silver, ChestType.Gold }.Select((type, i) =>
        {
            // Price rises by 2 per tier from 0.99: Bronze 0.99, Silver 2.99, Gold 4.99. Keys are
            // lower-cased, as in "chest_silver", and names read like "Silver Chest".
            ChestShopItem chest = Item<ChestShopItem>("chest_" + type.ToString().ToLower(), type + " Chest", ItemType.Chest, CostType.Hard, 0.99f + 2 * i);
            chest.chestType = type;
            return chest;
        }).ToList();
        // One Soft-cost power-up per reward, each at 50, carrying the reward's key, name, power-up
        // type and game type. Its order follows powerupRewardList.
        List<PowerupShopItem> powerups = rewardList.powerupRewardList.Select(reward =>
        {
            PowerupShopItem item = Item<PowerupShopItem>(reward.key, reward.rewardName, ItemType.Powerup, CostType.Soft, 50);
            item.powerupType = reward.powerupType;
            item.gameType = reward.gameType;
            return item;
        }).ToList();
        // The final ToList runs the selector once per bundle, so each bundle's reward is added to
        // bundleRewardList exactly once, here. A lazy sequence would add nothing, or add again on
        // every enumeration.
        List<BundleShopItem> bundles = new[] { (BundleType.Starter, "bundle_starter", 1000), (BundleType.UCBundle, "bundle_ufo_catcher", 500), (BundleType.CPBundle, "bundle_coin_pusher", 500) }.Select(b =>
        {
            BundleShopItem bundle = Item<BundleShopItem>(b.Item2, b.Item1 + " Bundle", ItemType.Bundle, CostType.Hard, 2.99f);
            bundle.bundleType = b.Item1;
            bundle.itemId = b.Item2;
            // The bundle's coins are a separate Hard-cost coin item priced 0, such as
            // "bundle_starter_coins" for "1000 Coins". It is not added to shopItemList, so its
            // store code never reaches productIds.
            bundle.leftItem = Coins(b.Item2 + "_coins", b.Item3 + " Coins", 0, b.Item3);
            // Only UCBundle maps to "UC_"; every other type maps to "CP_". The Starter bundle
            // ignores the prefix because of the branch below.
            string prefix = b.Item1 == BundleType.UCBundle ? "UC_" : "CP_";
            // The Starter bundle gives 10 of the first power-up, so powerupRewardList must hold at
            // least one entry. The other bundles give 5 of each power-up whose type name starts
            // with their prefix.
            bundle.rightItems = b.Item1 == BundleType.Starter
                ? new List<BundleShopItem.BundleItem> { new BundleShopItem.BundleItem { item = powerups[0], quantity = 10 } }
                : powerups.Where(p => p.powerupType.ToString().StartsWith(prefix)).Select(p => new BundleShopItem.BundleItem { item = p, quantity = 5 }).ToList();
            // Reward is cast to BundleRewardData so the bundle can be attached before the reward
            // joins the list.
            BundleRewardData reward = (BundleRewardData)Reward<BundleRewardData>(bundle.key, bundle.itemName);
            reward.bundle = bundle;
            rewardList.bundleRewardList.Add(reward);
            return bundle;
        }).ToList();
        List<PromoShopItem> promos = new[] { (PromoType.FacebookLikeLanretor, "https://www.facebook.com/studio", 100), (PromoType.TwitterFollowLanretor, "https://twitter.com/studio", 100), (PromoType.WatchAd, "", 20) }.Select(p =>
        {
            // Every promo is Soft with cost 0 and pays coins. Its key is the lower-cased type
            // name, as in "promo_watchad". WatchAd has an empty url and pays 20; the other two pay
            // 100.
            PromoShopItem promo = Item<PromoShopItem>("promo_" + p.Item1.ToString().ToLower(), p.Item1.ToString(), ItemType.Promo, CostType.Soft, 0);
            promo.promoType = p.Item1;
            promo.freeItemType = FreeItemType.Coins;
            promo.url = p.Item2;
            promo.amount = p.Item3;
            return promo;
        }).ToList();

        shop.shopItemData = ScriptableObject.CreateInstance<ShopItemListData>();
        // The flat catalogue keeps this order: coin packs, piggy bank, chests, memberships,
        // bundles, power-ups, promos. The power-ups also get a list of their own below.
        shop.shopItemData.shopItemList = coins.Cast<ShopItem>().Append(piggyBank).Concat(chests).Concat(memberships).Concat(bundles).Concat(powerups).Concat(promos).ToList();
        shop.shopItemData.powerupList = powerups.Cast<ShopItem>().ToList();
        // Store product ids are the codes of every Hard item in the catalogue. Any membership
        // without a Hard cost type contributes nothing here.
        managers.GetComponent<PurchaseManager>().productIds = shop.shopItemData.shopItemList.Where(i => i.costType == CostType.Hard).Select(i => i.itemStoreCode).ToList();

        // Priority equals list position: Starter 0, UFO catcher 1, coin pusher 2. Each bundle gets
        // its own "Special Offer" header object.
        shop.shopBundles = bundles.Select((bundle, i) =>
        {
            SpecialPromoRow row = Row<SpecialPromoRow>(ShopRowType.ItemBundle);
            row.item = bundle;
            return new ShopBundle { bundleHeader = Header("Special Offer", "shop_header_bundle"), bundleShopItem = row, priority = i };
        }).ToList();

        shop.shopData = ScriptableObject.CreateInstance<ShopRowData>();
        ShopRowData.ShopTab featured = new ShopRowData.ShopTab { title = "Featured" };
        // Groups is added to without being assigned, so ShopTab must create the list itself. The
        // first Featured group is left with default header and rows.
        featured.groups.Add(new ShopRowData.ShopGroup());
        // The three coin packs share one small grid row, and the piggy bank gets a grid row of its
        // own.
        featured.groups.Add(new ShopRowData.ShopGroup { headerRow = Header("Coins", "shop_header_coins"), rows = new List<ShopRow> { GridRow(GridRowType.Small, coins.ToArray()), GridRow(GridRowType.SingleLeft, piggyBank) } });
        featured.groups.Add(new ShopRowData.ShopGroup { headerRow = Header("Chests", "shop_header_chests"), rows = new List<ShopRow> { GridRow(GridRowType.Medium, chests.ToArray()) } });
        featured.groups.Add(new ShopRowData.ShopGroup { headerRow = Header("Memberships", "shop_header_memberships"), rows = new List<ShopRow> { GridRow(GridRowType.Medium, memberships.ToArray()) } });
        ShopRowData.ShopTab powerupTab = new ShopRowData.ShopTab { title = "Power-ups" };
        // GroupBy keeps the order in which each game first appears, giving one group per game
        // type. Its header key is "game_" plus the lower-cased type name, with one single row per
        // power-up.
        foreach (var game in powerups.GroupBy(p => p.gameType))
            powerupTab.groups.Add(new ShopRowData.ShopGroup { headerRow = Header(game.Key.ToString(), "game_" + game.Key.ToString().ToLower()), rows = game.Select(p => (ShopRow)SingleRow(SingleRowType.Powerup, p)).ToList() });
        ShopRowData.ShopTab freeTab = new ShopRowData.ShopTab { title = "Free" };
        freeTab.groups.Add(new ShopRowData.ShopGroup { headerRow = Header("Free Coins", "shop_header_free"), rows = promos.Select(p => (ShopRow)SingleRow(SingleRowType.Promo, p)).ToList() });
        // Tab order here decides the index each tab button in ShopScene passes to SelectTab.
        shop.shopData.tabs = new List<ShopRowData.ShopTab> { featured, powerupTab, freeTab };
    }

    /// <summary>The shop's purchase modals, and the warning a machine shows when a power-up runs out.</summary>
    static IEnumerable<ModalGroup> BuildShopModals(Transform modals, Canvas canvas)
    {
        // Being an iterator, nothing is built until the caller enumerates. Each group is created
        // only as the enumerator reaches it, and both groups hang under modals.
        ShopItemInfoModalGroup group = Group<ShopItemInfoModalGroup>("PurchaseShopItem", modals, canvas, ModalGroupType.PurchaseShopItem);
        group.shopItemInfoModal = InfoModal<ShopItemInfoModal>("ShopItemInfoModal", group.transform);
        group.powerupShopItemInfoModal = PowerupInfoModal(group.transform);
        group.piggyBankShopItemInfoModal = InfoModal<PiggyBankShopItemInfoModal>("PiggyBankShopItemInfoModal", group.transform);
        // The piggy bank's coin label sits under its own PiggyBank object rather than directly
        // under the modal.
        group.piggyBankShopItemInfoModal.piggyBankGroup = UI("PiggyBank", group.piggyBankShopItemInfoModal.transform).gameObject;
        group.piggyBankShopItemInfoModal.piggyBankCoinCount = Label("Coins", group.piggyBankShopItemInfoModal.piggyBankGroup.transform);
        group.purchaseSuccessModal = Modal<PurchaseSuccessModal>("PurchaseSuccessModal", group.transform);
        group.purchaseSuccessModal.itemSprite = UI("Image", group.purchaseSuccessModal.transform).gameObject.AddComponent<Image>();
        group.purchaseSuccessModal.itemDescription = Label("Description", group.purchaseSuccessModal.transform);
        // Reward particles start from the success modal's own transform.
        group.purchaseSuccessModal.particleRewarderOrigin = group.purchaseSuccessModal.transform;
        Button("ConfirmButton", group.purchaseSuccessModal.transform, group.purchaseSuccessModal.Confirm);
        group.purchaseFailedModal = Modal<PurchaseFailedModal>("PurchaseFailedModal", group.transform);
        Label("Message", group.purchaseFailedModal.transform, "Purchase failed");
        Button("CloseButton", group.purchaseFailedModal.transform, group.purchaseFailedModal.Close);
        group.purchasePowerupFailedModal = PowerupFailedModal(group.transform);
        yield return group;

        // The warning group gets its own power-up info modal and failed modal. These are separate
        // objects from those in the purchase group, not shared.
        NoPowerUpWarningModalGroup warning = Group<NoPowerUpWarningModalGroup>("NoPowerupsWarning", modals, canvas, ModalGroupType.NoPowerupsWarning);
        warning.noPowerupsWarningModal = Modal<NoPowerupsWarningModal>("NoPowerupsWarningModal", warning.transform);
        warning.noPowerupsWarningModal.powerupName = Label("Powerup", warning.noPowerupsWarningModal.transform);
        Button("CloseButton", warning.noPowerupsWarningModal.transform, warning.noPowerupsWarningModal.Close);
        warning.powerupShopItemInfoModal = PowerupInfoModal(warning.transform);
        warning.purchasePowerupFailedModal = PowerupFailedModal(warning.transform);
        // Only the warning group's failed modal gets a ShopButton, wired to the warning group's
        // GoToShop.
        Button("ShopButton", warning.purchasePowerupFailedModal.transform, warning.GoToShop);
        yield return warning;
    }

    /// <summary>
    /// Every info modal starts hidden, since Modal deactivates it, and gets name, description, cost
    /// and image plus Buy and Close buttons. Subclasses add their extra fields on top of this.
    /// </summary>
    static T InfoModal<T>(string name, Transform parent) where T : ShopItemInfoModal
    {
        T modal = Modal<T>(name, parent);
        modal.itemName = Label("Name", modal.transform);
        modal.itemDescription = Label("Description", modal.transform);
        modal.itemCost = Label("Cost", modal.transform);
        modal.itemImage = UI("Image", modal.transform).gameObject.AddComponent<Image>();
        Button("BuyButton", modal.transform, modal.BuyItem);
        Button("CloseButton", modal.transform, modal.Close);
        return modal;
    }

    static PowerupShopItemInfoModal PowerupInfoModal(Transform parent)
    {
        // Adds game name, quantity and the plus and minus buttons on top of the common info modal.
        PowerupShopItemInfoModal modal = InfoModal<PowerupShopItemInfoModal>("PowerupShopItemInfoModal", parent);
        modal.gameNamePanel = UI("GamePanel", modal.transform).gameObject;
        modal.gameName = Label("Game", modal.gameNamePanel.transform);
        modal.itemQty = Label("Qty", modal.transform);
        modal.addButton = Button("AddButton", modal.transform, modal.AddQty);
        modal.subtractButton = Button("SubtractButton", modal.transform, modal.SubtractQty);
        modal.particleRewarderOrigin = modal.transform;
        return modal;
    }

    static PurchasePowerupFailedModal PowerupFailedModal(Transform parent)
    {
        PurchasePowerupFailedModal modal = Modal<PurchasePowerupFailedModal>("PurchasePowerupFailedModal", parent);
        modal.powerupImage = UI("Image", modal.transform).gameObject.AddComponent<Image>();
        modal.rewardAmount = Label("Reward", modal.transform);
        modal.needMoreCoinsText = Label("NeedMoreCoins", modal.transform, "You need more coins");
        modal.particleRewarderOrigin = modal.transform;
        Button("WatchAdButton", modal.transform, modal.WatchAd);
        Button("CloseButton", modal.transform, modal.Close);
        return modal;
    }

    /// <summary>The shop scene: its list of rows in tabs, the store's prices, and the way back.</summary>
    static void ShopScene()
    {
        // The root has no parent, so it is a top-level 1080×1920 object in the loaded scene.
        RectTransform root = UI("Shop", null, 1080, 1920);
        // Sorting order 5 draws this canvas over canvases with a lower order, which keeps the shop
        // above the scene it was loaded on.
        root.gameObject.AddComponent<Canvas>().sortingOrder = 5;
        Shop shop = root.gameObject.AddComponent<Shop>();
        ShopDataManager data = root.gameObject.AddComponent<ShopDataManager>();
        // Prices and items come from the persistent manager's catalogue, so BuildShopManager must
        // have run first.
        data.shopItemData = Grid.shopManager.shopItemData;
        Button("CloseButton", root, shop.CloseShop);
        // FindObjectOfType returns null when no CoinPanel exists in any loaded scene.
        BuildParticleRewarder(root, UnityEngine.Object.FindObjectOfType<CoinPanel>());

        ShopScrollerController controller = root.gameObject.AddComponent<ShopScrollerController>();
        RectTransform scrollerRect = UI("Scroller", root, 1080, 1600);
        controller.scroller = scrollerRect.gameObject.AddComponent<EnhancedScroller>();
        controller.scroller.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Vertical;
        // The scroller's container is a child of the scroller, not of the root.
        controller.scroller.container = UI("Container", scrollerRect);
        controller.tabs = new List<ShopGroupTab>();
        for (int i = 0; i < Grid.shopManager.shopData.tabs.Count; i++)
        {
            // Each lambda needs its own copy of the index. If the loop variable were captured,
            // every tab would select the final value, the tab count.
            int tab = i;
            ShopGroupTab groupTab = Button("Tab" + i, root, () => controller.SelectTab(tab)).gameObject.AddComponent<ShopGroupTab>();
            groupTab.title = Label("Title", groupTab.transform, Grid.shopManager.shopData.tabs[i].title);
            groupTab.selectedGameObject = UI("Selected", groupTab.transform).gameObject;
            groupTab.normalGameObject = UI("Normal", groupTab.transform).gameObject;
            controller.tabs.Add(groupTab);
        }

        // Prefab makes the cell inactive, so it serves only as a copy source for the scroller's
        // cells.
        GameObject header = Prefab("HeaderCell");
        controller.headerCellViewPrefab = header.AddComponent<ShopHeaderCellView>();
        controller.headerCellViewPrefab.cellIdentifier = "header";
        controller.headerCellViewPrefab.headerText = Label("Text", header.transform);

        ShopHorizontalGridCellView grid = Prefab("GridCell").AddComponent<ShopHorizontalGridCellView>();
        grid.cellIdentifier = "grid";
        grid.coinItemCellPrefab = ItemCellPrefab("CoinItem", typeof(CoinShopItemCell));
        // Chest cells get no kind-specific component; only the shared ShopItemCell is added.
        grid.chestItemCellPrefab = ItemCellPrefab("ChestItem");
        grid.memberhsipItemCellPrefab = ItemCellPrefab("MembershipItem", typeof(MembershipShopItemCell));
        grid.piggyBankPrefab = ItemCellPrefab("PiggyBankItem", typeof(PiggyBankShopItemCell));
        controller.gridCellViewPrefab = grid;

        PowerupCellView powerup = SingleCellPrefab<PowerupCellView>("PowerupCell", "powerup");
        powerup.powrupQtyGrp = UI("Owned", powerup.transform).gameObject;
        powerup.powerupQty = Label("Qty", powerup.powrupQtyGrp.transform);
        controller.powerupCellViewPrefab = powerup;
        PromoCellView promo = SingleCellPrefab<PromoCellView>("PromoCell", "promo");
        // This relies on SingleCellPrefab having made a child named exactly "Button". Renaming it
        // there makes Find return null and GetComponent throw.
        promo.shopButton = promo.transform.Find("Button").GetComponent<Button>();
        controller.promoCellViewPrefab = promo;
        // Bundle cells use the plain single-item view with identifier "bundle", with no extra
        // fields.
        controller.bundleCellViewPrefab = SingleCellPrefab<ShopSingleItemCellView>("BundleCell", "bundle");
    }

    /// <summary>
    /// Each single cell gets name, price and image plus a Button child wired to the cell's OnClick.
    /// The PromoCell lookup depends on that child's name.
    /// </summary>
    static T SingleCellPrefab<T>(string name, string identifier) where T : ShopSingleItemCellView
    {
        GameObject prefab = Prefab(name);
        T cell = prefab.AddComponent<T>();
        cell.cellIdentifier = identifier;
        cell.itemName = Label("Name", prefab.transform);
        cell.itemPrice = Label("Price", prefab.transform);
        cell.itemImage = UI("Image", prefab.transform).gameObject.AddComponent<Image>();
        Button("Button", prefab.transform, cell.OnClick);
        return cell;
    }

    /// <summary>A grid item: the ShopItemCell and the cell of its kind, with what each shows.</summary>
    static GameObject ItemCellPrefab(string name, Type kind = null)
    {
        GameObject prefab = Prefab(name);
        // Every grid item gets the shared cell, whatever its kind, and kind only decides what is
        // added on top.
        ShopItemCell cell = prefab.AddComponent<ShopItemCell>();
        cell.itemImage = UI("Image", prefab.transform).gameObject.AddComponent<Image>();
        cell.itemQty = Label("Qty", prefab.transform);
        cell.itemPrice = Label("Price", prefab.transform);
        Button("Button", prefab.transform, cell.OnClick);
        // The kind is compared for exact type equality. A null kind, or any unlisted type, leaves
        // the shared cell alone.
        if (kind == typeof(CoinShopItemCell))
        {
            CoinShopItemCell coin = prefab.AddComponent<CoinShopItemCell>();
            coin.bestValueBadge = UI("BestValue", prefab.transform).gameObject;
            coin.mostPopularBadge = UI("MostPopular", prefab.transform).gameObject;
            // The coin cell reuses the shared price label instead of making a second one.
            coin.price = cell.itemPrice;
        }
        else if (kind == typeof(MembershipShopItemCell))
        {
            MembershipShopItemCell membership = prefab.AddComponent<MembershipShopItemCell>();
            // Unlike the coin cell, the membership cell gets a second label, "Cost", next to the
            // shared "Price".
            membership.price = Label("Cost", prefab.transform);
        }
        else if (kind == typeof(PiggyBankShopItemCell))
        {
            PiggyBankShopItemCell piggy = prefab.AddComponent<PiggyBankShopItemCell>();
            // The piggy bank cell keeps a reference to the shared cell on the same object,
            // alongside a label for the coins inside.
            piggy.shopItemCell = cell;
            piggy.piggyBankTotalCoins = Label("Inside", prefab.transform);
        }
        return prefab;
    }
}
