using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop's purchase modals. SetItem picks the info modal for the item; ShowRewards and
/// ShowFailedModal show the outcome of a purchase. The group closes when its last modal closes.
/// </summary>
public class ShopItemInfoModalGroup : ModalGroup
{
	public ShopItemInfoModal shopItemInfoModal;
	public PowerupShopItemInfoModal powerupShopItemInfoModal;
	public PiggyBankShopItemInfoModal piggyBankShopItemInfoModal;
	public PurchaseSuccessModal purchaseSuccessModal;
	public PurchaseFailedModal purchaseFailedModal;
	public PurchasePowerupFailedModal purchasePowerupFailedModal;

	ShopItem shopItem;
	BaseModal nextModal;
	List<BaseModal> openModals = new List<BaseModal>();

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		foreach (BaseModal modal in new BaseModal[] { shopItemInfoModal, powerupShopItemInfoModal, piggyBankShopItemInfoModal, purchaseSuccessModal, purchaseFailedModal, purchasePowerupFailedModal })
		{
			BaseModal groupModal = modal;
			groupModal.OnShow += () => OnModalShow(groupModal);
			groupModal.OnClose += () => OnModalClose(groupModal);
		}
		powerupShopItemInfoModal.OnPurchasePowerupFailed += OnPurchasePowerupFailed;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnModalShow(BaseModal modal)
	{
		if (!openModals.Contains(modal))
		{
			openModals.Add(modal);
		}
		QueueModal(modal);
	}

	/// <summary>
	/// A modal that reports its close twice is popped once. The stack is popped down to the closing
	/// modal and the modals shown after it are queued again, so a modal that closes under another
	/// leaves the top one answering the back button.
	/// </summary>
	void OnModalClose(BaseModal modal)
	{
		int index = openModals.IndexOf(modal);
		if (index < 0)
		{
			return;
		}
		for (int i = index; i < openModals.Count; i++)
		{
			DequeueModal();
		}
		openModals.RemoveAt(index);
		for (int i = index; i < openModals.Count; i++)
		{
			QueueModal(openModals[i]);
		}
		if (openModals.Count == 0)
		{
			Close();
		}
	}

	void OnPurchasePowerupFailed()
	{
		purchasePowerupFailedModal.SetPowerupItem((PowerupShopItem)shopItem);
		purchasePowerupFailedModal.Show();
	}

	public void SetItem(ShopItem item)
	{
		shopItem = item;
		ShopItemInfoModal modal = shopItemInfoModal;
		if (item is PowerupShopItem)
		{
			modal = powerupShopItemInfoModal;
		}
		else if (item is PiggyBankShopItem)
		{
			modal = piggyBankShopItemInfoModal;
		}
		modal.SetItem(item);
		nextModal = modal;
	}

	public void ShowRewards(RewardData rewardData)
	{
		purchaseSuccessModal.SetItem(shopItem);
		nextModal = purchaseSuccessModal;
		Grid.modalManager.ShowModal(groupType);
	}

	public void ShowFailedModal()
	{
		nextModal = purchaseFailedModal;
		Grid.modalManager.ShowModal(groupType);
	}

	public override void Show()
	{
		base.Show();
		nextModal.Show();
	}
}
