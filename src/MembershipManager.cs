/*
 * Manages the player's membership and its daily rewards. Initialize reads the membership type and
 * last claim date from the account's save data. When the app resumes on the root scene,
 * CheckMembershipRewards checks for expiry and grants one reward for each calendar day since the
 * last claim, through a loop that counts rewardsToEarn down. SetMembership writes the new type and
 * a start date of now to the save data, checks it again and raises OnSetMembership. Shop lookups
 * search the shop item list taken from shopItemData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MembershipManager : MonoBehaviour
{
    public ShopItemListData shopItemData;
    /// <summary>
    /// Filled by Initialize and stays null when shopItemData is unassigned; every shop lookup reads
    /// it.
    /// </summary>
    private List<ShopItem> shopItems;
    public GameObject membershipRewardPanel;

    private MembershipType playerMembership;

    private int daysLeft;
    /// <summary>
    /// Null means no claim is recorded; the save data marks this with DateTime.MinValue.
    /// </summary>
    private DateTime? lastClaimRewardDate;
    /// <summary>
    /// Rewards still to grant in the current loop; EarnReward and OnFinishEarnReward count it down.
    /// </summary>
    private int rewardsToEarn;

    public event Action OnSetMembership;

    public MembershipType PlayerMembership
    {
        get { return playerMembership; }
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// This is also called from GameManager once the account is initialised, because this object
    /// doesn't persist between scenes.
    /// </summary>
    public void Initialize()
    {
        if (shopItemData != null) {
            shopItems = shopItemData.shopItemList;
        }
        PlayerData data = AccountManager.Instance.SaveData;
        if (data != null) {
            playerMembership = (MembershipType)data.MembershipType;
            // A saved MinValue becomes null, so GetDaysPassed treats the player as one day due.
            lastClaimRewardDate = data.MembershipRewardClaimDate == DateTime.MinValue ? default(DateTime?) : data.MembershipRewardClaimDate;
        }
    }

    void OnDisable ()
    {}

    void OnApplicationPause(bool pauseStatus)
    {
        // Only resuming triggers a check, and only while the root scene is active.
        if (pauseStatus) {
            //Game is paused, do nothing
        }
        else {
            //Unpaused, check if game is showing main menu
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameManager.ROOT_SCENE) {
                CheckMembershipRewards();
            }
        }
    }

    #region Membership Status

    /// <summary>
    /// A player who last claimed Monday at 23:00 and resumes Wednesday at 08:00 is two calendar
    /// days on and gets two rewards; with no claim recorded, one.
    /// </summary>
    private void CheckMembershipRewards ()
    {
        if (!HasActiveMembership()) {
            print ("There is no active membership.");
            return;
        }

        // May reset the membership to None, which is why the active check repeats afterwards.
        CheckMembershipExpiry();

        //If membership hasn't already expired
        if (HasActiveMembership()) {
            //Check last claimed reward date
            if (HasClaimedReward()) {
                print("Player has already claimed reward for today.");
                return;
            }

            //Get number of day elapsed since last reward claims
            int daysToClaim = GetDaysPassed(lastClaimRewardDate);

            //Earn reward for the days not yet claimed
            EarnRewardsForDays (daysToClaim);
        }
    }

    /// <summary>
    /// Zero or a negative count grants nothing, because the loop only runs while the count is above
    /// zero.
    /// </summary>
    public void EarnRewardsForDays (int days)
    {
        rewardsToEarn = days;
        print("Unclaimed rewards: " + rewardsToEarn);

        CheckRewardsToEarn();
    }

    /// <summary>
    /// With a count of 3: EarnReward, count 2, EarnReward, count 1, EarnReward, count 0, stop. The
    /// call depth equals the count.
    /// </summary>
    private void CheckRewardsToEarn ()
    {
        if (rewardsToEarn > 0) {
            EarnReward();
        }
    }

    /// <summary>
    /// Each call grants the membership's reward once and stamps the claim time as now. Called
    /// directly with no pending count, it grants one reward and leaves the count at -1, which ends
    /// the loop.
    /// </summary>
    public void EarnReward ()
    {
        MembershipShopItem item = GetMembershipItem(playerMembership);
        RewardData rewardData = Grid.rewardsManager.GetRewardDataForMembership(playerMembership);
        Grid.rewardsManager.AwardRewards(rewardData);

        lastClaimRewardDate = DateTime.Now;
        // Stored in the in-memory save data, so later sessions read it as the last claim.
        AccountManager.Instance.SaveData.MembershipRewardClaimDate = DateTime.Now;
        OnFinishEarnReward();
    }

    private void OnFinishEarnReward ()
    {
        rewardsToEarn--;
        CheckRewardsToEarn();
    }

    private void ShowMembershipReward (RewardData rewardData)
    {
    }

    #endregion Membership Status

    #region Utilities

    public MembershipShopItem GetMembershipItem(MembershipType membershipType)
    {
        print ("Getting membership item of type " + membershipType);
        // Find returns the first match or null; the is check guarantees the cast succeeds.
        MembershipShopItem item = (MembershipShopItem)shopItems.Find((ShopItem x) => x.itemType == ItemType.Membership &&
            x is MembershipShopItem && ((MembershipShopItem)x).membershipType == membershipType);

        if (item != null) {
            print ("Found membership item: " + item);
        }
        else {
            print ("Did not find a membership item of type " + membershipType);
        }

        return item;
    }

    public ChestShopItem GetChestItem(ChestType chestType)
    {
        // Same search for chest items; returns null when no chest of that type exists.
        return (ChestShopItem)shopItems.Find((ShopItem x) => x.itemType == ItemType.Chest &&
            x is ChestShopItem && ((ChestShopItem)x).chestType == chestType);
    }

    private bool HasClaimedReward ()
    {
        if (lastClaimRewardDate == null) {
            return false;
        }

        print("Last reward claimed at " + lastClaimRewardDate);
        // A claim made earlier on the same calendar day gives 0, so it counts as claimed.
        return GetDaysPassed(lastClaimRewardDate) < 1;
    }

    private int GetDaysPassed (DateTime? startDate)
    {
        if (startDate == null) {
            // No start date counts as one day passed.
            return 1;
        }
        
        DateTime today = DateTime.Now;
        // Times are dropped so the result counts midnights: 23:59 to 00:01 the next day gives 1.
        startDate = new DateTime(startDate.Value.Year, startDate.Value.Month, startDate.Value.Day);
        today = new DateTime(today.Year, today.Month, today.Day);

        return today.Subtract(startDate.Value).Days;
    }

    public bool HasActiveMembership()
    {
        return playerMembership != MembershipType.None;
    }

    private void CheckMembershipExpiry ()
    {
        // Read before the None check, so the save data must exist here even for non-members.
        DateTime? membershipStartDate = AccountManager.Instance.SaveData.MembershipStartDate;

        if (playerMembership == MembershipType.None) {
            print ("There is no active membership.");
            return;    
        }

        if (membershipStartDate == null) {
            print ("Cannot find a vaild membership start date.");
            return;
        }

        print ("Player has an active " + playerMembership.ToString() + " membership which started last " + membershipStartDate);

        MembershipShopItem membershipItem = GetMembershipItem(playerMembership);

        // An item with a duration of 30 started on the 1st ends on the 31st at the same time of
        // day.
        DateTime membershipEndDate = membershipStartDate.Value.AddDays(membershipItem.duration);
        // Days truncates toward zero: 23 hours past the end gives 0 (still active), and a full day
        // past it gives -1.
        daysLeft = membershipEndDate.Subtract(DateTime.Now).Days;

        //Membership lapsed
        if (daysLeft < 0) {
            print ("Player membership which started last " + membershipStartDate + " has expired today.");
            ResetMembership ();
        }
    }

    private void ResetMembership ()
    {
        print ("Membership expired. Resetting membership data.");
        // SetMembership also writes a start date of now, and its expiry check returns early for
        // None.
        SetMembership(MembershipType.None, null);
    }

    public void SetMembership (MembershipType membershipType, DateTime? startDate)
    {
        playerMembership = membershipType;
        AccountManager.Instance.SaveData.MembershipType = (int)playerMembership;
        // The start date is always now, whatever startDate holds.
        AccountManager.Instance.SaveData.MembershipStartDate = DateTime.Now;

        // For a new membership of duration 30 this sets daysLeft to 29, as a little time passes
        // between the two readings of now.
        CheckMembershipExpiry();
        // Subscribers are told only after the type and start date are saved.
        if (OnSetMembership != null) {
            OnSetMembership();
        }
    }

    #endregion Utilities

    #region Properties

    public int DaysLeft
    {
        get { return daysLeft; }
    }

    public float CoinDiscount
    {
        get {
            // Non-members get no discount; members get the discount of their membership shop item.
            if (playerMembership == MembershipType.None) { return 0; }
            return GetMembershipItem(playerMembership).coinDiscount;
        }
    }

    #endregion Properties
}
