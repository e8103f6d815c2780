/*
 * Builds RewardData sets of coins, chests and powerups from the configured GameRewardList, keeps
 * the claim state of social promo rewards in the account save data, and pays rewards into the coin
 * and powerup managers. A caller builds a RewardData with one of the GetRewardData methods, can
 * scale it with MultiplyRewards, and then passes it to AwardRewards. Social promos move from
 * Unclaimed to BeginClaim when their link is opened, and to Claimed through ClaimReward. The
 * watch-ad promo keeps its item in toClaimPromoItem so that GetVideoReward can pay it after the
 * ad. The class also forwards sync events to OnSyncRewards subscribers, and checks initial and
 * daily rewards whenever a level loads in the root scene.
 */
using Lanretor.Monetization;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using System.Collections.Generic;
using Lanretor.PlayFab;
using Lanretor;
using System.Linq;
using System;

public class RewardsManager : MonoBehaviour {

	public GameRewardList gameRewardList;

	/// <summary>
	/// The add accessor removes the handler before adding it, so a handler subscribed twice is
	/// still called only once per sync.
	/// </summary>
	public event System.Action OnSyncRewards
	{
		add
		{
			_onSyncRewards -= value;
			_onSyncRewards += value;
		}
		remove
		{
			_onSyncRewards -= value;
		}
	}

	/// <summary>
	/// Listening is tied to the enabled state, so a disabled manager does not forward sync events.
	/// </summary>
	protected virtual void OnEnable()
	{
		EventManager.Instance.AddListener<OnSyncManagerSyncEvent>(OnSyncUserData);
	}

	protected virtual void OnDisable()
	{
		EventManager.Instance.RemoveListener<OnSyncManagerSyncEvent>(OnSyncUserData);
	}

	private void OnSyncUserData(OnSyncManagerSyncEvent aEvent)
	{
		if (_onSyncRewards != null)
		{
			_onSyncRewards();
		}
	}

	public void Initialize() {

	}

