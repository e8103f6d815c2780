/// <summary>
/// Kinds of free items: coins, powerup, chest or membership.
/// </summary>
public enum FreeItemType
{
	Coins,
	Powerup,
	Chest,
	Membership
}
