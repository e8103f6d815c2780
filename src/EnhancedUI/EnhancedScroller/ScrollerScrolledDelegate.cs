using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// EnhancedScroller delegate raised whenever the scroller is scrolled
    /// </summary>
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
}
