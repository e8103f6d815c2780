/*
 * Contract for spawning a given quantity of prizes.
 */
namespace CoinDozer
{
	public interface IPrizeManager { 
		void SpawnPrize (int qty);
	}
}
