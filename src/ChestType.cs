/// <summary>
/// Chest kinds plus None, which takes the last implicit value, 4.
/// </summary>
public enum ChestType { 
	Powerup,
	Bronze,
	Silver,
	Gold,
	None
}
