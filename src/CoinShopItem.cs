/*
 * Shop item for a fixed coin count; its quantity text uses group separators, so 12500 shows as
 * 12,500.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class CoinShopItem : ShopItem {
	public int noOfCoins;

	public override string GetQtyString()
	{
		return noOfCoins.ToString("N0");
	}
}
