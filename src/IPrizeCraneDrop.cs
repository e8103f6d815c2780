/// <summary>
/// Notified when the crane holds no more grabbed prizes.
/// </summary>
public interface IPrizeCraneDrop {
	void NoMoreGrabbed();
}
