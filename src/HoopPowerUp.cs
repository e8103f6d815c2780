/// <summary>
/// A power-up of the hoop machine.
/// </summary>
public class HoopPowerUp : BasePowerup
{
}
