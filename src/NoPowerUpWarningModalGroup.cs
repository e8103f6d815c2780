/*
 * Handles an unavailable powerup. Show opens the powerup's shop-item modal, and a failed purchase
 * stacks a purchase-failed modal on top. GoToShop closes both before loading the shop, and
 * SetPowerupType fills all three modals with the chosen powerup's data. Closing the failed modal
 * only pops it, leaving the item modal open. Closing the item modal or the warning modal calls the
 * group's Close.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NoPowerUpWarningModalGroup : ModalGroup
{
	public NoPowerupsWarningModal noPowerupsWarningModal;
	public PowerupShopItemInfoModal powerupShopItemInfoModal;
	public PurchasePowerupFailedModal purchasePowerupFailedModal;

	List<ShopItem> shopItemList;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		noPowerupsWarningModal.OnShow += OnNoPowerupsWarningModalShow;
		noPowerupsWarningModal.OnClose += OnNoPowerupsWarningModalClose;
		purchasePowerupFailedModal.OnShow += OnPurchasePowerupFailedModalShow;
		purchasePowerupFailedModal.OnClose += OnPurchasePowerupFailedModalClose;
		powerupShopItemInfoModal.OnShow += OnPowerupShopItemInfoModalShow;
		powerupShopItemInfoModal.OnClose += OnPowerupShopItemInfoModalClose;
		powerupShopItemInfoModal.OnPurchasePowerupFailed += OnPurchasePowerupFailed;
	}

	void OnPurchasePowerupFailedModalShow()
	{
		QueueModal(purchasePowerupFailedModal);
	}

	void OnPurchasePowerupFailedModalClose()
	{
		// No Close here: the shop-item modal beneath stays open and becomes the group's top again.
		DequeueModal();
	}

	// Custom Methods -------------------------------------------------------------------
	void OnPowerupShopItemInfoModalShow()
	{
		QueueModal(powerupShopItemInfoModal);
	}

	void OnPowerupShopItemInfoModalClose()
	{
		DequeueModal();
		Close();
	}

	void OnNoPowerupsWarningModalShow()
	{
		QueueModal(noPowerupsWarningModal);
	}

	void OnNoPowerupsWarningModalClose()
	{
		DequeueModal();
		Close();
	}

	void OnPurchasePowerupFailed()
	{
		purchasePowerupFailedModal.Show();
	}

	public override void Show()
	{
		base.Show();

		powerupShopItemInfoModal.Show();
	}

	public void SetPowerupType(PowerupType powerupType)
	{
		if(noPowerupsWarningModal != null)
		{
			noPowerupsWarningModal.SetPowerup(powerupType);
		}

		shopItemList = Grid.shopManager.shopItemData.powerupList;
		// The type test guards the cast, so non-powerup items are skipped; with no match the
		// result is null and the setters below are skipped.
		PowerupShopItem shopItem = (PowerupShopItem)shopItemList.Find (x => x is PowerupShopItem && ((PowerupShopItem)x).powerupType == powerupType);

		if(powerupShopItemInfoModal != null && shopItem != null)
		{
			powerupShopItemInfoModal.SetItem(shopItem);
		}

		if(purchasePowerupFailedModal != null && shopItem != null)
		{
			purchasePowerupFailedModal.SetPowerupItem(shopItem);
		}
	}

	public void GoToShop()
	{
		StartCoroutine( GoToShopRoutine() );
	}

	IEnumerator GoToShopRoutine()
	{
		// The failed modal goes first so its close handler can pop it before the item modal's
		// close handler closes the group; the 0.2 second wait separates the two closes.
		purchasePowerupFailedModal.Close();

		yield return new WaitForSeconds(.2f);

		powerupShopItemInfoModal.Close();
		Grid.gameManager.LoadShop();
	}
}
