/*
 * Builds one horizontal row of shop cells in the scroller. Each SetData call clears the previous
 * children, then creates one prefab per item, chosen by item type and row layout. It then hands
 * the item to that prefab's ShopItemCell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class ShopHorizontalGridCellView : EnhancedScrollerCellView {

	public GameObject coinItemCellPrefab;
	public GameObject chestItemCellPrefab;
	public GameObject memberhsipItemCellPrefab;
	public GameObject piggyBankPrefab;

	private GridRowType rowType;

	public void SetData(GridShopRow rowData){
		rowType = rowData.gridRowType;

		// A recycled cell still holds the previous row's items, so they are removed before new
		// ones are added.
		RefreshCell();

		foreach (ShopItem item in rowData.items) {
			GameObject itemGO = Instantiate(GetCellPrefab(item.itemType));
			itemGO.transform.SetParent(this.transform);

			RectTransform rectTransform = (RectTransform)itemGO.transform;
			Vector2 anchoredPosition = rectTransform.anchoredPosition;
			rectTransform.anchoredPosition3D = new Vector3(anchoredPosition.x, anchoredPosition.y, 0f);
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			// SetParent keeps world placement by default, so offsets, scale and rotation are reset
			// to fit the new parent.
			rectTransform.localScale = Vector3.one;
			rectTransform.localRotation = Quaternion.identity;

			ShopItemCell shopItemCell = itemGO.GetComponent<ShopItemCell>();
			// The new cell's Start runs later, so components that read the item there find it
			// already set.
			shopItemCell.SetItem(item);
		}
	}

	void RefreshCell(){
		List<GameObject> children = new List<GameObject>();

		foreach(Transform child in transform){
			children.Add(child.gameObject);
		}

		children.ForEach(child => Destroy(child));
	}

	GameObject GetCellPrefab(ItemType itemType){
		switch(itemType){
			case ItemType.Coin:
				// Coin items in a SingleLeft row get the piggy bank prefab and other coin rows get
				// the plain coin cell; types not listed get null.
				if(rowType == GridRowType.SingleLeft){
					return piggyBankPrefab;
				}
				return coinItemCellPrefab;
			case ItemType.Chest: return chestItemCellPrefab;
			case ItemType.Membership: return memberhsipItemCellPrefab;
		}

		return null;
	}
}
