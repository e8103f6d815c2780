/// <summary>
/// Round kinds: normal or bonus.
/// </summary>
public enum RoundType
{
	Normal,
	Bonus
}
