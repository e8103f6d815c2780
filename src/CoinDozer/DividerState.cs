/*
 * Divider positions: resting Up or Down, or moving between them.
 */
namespace CoinDozer
{
	public enum DividerState { 
		Up,
		GoingUp, 
		Down,
		GoingDown
	}
}
