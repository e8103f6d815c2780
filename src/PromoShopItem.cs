/*
 * Shop item for a promotion: its type, a free item type, an amount and a URL.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class PromoShopItem : ShopItem {
	public PromoType promoType;

	public FreeItemType freeItemType;

	public int amount;

	public string url;
}
