/*
 * Shop item for a membership, holding its daily free item and chest, an amount, a coin discount
 * value and a duration.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class MembershipShopItem : ShopItem {
	public MembershipType membershipType;
	public FreeItemType dailyFreeItemType;
	public ChestType dailyChestType;
	public int amount;

	public float coinDiscount;

	//in days
	public float duration;
}
