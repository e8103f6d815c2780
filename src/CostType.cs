/// <summary>
/// Two cost kinds, Soft and Hard, numbered 0 and 1.
/// </summary>
public enum CostType
{
	Soft,
	Hard
}
