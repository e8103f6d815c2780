/*
 * Contract to seed a start time and read back a lerp time.
 */
namespace CoinDozer
{
	public interface ILerpTime { 
		void SetInitialTime (float initTime);
		float GetLerpTime ();
	}
}
