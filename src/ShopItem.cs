using UnityEngine;

/// <summary>
/// An item sold in the shop. Soft items cost coins, hard items are store products whose price
/// comes from the store (itemStoreCode).
/// </summary>
[CreateAssetMenu]
[System.Serializable]
public class ShopItem : ScriptableObject {

	public string key;
	public string itemName;
	public ItemType itemType;
	public CostType costType;
	public float cost;
	public string itemStoreCode;
	public string localizedPriceString;
	public bool isBestValue;
	public bool isMostPopular;
	public int qty = 1;
	public string localizationKey;
	public Sprite itemSprite;

	public virtual Sprite GetItemSprite()
	{
		return itemSprite;
	}

	public virtual string GetQtyString()
	{
		return qty.ToString();
	}

	/// <summary>
	/// Store prices show cents; coin prices are whole numbers.
	/// </summary>
	public string GetCostFormat()
	{
		return costType == CostType.Hard ? "0.00" : "N0";
	}

	[System.Serializable]
	public class PurchasedShopItem {
		public ShopItem shopItem;
		public int qty;

		public PurchasedShopItem(ShopItem shopItem, int qty)
		{
			this.shopItem = shopItem;
			this.qty = qty;
		}

		public float GetTotalCost()
		{
			return shopItem.cost * qty;
		}
	}
}
