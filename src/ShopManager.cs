/*
 * Runs the shop. Coin-priced items are paid and rewarded at once, while real-money items go
 * through PurchaseManager and come back through its completion and failure callbacks. Bought items
 * become rewards through RewardsManager, and the results appear in the purchase modal. The class
 * also chooses which special bundle fills the first group of the first shop tab, rotating by
 * ShopBundle priority. It stores the shown bundle and bought bundles in the account save data.
 * Bundle choice runs on the sync init event and again after a bundle purchase.
 */
using UnityEngine;
using Lanretor.Monetization;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using Lanretor.PlayFab;
using System.Linq;
using System;

public class ShopManager : MonoBehaviour {

    public ShopItemListData shopItemData;
    public ShopRowData shopData;

    public List<ShopBundle> shopBundles;

    private List<ShopItem> shopItems;

    // Use this for initialization
    void Start() {
		shopItems = shopItemData.shopItemList;

        // subscribe for purchase events
		PurchaseManager.Instance.PurchaseCompleted += OnPurchaseCompleted;
		// Failed purchases and failed validations both end in OnPurchaseFailed, which hides the
		// spinner and shows the failure modal.
		PurchaseManager.Instance.PurchaseFailed += OnPurchaseFailed;
    }

    private void OnEnable() {
        EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    private void OnDisable() {
        EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

	private void OnInitUserData(OnSyncManagerInitEvent aEvent)
	{
        InitializeBundle();
    }

    private void InitializeBundle() {
        BundleItem lastBundleShown = AccountManager.Instance.SaveData.LastBundleShown;
        ShopBundle shopBundle = GetNextBundle(lastBundleShown);

        ShowBundle(shopBundle);

        // The scroller is reloaded only if one exists in the scene.
        ShopScrollerController shopScroller = FindObjectOfType<ShopScrollerController>();
		if (shopScroller != null) {
			shopScroller.ReloadData();
		}
    }

    /// <summary>
    /// Returns the bundle to show, or null when no bundle should be shown. Null clears the bundle
    /// slot in ShowBundle.
    /// </summary>
    private ShopBundle GetNextBundle(BundleItem lastBundleShown) {
        ShopBundle lastShopBundle = shopBundles.Find(x => lastBundleShown != null && x.bundleShopItem.item.itemId == lastBundleShown.itemId);

        List<PurchasedBundleItem> purchasedBundles = AccountManager.Instance.SaveData.PurchasedBundleItems;
        PurchasedBundleItem lastPurchasedBundle = null;
        if(lastShopBundle != null) {
            lastPurchasedBundle = purchasedBundles.Find(x => x.bundleItem.itemId == lastShopBundle.bundleShopItem.item.itemId);
        }

        // A bundle that was last shown and then bought today suppresses every bundle until the
        // date changes.
        if (lastPurchasedBundle != null) {
            DateTime now = DateTime.Now;
            if(now.Date == lastPurchasedBundle.purchaseDate.Date) {
                return null;
            }
        }

            // Removes bought bundles from the list itself, so they stay gone for the rest of the
            // session.
            shopBundles.RemoveAll(x => purchasedBundles.Exists(y => y.bundleItem.itemId == x.bundleShopItem.item.itemId));

            if (shopBundles.Count < 1) {
                return null;
            }

            int lastPriority = -1;
            if (lastShopBundle != null) {
                lastPriority = lastShopBundle.priority;
            }

            int maxPriority = shopBundles.Max(x => x.priority);
            // The next priority wraps around after the highest priority, and the smallest priority
            // at or above it is then picked. For priorities {0, 2, 5}, a last priority of 2 gives
            // 3, which picks 5. A last priority of 5 gives 6 mod 6, which is 0. The wrapped value
            // never exceeds the maximum, so FindAll is never empty.
            int nextPriority = ((lastPriority + 1) % (maxPriority + 1));
            nextPriority = shopBundles.FindAll(x => x.priority >= nextPriority).Min(x => x.priority);

            // A bundle shown today is shown again. After 2 or more full days, the next bundle is
            // shown. A gap shorter than 2 days that crosses a date change returns null.
            if (lastShopBundle != null) {
                DateTime now = DateTime.Now;
                if(now.Date == lastBundleShown.dateShown.Date) {
                    return lastShopBundle;
                }

                TimeSpan timeDiff = DateTime.Now.Subtract(lastBundleShown.dateShown);
                if (timeDiff.Days >= 2) {
                    return shopBundles.Find(x => x.priority == nextPriority);
                }
            } else {
                return shopBundles.Find(x => x.priority == nextPriority);
            }

        return null;
    }

    /// <summary>
    /// The group is always cleared first. Only a non-null bundle fills it and becomes
    /// LastBundleShown with the current time.
    /// </summary>
    private void ShowBundle(ShopBundle shopBundle) {
        shopData.tabs[0].groups[0].headerRow = null;
        shopData.tabs[0].groups[0].rows.Clear();

        if (shopBundle != null) {
            shopData.tabs[0].groups[0].headerRow = shopBundle.bundleHeader;

            shopData.tabs[0].groups[0].rows.Add(shopBundle.bundleShopItem);

            BundleItem item = new BundleItem();
            item.itemId = shopBundle.bundleShopItem.item.itemId;
            item.dateShown = DateTime.Now;

            AccountManager.Instance.SaveData.LastBundleShown = item;
        }
    }

    /// <summary>
    /// Coin-priced items are paid and awarded at once. Affordability is not checked here, so
    /// callers use CanBuyItem first. Real-money items finish later in OnPurchaseCompleted.
    /// </summary>
    public void BuyItem(ShopItem shopItem, int qty) {
        print("Preparing to buy shop item: " + shopItem.itemName);

        switch (shopItem.costType) {
            case CostType.Hard:
                BuyInAppItem(shopItem);
                break;
            case CostType.Soft:
                ShopItem.PurchasedShopItem purchasedItem = new ShopItem.PurchasedShopItem(shopItem, qty);
                // The total cost is truncated to an integer before the coins are spent.
                Grid.coinManager.UseCoin((int)purchasedItem.GetTotalCost());
                ProceedBuyItem(purchasedItem);
                break;
            default:
                Debug.LogWarning("Invalid cost type.");
                break;
        }
    }

    private void BuyInAppItem(ShopItem shopItem) {
        Grid.spinner.Show();

        string itemId = shopItem.itemStoreCode;

        print("Preparing to buy in-app item: " + itemId);
		PurchaseManager.Instance.Purchase(itemId);
    }

    /// <summary>
    /// Rewards are awarded before anything is shown. Powerup purchases only send analytics and open
    /// no success modal. Memberships also need a MembershipManager in the scene.
    /// </summary>
    private void ProceedBuyItem(ShopItem.PurchasedShopItem purchasedItem) {
        RewardData rewardData = BuyInGameItem(purchasedItem);

        ShopItem shopItem = purchasedItem.shopItem;

        if (shopItem.itemType == ItemType.Powerup) {
            PowerupShopItem powerupItem = (PowerupShopItem)shopItem;

            Dictionary<string, object> eventParam = new Dictionary<string, object>();
            eventParam.Add("type", powerupItem.powerupType.ToString());
            Analytics.CustomEvent("event_purchase_powerup", eventParam);
        } else {
            if (shopItem.itemType == ItemType.Membership) {
                FindObjectOfType<MembershipManager>().SetMembership(((MembershipShopItem)shopItem).membershipType, DateTime.Now);
            }
            ShowSuccessfulPurchase(shopItem, rewardData);
        }

    }

    /// <summary>
    /// A validation result other than Success is treated as a failure with reason SignatureInvalid.
    /// No rewards are given in that case.
    /// </summary>
    public void OnPurchaseCompleted(PurchaseManager purchaseManager, Product product, ValidationResult result) {
		if (result != ValidationResult.Success) {
			OnPurchaseFailed(purchaseManager, product, PurchaseFailureReason.SignatureInvalid);
			return;
		}
		print("ShopManager successfully purchased item with id: " + product.definition.id);

        ShopItem shopItem = shopItems.Find(x => x.itemStoreCode == product.definition.id);
        Grid.spinner.Hide();
        ShopItem.PurchasedShopItem purchasedItem = new ShopItem.PurchasedShopItem(shopItem, 1);
        ProceedBuyItem(purchasedItem);

        // The bought bundle is taken to be the last one shown. InitializeBundle then finds that
        // bundle bought today, so GetNextBundle returns null and the bundle slot is emptied.
        if (shopItem.itemType == ItemType.Bundle) {
            BundleItem lastBundleShown = AccountManager.Instance.SaveData.LastBundleShown;

            PurchasedBundleItem item = new PurchasedBundleItem();
            item.bundleItem = lastBundleShown;
            item.purchaseDate = DateTime.Now;

            AccountManager.Instance.SaveData.AddPurchasedBundleItem(item);

            InitializeBundle();
        }

        EventManager.Instance.TriggerEvent(new OnBuyItemEvent(shopItem.key));
        if(_onPurchaseComplete != null) {
            _onPurchaseComplete();
        }

        Dictionary<string, object> eventParam = new Dictionary<string, object>();
        eventParam.Add("name", shopItem.itemStoreCode);
		eventParam.Add("time_played", AccountManager.Instance.SaveData.TotalTimePlayed);
        Analytics.CustomEvent("event_purchase_inapp", eventParam);

		// This key must belong to a PiggyBankShopItem, or the cast throws.
		if (shopItem.key == "coins_piggybank1") {
			eventParam = new Dictionary<string, object>();
			eventParam.Add ("piggybank_coins", ((PiggyBankShopItem)shopItem).noOfCoins);
			Analytics.CustomEvent( "event_purchase_piggybank", eventParam );
		}

        AccountManager.Instance.SaveData.HasPurchasedInApp = true;
        AccountManager.Instance.Save();
    }

    public void OnPurchaseFailed(PurchaseManager purchaseManager, Product product, PurchaseFailureReason reason) {
        if(product != null) {
            print("ShopManager failed to purchase item with id: " + product.definition.id + ". Reason: " + reason.ToString());
        }

        Grid.spinner.Hide();

        ShowFailedPurchase();
    }

    /// <summary>
    /// The coin balance is recorded before the rewards are paid.
    /// </summary>
    private RewardData BuyInGameItem(ShopItem.PurchasedShopItem purchasedItem) {
        RewardData rewardData = Grid.rewardsManager.GetRewardDataForShopItem(purchasedItem);

        rewardData.startingCoins = Grid.coinManager.Coins;

        Grid.rewardsManager.AwardRewards(rewardData);

        return rewardData;
    }

    /// <summary>
    /// Only coin-priced items need funds. For example, a cost of 50 with a quantity of 3 needs at
    /// least 150 coins. Every other cost type returns true.
    /// </summary>
    public bool CanBuyItem(ShopItem item, int qty = 1) {
        if(item == null) {
            Debug.LogError("Item is null. Check ShopManager.");
            return false;
        }

        return item.costType != CostType.Soft || Grid.coinManager.Coins >= (item.cost * qty);
    }

    /// <summary>
    /// Promo items act at once through RewardsManager. Every other item opens the purchase modal.
    /// </summary>
    public void ShowItem(ShopItem shopItem) {
        if(shopItem.itemType == ItemType.Promo) {
            PromoShopItem promoItem = (PromoShopItem)shopItem;
            Grid.rewardsManager.ProcessPromoItem(promoItem);

            if(promoItem.promoType == PromoType.WatchAd) {
                Dictionary<string, object> eventParam = new Dictionary<string, object>();
                eventParam.Add("context", "shop_watch_ad");
                Analytics.CustomEvent("event_player_watch_ad", eventParam);
            }

        } else {
            ShowItemInfo(shopItem);
        }
    }

    private void ShowItemInfo(ShopItem shopItem) {
        // The purchase modal group is looked up by type and cast. The success and failure views
        // below use the same modal group.
        ShopItemInfoModalGroup shopItemModal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.PurchaseShopItem);
        shopItemModal.SetItem(shopItem);
        Grid.modalManager.ShowModal(ModalGroupType.PurchaseShopItem);
    }

    public void ShowSuccessfulPurchase(ShopItem shopItem, RewardData rewardData) {
        ShopItemInfoModalGroup shopItemModal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.PurchaseShopItem);
        shopItemModal.ShowRewards(rewardData);
    }

    public void ShowFailedPurchase() {
        ShopItemInfoModalGroup shopItemModal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.PurchaseShopItem);
        shopItemModal.ShowFailedModal();
    }

    private Action _onPurchaseComplete;

    /// <summary>
    /// Removing before adding keeps each handler subscribed only once.
    /// </summary>
    public event Action OnPurchaseComplete {
        add {
            _onPurchaseComplete -= value;
            _onPurchaseComplete += value;
        }
        remove {
            _onPurchaseComplete -= value;
        }
    }
}

/// <summary>
/// The priority sets the rotation order used by GetNextBundle.
/// </summary>
[Serializable]
public class ShopBundle {
    public HeaderShopRow bundleHeader;
    public SpecialPromoRow bundleShopItem;
    public int priority;
}

[Serializable]
public class PurchasedBundleItem {
    public BundleItem bundleItem;
    public DateTime purchaseDate;
}

/// <summary>
/// Saved as LastBundleShown. Bundles are matched by itemId, and dateShown drives the day checks in
/// GetNextBundle.
/// </summary>
[Serializable]
public class BundleItem {
    public string setId;
    public string itemId;
    public DateTime dateShown;
}
