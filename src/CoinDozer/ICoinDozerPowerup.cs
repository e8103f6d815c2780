/*
 * Contract for objects told when a coin dozer powerup is used.
 */
namespace CoinDozer
{
	public interface ICoinDozerPowerup { 
		void OnUsePowerup (CoinDozerPowerup powerup);
	}
}
