/// <summary>
/// Currency listener told of earned amounts per type and when earning finishes.
/// </summary>
public interface ICurrencyCallback
{
	void DidEarnCurrency (string type, float amount);
	void DidFinishEarn (string type);
}
