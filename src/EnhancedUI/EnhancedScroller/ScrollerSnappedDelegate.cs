namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// EnhancedScroller delegate raised whenever the scroller snaps to a cell
    /// </summary>
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
}
