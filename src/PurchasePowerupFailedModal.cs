/*
 * Offers coins for watching an ad after a powerup purchase fails. SetPowerupItem shows the powerup
 * and the ad reward amount, and WatchAd runs the ad. A successful view plays the coin animation
 * and awards the watch-ad reward, and the modal hides when the animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class PurchasePowerupFailedModal : BaseModal
{
	public ParticleRewarder particleRewarder;
	public Transform particleRewarderOrigin;

	public Image powerupImage;
	public Text rewardAmount;
	public Text needMoreCoinsText;
	public Text dontHaveEnoughText;
	public Text watchVideo;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		// The rewarder found in the scene replaces any inspector value and is shared with other
		// modals; Start also logs that the watch-ad button was shown.
		particleRewarder = FindObjectOfType<ParticleRewarder>();
		particleRewarder.spawnPoint = particleRewarderOrigin;
		particleRewarder.didCompleteAnim.AddListener(RewardFinished);

		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("context", "purchase_powerup_failed");
		Analytics.CustomEvent("event_show_watch_ad_button", eventData);
	}

	// Custom Methods -------------------------------------------------------------------
	public void SetPowerupItem(PowerupShopItem powerupItem)
	{
		powerupImage.sprite = powerupItem.GetItemSprite();
		powerupImage.SetNativeSize();
		rewardAmount.text = Grid.rewardsManager.watchAdReward.ToString();
	}

	public void WatchAd()
	{
		CcClass.post_show_video(()=>{
			PA_AdManager.Instance.ShowAd(OnWatchAdSuccess, null);	
		}, 1);

	}

	void OnWatchAdSuccess()
	{
		ShowReward();
	}

	void ShowReward()
	{
		// Removing before adding keeps exactly one listener, even if an earlier one is still
		// registered.
		particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
		particleRewarder.didCompleteAnim.AddListener(RewardFinished);

		GameRewardData rewardData = Grid.rewardsManager.GetGameRewardDataForKey("coins");
		// Starting coins are read before AwardRewards, so the animation counts up from the
		// pre-reward balance.
		particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
		GameRewardDataPair rewardPair = new GameRewardDataPair(rewardData, Grid.rewardsManager.watchAdReward);
		particleRewarder.SetReward(rewardPair);
		particleRewarder.TriggerReward();

		RewardData reward = Grid.rewardsManager.GetRewardData(RewardType.WatchAd);
		Grid.rewardsManager.AwardRewards(reward);
	}

	void RewardFinished()
	{
		particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
		Hide();
	}

	// The shared rewarder outlives this modal's showing, so its listener goes with the modal.
	protected override void OnHideAnimation()
	{
		particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
		base.OnHideAnimation();
	}
}
