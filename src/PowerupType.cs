/// <summary>
/// Powerups grouped by machine prefix; the first ten match CollectType values, and None is last.
/// </summary>
public enum PowerupType
{
	UC_InstaPrize,
	UC_Magnet,
	UC_Bomb,
	CP_CoinWall,
	CP_Bonus,
	CP_Shake,
	CP_GiantCoin,
	AW_MightyMallet,
	AW_LuckyWhacker,
	AW_ZeroGravity,
	HH_TimeBonus,
	HH_DoublePoint,
	HH_BigHoop,
	None
}
