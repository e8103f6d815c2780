/// <summary>
/// Collectible kinds; values 0 to 9 match PowerupType, Coin is 30, Chest is -1.
/// </summary>
public enum CollectType { Chest = -1, 
	Coin = 30,
	UC_InstaPrize = 0,
	UC_Magnet = 1,
	UC_Bomb = 2,
	CP_CoinWall = 3,
	CP_Bonus = 4,
	CP_Shake = 5,
	CP_GiantCoin = 6, 
	AW_MightyMallet = 7,
	AW_LuckyWhacker = 8,
	AW_ZeroGravity = 9
}
