using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item in a grid row of the shop: its art, quantity and price; a tap shows the item.
/// </summary>
public class ShopItemCell : MonoBehaviour {
	public Image itemImage;
	public Text itemQty;
	public Text itemPrice;

	private ShopItem shopItem;

	public ShopItem Item
	{
		get { return shopItem; }
	}

	public void SetItem(ShopItem item)
	{
		shopItem = item;
		UpdateSprite();
		if (itemQty != null) {
			itemQty.text = item.GetQtyString();
		}
		if (itemPrice != null) {
			itemPrice.text = item.localizedPriceString;
		}
	}

	public void UpdateSprite()
	{
		if (itemImage != null) {
			itemImage.sprite = shopItem.GetItemSprite();
		}
	}

	public void OnClick()
	{
		Grid.shopManager.ShowItem(shopItem);
	}
}
