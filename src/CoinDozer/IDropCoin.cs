/*
 * Contract to ask whether a coin may drop, then report the drop.
 */
namespace CoinDozer
{
	public interface IDropCoin { 
		bool CanDropCoin ();
		void DidDropCoin ();
	}
}
