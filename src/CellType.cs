/// <summary>
/// Cell kinds; implicit integers 0 to 2 follow declaration order.
/// </summary>
public enum CellType {
	Regular,
	Large,
	Special
}
