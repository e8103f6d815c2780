/// <summary>
/// Cooldown listener that receives progress percentages, then a finished notice.
/// </summary>
public interface ICooldown
{
	void OnCooldownTimer(float percentage);
	void OnCooldownFinished();
}
