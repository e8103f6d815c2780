/// <summary>
/// Handler asked whether a given hoop powerup may be used.
/// </summary>
public interface IHoopPowerupHandler { 
	bool CanUsePowerup (HoopPowerUp hoopPowerUp);
}
