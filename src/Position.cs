/// <summary>
/// Positions with explicit values: Center 0, Left 1, Right 2.
/// </summary>
public enum Position { Left = 1, Center = 0, Right = 2}
