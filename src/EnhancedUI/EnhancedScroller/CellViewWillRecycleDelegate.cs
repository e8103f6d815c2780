namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// EnhancedScroller delegate raised when a CellView is about to be recycled
    /// </summary>
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
}
