/// <summary>
/// Ball kinds with explicit integers, so reordering members keeps each value.
/// </summary>
public enum BallType
{
	Regular = 0,
	Time = 1,
	Prize = 2
}
