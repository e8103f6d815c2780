/*
 * Contract to ask whether shaking is allowed, then report a shake.
 */
namespace CoinDozer
{
	public interface IShake { 
		bool CanShake ();
		void DidShake ();
	}
}
