using UnityEngine;

/// <summary>
/// Offers a continue after the game ends: paid with coins, or with an ad; declining gives up. The
/// outcome goes to the continue delegate.
/// </summary>
public class ContinueHandler : MonoBehaviour
{
	public int continueCost = 25;
	public HoopGameManager continueDelegate;

	IContinuePanel _contPanelDelegate;

	/// <summary>
	/// The panel showing the offer; setting it refreshes what it shows.
	/// </summary>
	public IContinuePanel ContPanelDelegate
	{
		get { return _contPanelDelegate; }
		set
		{
			_contPanelDelegate = value;
			_contPanelDelegate.UpdateInfo();
		}
	}

	public void ContinueWithCoins()
	{
		if (Grid.coinManager.Coins < continueCost)
		{
			continueDelegate.OnContinueFailedNoCoins();
			return;
		}
		Grid.coinManager.UseCoin(continueCost);
		continueDelegate.OnContinueSuccess(continueCost);
	}

	public void ContinueWithAd()
	{
		ContPanelDelegate.OnWatchAd();
		PA_AdManager.Instance.ShowAd(() => continueDelegate.OnContinueSuccess(0), continueDelegate.OnContinueFailed);
	}

	public void Decline()
	{
		continueDelegate.OnContinueFailed();
	}
}
