namespace EnhancedScrollerDemos.CellEvents
{
    /// <summary>
    /// EnhancedScroller delegate used for returning a button info
    /// </summary>
    public delegate void CellButtonTextClickedDelegate(string value);
}
