/*
 * Three divider levels, Easy to Hard, in the CoinDozer namespace.
 */
namespace CoinDozer
{
	public enum DividerLevel { 
		Easy,
		Medium,
		Hard
	}
}
