namespace EnhancedScrollerDemos.CellEvents
{
    /// <summary>
    /// EnhancedScroller delegate used for returning CellButton info
    /// </summary>
    public delegate void CellButtonIntegerClickedDelegate(int value);
}
