/*
 * Shop item granting a random coin count, drawn again on every GetCoins read.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class RandomCoinShopItem : ShopItem {

	public Vector2 coinRange; 

	public int GetCoins{
		get{
			// The max is exclusive, so a range of (10, 20) yields 10 to 19.
			return Random.Range((int)coinRange.x, (int)coinRange.y);
		}
	}
}
