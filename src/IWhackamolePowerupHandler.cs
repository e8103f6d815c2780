/// <summary>
/// Handler that approves and then applies whack-a-mole powerups.
/// </summary>
public interface IWhackamolePowerupHandler {
	bool CanUsePowerup (WhackamolePowerup whackamolePowerup);
	void OnUsePowerup (WhackamolePowerup whackamolePowerup);
}
