/// <summary>
/// Contract notified of a UI switch with an anchor preset.
/// </summary>
public interface IUISwitch {
	void OnUISwitch (AnchorPresets preset);
}
