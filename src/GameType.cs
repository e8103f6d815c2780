/// <summary>
/// Game kinds numbered 0 to 4, in an order that differs from GameMachine's.
/// </summary>
public enum GameType {
	AlienWhacker,
	UFOCatcher,
	CoinPusher,
	HoopHero,
	None
}
