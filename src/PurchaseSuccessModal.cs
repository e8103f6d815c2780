/*
 * Confirms a shop purchase. SetItem stores the item and shows its sprite and name. Confirm plays
 * the item's reward animation and hides the modal when it finishes, or at once when no reward data
 * matches the item's key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PurchaseSuccessModal : RewardModal
{
	public Image itemSprite;
	public Text itemDescription;

	private ShopItem item;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		particleRewarder = FindObjectOfType<ParticleRewarder>();
		particleRewarder.spawnPoint = particleRewarderOrigin;
		particleRewarder.didCompleteAnim.AddListener(RewardFinished);	
	}

	public void SetItem(ShopItem shopItem)
	{
		item = shopItem;
		itemSprite.sprite = shopItem.GetItemSprite();
		itemSprite.SetNativeSize ();
		string description = "You now have a\n" + shopItem.itemName;
		itemDescription.text = description;
	}

	/// <summary>
	/// base.Confirm is not called here; confirming only starts the reward flow.
	/// </summary>
	public override void Confirm()
	{
		ShowReward ();
	}

	void ShowReward()
	{
		GameRewardData rewardData = Grid.rewardsManager.GetGameRewardDataForKey(item.key);
		if (rewardData != null)
		{
			particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
			GameRewardDataPair rewardPair = new GameRewardDataPair(rewardData, item.qty);
			particleRewarder.SetReward(rewardPair);
			particleRewarder.TriggerReward();	
		}
		else
		{
			RewardFinished();
		}
	}

	void RewardFinished()
	{
		Hide ();
	}

	protected override void OnHideAnimation()
	{
		base.OnHideAnimation();
		// Close listeners are notified only after the hide animation ends.
		if (_onClose != null)
		{
			_onClose();
		}
	}
}
