/*
 * Shop row cell for a promo. The price field shows the promo's amount, and the title is the
 * localized text followed by the item name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoCellView : ShopSingleItemCellView {

	public Button shopButton;
	private PromoShopItem promoItem;

	void Awake(){
	}

	protected override void ShowItem(){
		Grid.shopManager.ShowItem(item);
	}

	public override void SetData(SingleShopRow rowData){
		base.SetData(rowData);

		promoItem = (PromoShopItem)item;

		itemPrice.text = promoItem.amount.ToString("0");

		string localizedTitle = Grid.languageController.GetText(promoItem.localizationKey);

		if(localizedTitle != null && itemName != null) {
			itemName.text = localizedTitle + " " + promoItem.itemName;
		}
	}
}
