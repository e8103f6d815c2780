using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an item before it is bought: its name, description and cost. Buying a store item starts
/// the store purchase and closes the modal.
/// </summary>
public class ShopItemInfoModal : BaseModal {
	public Text itemName;
	public Text itemDescription;
	public Text itemCost;
	public Image itemImage;

	protected ShopItem shopItem;

	public virtual void SetItem(ShopItem shopItem)
	{
		this.shopItem = shopItem;
		if (itemName != null) {
			itemName.text = shopItem.itemName;
		}
		if (itemDescription != null) {
			string description = Grid.languageController.GetText(shopItem.localizationKey);
			itemDescription.text = description ?? shopItem.itemName;
		}
		if (itemImage != null) {
			itemImage.sprite = shopItem.GetItemSprite();
		}
		SetCost();
	}

	public virtual void BuyItem()
	{
		Grid.shopManager.BuyItem(shopItem, 1);
		Close();
	}

	protected virtual void SetCost()
	{
		if (itemCost != null) {
			itemCost.text = shopItem.costType == CostType.Hard ? shopItem.localizedPriceString : shopItem.cost.ToString(shopItem.GetCostFormat());
		}
	}
}
