/*
 * Shop item for one powerup type, tied to a game type.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class PowerupShopItem : ShopItem {

	public GameType gameType;

	public PowerupType powerupType;
}
