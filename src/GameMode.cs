/// <summary>
/// Game modes: new game, continue or game over.
/// </summary>
public enum GameMode
{
	NewGame,
	Continue,
	GameOver
}
