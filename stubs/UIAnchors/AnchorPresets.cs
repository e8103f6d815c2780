// Replacement for the UI anchor helper's preset names, which the game's IUISwitch passes on.
public enum AnchorPresets
{
    TopLeft, TopCenter, TopRight,
    MiddleLeft, MiddleCenter, MiddleRight,
    BottomLeft, BottomCenter, BottomRight,
    StretchAll
}
