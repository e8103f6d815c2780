/*
 * Coin item whose sprite grows with its coin count. Above 1000 uses sprite 2, 301 to 1000 uses
 * sprite 1, and anything else, including 300 or negatives, uses sprite 0.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class PiggyBankShopItem : CoinShopItem {

    public Sprite[] piggyBankSprites;

    public Sprite GetPiggyBankSpriteForCoins(int coins) {
        if(coins > 1000) {
            return piggyBankSprites[2];
        } else if(coins > 300 && coins <= 1000) {
            return piggyBankSprites[1];
        } else {
            return piggyBankSprites[0];
        }
    }

    public override Sprite GetItemSprite(){
		return GetPiggyBankSpriteForCoins(noOfCoins);
	}
}
