/*
 * Shop item asset for a chest, holding its type plus powerup and coin counts.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class ChestShopItem : ShopItem {
	public ChestType chestType;
	public int noOfPowerups;
	public int noOfCoins;
}
