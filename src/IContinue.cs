/// <summary>
/// Continue outcomes: success with its cost, failure, or failure for lack of coins.
/// </summary>
public interface IContinue
{
	void OnContinueSuccess(int continueCost);
	void OnContinueFailed();
	void OnContinueFailedNoCoins();
}
