namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// EnhancedScroller delegate raised whenever a CellView visibility changes
    /// </summary>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
}
