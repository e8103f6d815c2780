using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
    /// <summary>
    /// EnhancedScroller delegate used for returning a cellview
    /// </summary>
    public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
}
