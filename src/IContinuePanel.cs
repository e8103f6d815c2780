/// <summary>
/// Continue panel contract to refresh its info and handle watching an ad.
/// </summary>
public interface IContinuePanel
{		
	void UpdateInfo();
	void OnWatchAd();
}
