namespace EnhancedScrollerDemos.SelectionDemo
{
    /// <summary>
    /// EnhancedScroller delegate used for returning when a cell is selected
    /// </summary>
    public delegate void SelectedChangedDelegate(bool val);
}
