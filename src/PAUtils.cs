using Lanretor.Util;

/// <summary>
/// Texts the game shows for numbers, power-ups, chests and games, in the chosen language. A key the
/// language lacks shows its enum name.
/// </summary>
public class PAUtils : SingletonBehaviour<PAUtils>
{
	public string FormatNumber(int number)
	{
		return number.ToString("N0");
	}

	public string GetPowerupString(PowerupType type)
	{
		return GetText("powerup_" + type.ToString().ToLower(), type.ToString());
	}

	public string GetPowerupDescString(PowerupType type)
	{
		return GetText("powerup_" + type.ToString().ToLower() + "_desc", type.ToString());
	}

	public string GetChestString(ChestType type)
	{
		return GetText("chest_" + type.ToString().ToLower(), type.ToString());
	}

	public string GetGameName(GameType type)
	{
		return GetText("game_" + type.ToString().ToLower(), type.ToString());
	}

	string GetText(string key, string fallback)
	{
		string text = Grid.languageController.GetText(key);
		return text ?? fallback;
	}
}
