using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// A shop row with one item: its name and price; a tap shows the item.
/// </summary>
public class ShopSingleItemCellView : EnhancedScrollerCellView {
	public Text itemName;
	public Text itemPrice;
	public Image itemImage;

	protected ShopItem item;

	public virtual void SetData(SingleShopRow rowData)
	{
		SetItem(rowData.item);
	}

	public void SetItem(ShopItem shopItem)
	{
		item = shopItem;
		if (itemName != null) {
			itemName.text = item.itemName;
		}
		if (itemPrice != null) {
			itemPrice.text = item.costType == CostType.Hard ? item.localizedPriceString : item.cost.ToString(item.GetCostFormat());
		}
		if (itemImage != null) {
			itemImage.sprite = item.GetItemSprite();
		}
	}

	protected virtual void ShowItem()
	{
		Grid.shopManager.ShowItem(item);
	}

	public void OnClick()
	{
		ShowItem();
	}
}
