/// <summary>
/// Whack-a-mole listener told when a mole earns and when it returns.
/// </summary>
public interface IWhackamole
{
	void OnEarn(Mole mole);
	void OnReturnMole(Mole mole);
}
