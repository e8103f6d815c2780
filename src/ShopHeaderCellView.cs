/*
 * Header cell in the shop scroller that shows the row's name, replaced by localized text when the
 * key resolves.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class ShopHeaderCellView : EnhancedScrollerCellView {
	public Text headerText;

	public void SetData(HeaderShopRow rowData){
		headerText.text = rowData.headerName;

		string localizedData = Grid.languageController.GetText(rowData.localizationKey);
		if(localizedData != null){
			headerText.text = localizedData;
		}
	}
}
