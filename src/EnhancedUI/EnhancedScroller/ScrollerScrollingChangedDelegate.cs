namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// EnhancedScroller delegate raised whenever the scrolling state changes
    /// </summary>
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
}