	/// <summary>
	/// Unity calls this after each scene load. Reward checks then run only when the loaded scene is
	/// the root scene.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		CheckRewards();
	}

	private void CheckRewards() {
		if(!Grid.gameManager.IsRootScene) {
			return;
		}

        CheckUnclaimedRewards();
	}

    /// <summary>
    /// Checks the initial reward first and then the daily reward. The false argument is passed
    /// through to the daily check unchanged.
    /// </summary>
    public void CheckUnclaimedRewards() {
		Grid.initialRewardManager.CheckReward();
		Grid.dailyRewardManager.CheckReward(false);
    }

	/// <summary>
	/// These are the default coin amounts that GetRewardData uses for each reward type. As public
	/// serialized fields, they can be overridden in the inspector.
	/// </summary>
	public int initialCoinReward = 150;
	public int fbLoginReward = 100;
	public int likeReward = 100;
	public int followReward = 100;
	public int watchAdReward = 20;
	public int duplicatePrizeReward = 5;

	private Action _onSyncRewards;
	
	/// <summary>
	/// List.Find returns null when no entry has the key "coins".
	/// </summary>
	public GameRewardData GetCoinReward() {
		return gameRewardList.rewardList.Find(x => x.key == "coins");
	}

    public PowerupRewardData GetRewardForPowerup(PowerupType type) {
        return gameRewardList.powerupRewardList.Find(x => x.powerupType == type);
    }

    public ChestRewardData GetChestReward(ChestType type) {
        return gameRewardList.chestRewardList.Find(x => x.chestType == type);
    }

    /// <summary>
    /// The key must name a ChestRewardData, or the cast throws. The result holds the chest itself
    /// once, then its coins, then one random powerup for each of noOfPowerups. For example, a chest
    /// with 50 coins and 3 powerups adds the chest, 50 coins and three random powerup picks.
    /// </summary>
    public void GetRewardDataForChest(string key, ref RewardData rewardData) {
        ChestRewardData chestReward = (ChestRewardData)gameRewardList.GetRewardForKey(key);
        rewardData.AddGameReward(chestReward, 1);

        if(chestReward.noOfCoins > 0) {
            GameRewardData coinReward = gameRewardList.GetRewardForKey("coins");
            rewardData.AddGameReward(coinReward, chestReward.noOfCoins);
        }

        for(int i = 0; i < chestReward.noOfPowerups; i++) {
            PowerupType randomPowerup = Grid.powerupManager.RandomPowerup();
            PowerupRewardData powerupReward = GetRewardForPowerup(randomPowerup);
            rewardData.AddGameReward(powerupReward, 1);
        }
    }

    /// <summary>
    /// Every type shares the single coin entry and differs only in the amount. Types with no branch
    /// return an empty RewardData. With the defaults, WatchAd gives 20 coins and both Facebook like
    /// types give 100.
    /// </summary>
    public RewardData GetRewardData(RewardType rewardType) {
        RewardData rewardData = new RewardData();

        GameRewardData coinReward = GetCoinReward();
        if(rewardType == RewardType.Initial_Reward) {
            rewardData.AddGameReward(coinReward, initialCoinReward);
        } else if(rewardType == RewardType.FB_Login) {
            rewardData.AddGameReward(coinReward, fbLoginReward);
        } else if(rewardType == RewardType.FB_Lanretor || rewardType == RewardType.FB_Zalrora) {
            rewardData.AddGameReward(coinReward, likeReward);
        } else if(rewardType == RewardType.Twitter_Lanretor || rewardType == RewardType.Twitter_Zalrora) {
            rewardData.AddGameReward(coinReward, followReward);
        }
        else if (rewardType == RewardType.WatchAd){
            rewardData.AddGameReward(coinReward, watchAdReward);
        }

        return rewardData;
    }

    /// <summary>
    /// Only coin promos pay out, and the amount goes straight to the coin manager. Any other free
    /// item type is only logged.
    /// </summary>
    public void ClaimPromoItemReward(PromoShopItem promoItem) {

        print("PromoManager claiming promo item reward: " + promoItem.amount + " " + promoItem.freeItemType + ".");

        if(promoItem.freeItemType == FreeItemType.Coins) {
            Grid.coinManager.AddCoin(promoItem.amount, true);
        } else {
            print("Invalid promo type: " + promoItem.itemType + "-" + promoItem.promoType);
        }
    }

    /// <summary>
    /// Only the four social promo types map to a stored reward state. Every other promo type,
    /// including WatchAd, reports unclaimed.
    /// </summary>
    public bool HasClaimedPromoType(PromoType promoType) {
        switch (promoType) {
            case PromoType.FacebookLikeLanretor:
                return HasClaimedReward(RewardType.FB_Lanretor);
            case PromoType.FacebookLikeZalrora:
                return HasClaimedReward(RewardType.FB_Zalrora);
            case PromoType.TwitterFollowLanretor:
                return HasClaimedReward(RewardType.Twitter_Lanretor);
            case PromoType.TwitterFollowZalrora:
                return HasClaimedReward(RewardType.Twitter_Zalrora);
            default:
                return false;
        }
    }

	public SocialRewardManager promoHandler;

	/// <summary>
	/// Holds the watch-ad item between ProcessPromoItem and GetVideoReward. Each new watch-ad
	/// request overwrites it.
	/// </summary>
	private PromoShopItem toClaimPromoItem;
    /// <summary>
    /// Social promos mark the reward BeginClaim before the link opens, so ClaimReward can later
    /// settle it. The watch-ad case instead stores the item and shows an ad. When the ad completes,
    /// that callback reaches promoHandler.OnWatchedAd, and null is passed as the second argument.
    /// </summary>
    public void ProcessPromoItem(PromoShopItem promoItem) {
        print("PromoManager processing promo item: " + promoItem.key);
        switch (promoItem.promoType) {
            case PromoType.FacebookLikeLanretor:
                BeginClaimReward(RewardType.FB_Lanretor);
                Application.OpenURL(promoItem.url);
                break;
            case PromoType.FacebookLikeZalrora:
                BeginClaimReward(RewardType.FB_Zalrora);
                Application.OpenURL(promoItem.url);
                break;
            case PromoType.TwitterFollowLanretor:
                BeginClaimReward(RewardType.Twitter_Lanretor);
                Application.OpenURL(promoItem.url);
                break;
            case PromoType.TwitterFollowZalrora:
                BeginClaimReward(RewardType.Twitter_Zalrora);
                Application.OpenURL(promoItem.url);
                break;
			case PromoType.WatchAd:
				toClaimPromoItem = promoItem;
				PA_AdManager.Instance.ShowAd(()=>{
						promoHandler.OnWatchedAd();
					}, null);
				break;
            default:
                break;
        }
    }

	/// <summary>
	/// Pays the item stored by the last watch-ad request. It depends on ProcessPromoItem having
	/// stored one first.
	/// </summary>
	public void GetVideoReward()
	{
		ClaimPromoItemReward( toClaimPromoItem );
	}

    public void BeginClaimReward(RewardType rewardType) {
        RewardState state = AccountManager.Instance.SaveData.GetGameReward(rewardType);
        // Only a reward still Unclaimed moves to BeginClaim; rewards already begun or claimed keep
        // their state.
        if (state == RewardState.Unclaimed) {
            AccountManager.Instance.SaveData.SetGameReward(rewardType, RewardState.BeginClaim);
        }
    }

    /// <summary>
    /// Rewards that are already claimed return at once. WatchAd is never stored as Claimed, so it
    /// can be earned again and again.
    /// </summary>
    public void ClaimReward(RewardType rewardType) {
        if (HasClaimedReward(rewardType)) {
            return;
        }

        if(rewardType != RewardType.WatchAd) {
            AccountManager.Instance.SaveData.SetGameReward(rewardType, RewardState.Claimed);
        }
    }

    /// <summary>
    /// Only the Claimed state counts. Unclaimed and BeginClaim both return false.
    /// </summary>
    public bool HasClaimedReward(RewardType rewardType) {
        RewardState state = AccountManager.Instance.SaveData.GetGameReward(rewardType);
        return state == RewardState.Claimed;
    }

    /// <summary>
    /// Searches the combined master list by subtype rather than the typed lists. A membership adds
    /// its own coins, then its chest with the chest's coins and one random powerup per
    /// noOfPowerups. When no entry matches the membership type, the result is empty. When no chest
    /// matches, only the membership coins are added.
    /// </summary>
    public RewardData GetRewardDataForMembership(MembershipType membershipType) {
        RewardData rewardData = new RewardData();

        List<GameRewardData> masterList = gameRewardList.GetMasterRewardList();

        MembershipRewardData membershipReward = (MembershipRewardData)masterList.Find(x => (x is MembershipRewardData) && ((MembershipRewardData)x).membershipType == membershipType);
        if(membershipReward != null) {
            if (membershipReward.noOfCoins > 0) {
                GameRewardData coinReward = masterList.Find(x => x.key == "coins");
                rewardData.AddGameReward(coinReward, membershipReward.noOfCoins);
            }

            ChestRewardData chestReward = (ChestRewardData)masterList.Find(x => (x is ChestRewardData) && ((ChestRewardData)x).chestType == membershipReward.chestType);
            if(chestReward != null) {
                rewardData.AddGameReward(chestReward, 1);

                if (chestReward.noOfCoins > 0) {
                    GameRewardData coinReward = masterList.Find(x => x.key == "coins");
                    rewardData.AddGameReward(coinReward, chestReward.noOfCoins);
                }

                for (int i = 0; i < chestReward.noOfPowerups; i++) {
                    PowerupType randomPowerup = Grid.powerupManager.RandomPowerup();
                    PowerupRewardData powerupReward = (PowerupRewardData)masterList.Find(x => (x is PowerupRewardData) && ((PowerupRewardData)x).powerupType == randomPowerup);
                    rewardData.AddGameReward(powerupReward, 1);
                }
            }
        }

        return rewardData;
    }

    public BundleRewardData GetBundleReward(BundleType type) {
        return gameRewardList.bundleRewardList.Find(x => x.bundle.bundleType == type);
    }

    /// <summary>
    /// The coin amount always comes from the bundle's left item. How the powerups are chosen
    /// depends on the bundle type.
    /// </summary>
    public void GetRewardDataForBundle(string key, ref RewardData rewardData) {
        BundleRewardData bundleReward = (BundleRewardData)gameRewardList.GetRewardForKey(key);

        GameRewardData coinReward = gameRewardList.GetRewardForKey("coins");
        rewardData.AddGameReward(coinReward, bundleReward.bundle.leftItem.noOfCoins);

        // Starter and Giveaway split the first right item's quantity into random groups of random
        // powerups. Every other bundle type gives each right item's own powerup and quantity.
        switch (bundleReward.bundle.bundleType) {
            case BundleType.Starter:
            case BundleType.Giveaway:
                int powerupQty = bundleReward.bundle.rightItems[0].quantity;
                // The integer Random.Range leaves out its upper bound, so each group holds 1 to
                // min(10, remaining) minus 1 items, and 1 when that bound is 1. For a quantity of
                // 12, one possible run takes 7 and leaves 5, then takes 4 and leaves 1, then takes
                // 1 and stops. The body runs at least once.
                do {
                    int maxNoOfItemInGroup = Mathf.Min(10, powerupQty);
                    int powerupTypeQty = UnityEngine.Random.Range(1, maxNoOfItemInGroup);
                    PowerupType randomPowerup = Grid.powerupManager.RandomPowerup();
                    PowerupRewardData powerupReward = GetRewardForPowerup(randomPowerup);
                    rewardData.AddGameReward(powerupReward, powerupTypeQty);
                    powerupQty -= powerupTypeQty;
                } while (powerupQty > 0);
                break;
            default:
                for (int i = 0; i < bundleReward.bundle.rightItems.Count; i++) {
                    PowerupShopItem powerupItem = bundleReward.bundle.rightItems[i].item;
                    PowerupRewardData powerupReward = GetRewardForPowerup(powerupItem.powerupType);
                    rewardData.AddGameReward(powerupReward, bundleReward.bundle.rightItems[i].quantity);
                }
                break;
        }
    }

    /// <summary>
    /// Any key that starts with "coins" collapses to "coins", except "coins_random". For fixed
    /// coins, rewardQty is the amount. Chest and bundle keys ignore rewardQty, and any other prefix
    /// gives an empty result.
    /// </summary>
    public RewardData GetRewardDataForKey(string key, int rewardQty = 1) {
        RewardData rewardData = new RewardData();

        if (key.StartsWith("coins")) {
            if(!key.Equals("coins_random")) {
                key = "coins";
            }
            GameRewardData coinReward = gameRewardList.GetRewardForKey(key);
            int coins = rewardQty;

            // The float Random.Range includes both ends. With range (10, 20), it draws from 10 to
            // 21, and truncation gives 10 to 20. It reaches 21 only when the draw is exactly 21.
            if (coinReward is RandomGameRewardData) {
                RandomGameRewardData randomGameRewardData = (RandomGameRewardData)coinReward;
                coins = (int)UnityEngine.Random.Range(randomGameRewardData.range.x, randomGameRewardData.range.y + 1);
            }

            rewardData.AddGameReward(coinReward, coins);
        }
        else if (key.StartsWith("chest")) {
            GetRewardDataForChest(key, ref rewardData);
        } else if (key.StartsWith("bundle")) {
            GetRewardDataForBundle(key, ref rewardData);
        }

        return rewardData;
    }

    /// <summary>
    /// Powerups use the purchased quantity, and coin items use noOfCoins as the amount. Chests and
    /// bundles are built once. Any other item type, such as Membership, returns an empty
    /// RewardData.
    /// </summary>
    public RewardData GetRewardDataForShopItem(ShopItem.PurchasedShopItem purchasedItem) {
        RewardData rewardData = new RewardData();

        ShopItem item = purchasedItem.shopItem;
        switch (item.itemType) {
            case ItemType.Powerup:
                PowerupShopItem powerupItem = (PowerupShopItem)item;
                PowerupRewardData powerupReward = GetRewardForPowerup(powerupItem.powerupType);
                rewardData.AddGameReward(powerupReward, purchasedItem.qty);
                break;
            case ItemType.Coin:
                CoinShopItem coinItem = (CoinShopItem)item;
                rewardData = GetRewardDataForKey(item.key, coinItem.noOfCoins);
                break;
            case ItemType.Chest:
                rewardData = GetRewardDataForKey(item.key, 1);
                break;
            case ItemType.Bundle:
                rewardData = GetRewardDataForKey(item.key, 1);
                break;
        }

        return rewardData;
    }

    /// <summary>
    /// Changes each pair's amount in place. For example, a multiplier of 2 turns 20 coins into 40.
    /// </summary>
    public void MultiplyRewards(ref RewardData rewardData, int multiplier) {
        foreach(GameRewardDataPair rewardDataPair in rewardData.rewardTable.Values) {
            rewardDataPair.amount = rewardDataPair.amount * multiplier;
        }
    }

    /// <summary>
    /// Powerup entries go to the powerup manager, and any entry whose key contains "coins" goes to
    /// the coin manager. Other entries, such as the chest or bundle entry itself, are only logged.
    /// Their contents are already separate entries in the table.
    /// </summary>
    public void AwardRewards(RewardData rewardData) {
        foreach (GameRewardDataPair rewardDataPair in rewardData.rewardTable.Values) {
            GameRewardData gameReward = rewardDataPair.gameReward;

            print("Awarded " + rewardDataPair.amount + " " + rewardDataPair.gameReward.rewardName);

            if (gameReward is PowerupRewardData) {
                PowerupRewardData powerupReward = (PowerupRewardData)gameReward;
                Grid.powerupManager.AddPowerup(powerupReward.powerupType, rewardDataPair.amount);
            } else if(gameReward.key.Contains("coins")) {
                Grid.coinManager.AddCoin(rewardDataPair.amount, true);
            }
        }
    }

    public GameRewardData GetGameRewardDataForKey(string key) {
        return gameRewardList.GetRewardForKey(key);
    }

}
