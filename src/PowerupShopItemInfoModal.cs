/*
 * Info modal for buying a powerup in a chosen quantity. SetItem fills the localized name, game and
 * description, then starts the quantity at the item's qty. The add and subtract handlers change
 * the quantity and reprice. BuyItem checks and buys through the shop manager, plays a particle
 * reward and hides the modal. If the purchase can't be made, it raises the failure event instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerupShopItemInfoModal : ShopItemInfoModal {

	public GameObject gameNamePanel;
	public Text gameName;
	public Text itemQty;
	private int qty;

	public Button addButton;
	public Button subtractButton;

	private ParticleRewarder particleRewarder;
	public Transform particleRewarderOrigin;

    private event Action _onPurchasePowerupFailed;
    public event Action OnPurchasePowerupFailed {
        add {
            // Removing before adding keeps each handler subscribed at most once, however often it
            // is added.
            _onPurchasePowerupFailed -= value;
            _onPurchasePowerupFailed += value;
        }
        remove {
            _onPurchasePowerupFailed -= value;
        }
    }

    void Start(){
		// Finds the scene's ParticleRewarder and points its spawn at this modal; ShowReward
		// depends on this having run.
		particleRewarder = FindObjectOfType<ParticleRewarder>();
		particleRewarder.spawnPoint = particleRewarderOrigin;
	}

	public override void SetItem(ShopItem shopItem)
	{
		base.SetItem(shopItem);

		PowerupShopItem powerupItem = (PowerupShopItem)shopItem;

		if (itemName != null)
		{
			string localizedPowerup = PAUtils.Instance.GetPowerupString(powerupItem.powerupType);
			itemName.text = localizedPowerup;
		}

		if(gameName != null){
			gameNamePanel.SetActive(true);
			gameName.text = PAUtils.Instance.GetGameName(powerupItem.gameType);
		}

		if(itemDescription != null){
			string localizedStr = PAUtils.Instance.GetPowerupDescString(powerupItem.powerupType);

			itemDescription.text = localizedStr;
		}

		qty = shopItem.qty;

		SetCost();
	}

	public override void BuyItem(){
		if(Grid.shopManager.CanBuyItem(shopItem, qty)) {
			Grid.shopManager.BuyItem(shopItem, qty);

			ShowReward();
			RewardFinished();
		}else{
            if (_onPurchasePowerupFailed != null)
                _onPurchasePowerupFailed();
		}
	}

	void ShowReward(){
		GameRewardData data = Grid.rewardsManager.GetGameRewardDataForKey(shopItem.key);
		GameRewardDataPair gameRewardData = new GameRewardDataPair(data, qty);
		particleRewarder.SetReward(gameRewardData);
		particleRewarder.TriggerReward();
	}

	void RewardFinished(){
		Hide();
	}

	#region Qty Stuff
	public void AddQty(){
		// The quantity stays within 1 to 99: at 99, adding keeps 99, and at 1, subtracting keeps
		// 1.
		qty = Mathf.Clamp(qty+=1, 1, 99);

		OnChangeQty();
	}

	public void SubtractQty(){
		qty = Mathf.Clamp(qty-=1, 1, 99);

		OnChangeQty();
	}

	void OnChangeQty(){
		SetCost();
	}

	protected override void SetCost()
	{
		if(shopItem == null){
			return;
		}

		if(itemQty != null) {
			itemQty.text = "x" + qty.ToString("N0");
		}

		if (itemCost != null)
		{
			// The total is quantity times unit cost, so 3 × 50 shows 150 in the item's cost
			// format.
			itemCost.text = (qty*shopItem.cost).ToString(shopItem.GetCostFormat());
		}
	}
	#endregion
}
