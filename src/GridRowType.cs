/// <summary>
/// Grid row layouts: small, medium or single left.
/// </summary>
public enum GridRowType
{
	Small,
	Medium,
	SingleLeft
}
