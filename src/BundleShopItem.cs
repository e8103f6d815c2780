/*
 * Shop item asset for a bundle that pairs one coin item with a list of powerups, each given a
 * quantity.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class BundleShopItem : ShopItem {

	public string bundleId;
	public string itemId;
	public BundleType bundleType;
	public CoinShopItem leftItem;

	public List<BundleItem> rightItems;

	[System.Serializable]
	public class BundleItem {
		public PowerupShopItem item;
		public int quantity;
	}
}
