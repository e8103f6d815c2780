/*
 * Contract notified when stock is used and when it is restocked.
 */
namespace CoinDozer
{
	public interface IStockCounter { 
		void OnUseStock ();
		void OnRestock ();
	}
}
