/// <summary>
/// Popper states: popped, returned or floating.
/// </summary>
public enum PopperState { Popped, Returned, Floating }
