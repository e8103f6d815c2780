/// <summary>
/// Machine kinds numbered 0 to 4, with None fixed at 99.
/// </summary>
public enum GameMachine
{
	CraneGame,
	CoinPusher,
	AlienWhacker,
	HoopHero,
	FoodCrane,
	None = 99
}
