/// <summary>
/// Popper item contract to be hit or returned.
/// </summary>
public interface IPopperItem { 
	void Hit();
	void Return();
}
