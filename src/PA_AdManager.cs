/*
 * Wraps rewarded video and interstitial ads. ShowAd stores the success and failure callbacks and
 * starts a video through CcClass.post_show_video. AdManager events then mute audio and hide the
 * spinner while an ad shows, restore audio from the save settings on close, and run the stored
 * callbacks on finish or on failure to finish. A failure to show checks write permission and
 * either opens the failure modal or requests the permission. After every adMobInterval
 * game-machine exits an interstitial is shown, unless the player has made an in-app purchase.
 */
using UnityEngine;
using System;
using Lanretor.Ads;
using Lanretor.Util;

public class PA_AdManager: SingletonBehaviour<PA_AdManager>
{
	protected override void SingleAwake()
	{
		EventManager.Instance.AddListener<OnExitGameMachineEvent> (OnExitGameMachine);
	}

	void OnDestroy()
	{
		// Removes the listener added in SingleAwake, so EventManager keeps no handler for a
		// destroyed object.
		EventManager.Instance.RemoveListener<OnExitGameMachineEvent> (OnExitGameMachine);
	}


	#region video ad
	/// <summary>
	/// Hold the callbacks of the latest ShowAd call; each call overwrites them.
	/// </summary>
	private Action _onWatchAdSuccessCallback;
	private Action _onWatchAdFailedCallback;

	void Start()
	{
		AdManager.Instance.ShowedVideoAd += OnAdShowed;
		AdManager.Instance.LoadedVideoAd += OnAdLoaded;
		AdManager.Instance.FinishedVideoAd += OnAdFinished;
		AdManager.Instance.ClosedVideoAd += OnAdClosed;
		AdManager.Instance.FailedToShowVideoAd += OnAdFailedToShow;
		AdManager.Instance.FailedToLoadVideoAd += OnAdFailedToLoad;
		AdManager.Instance.FailedToFinishVideoAd += OnAdFailedToFinish;
	}

	/// <summary>
	/// Both callbacks are optional, and null ones are skipped. A failed video goes to the failure
	/// modal, whose closing runs the failure callback.
	/// </summary>
	public void ShowAd(Action onWatchAdSuccessCallback = null, Action onWatchAdFailedCallback = null)
	{
		_onWatchAdSuccessCallback = onWatchAdSuccessCallback;
		_onWatchAdFailedCallback = onWatchAdFailedCallback;
		// The lambdas capture the parameters directly, so they run this call's callbacks even if a
		// later ShowAd replaces the fields.
		CcClass.post_show_video (()=>{
			if (onWatchAdSuccessCallback != null) {
				onWatchAdSuccessCallback();
			}
		},()=>{
			CheckFailedAd ();
		}, 1L);
	}

	private void OnAdShowed(AdManager adManager)
	{
		Grid.soundManager.ToggleMusic (false);
		Grid.soundManager.ToggleSoundEffects (false);

		Grid.spinner.Hide ();
	}

	void OnAdLoaded(AdManager adManager)
	{
	}

	void OnAdFailedToLoad(AdManager adManager)
	{
		Grid.spinner.Hide ();
	}

	void OnAdFailedToFinish(AdManager adManager)
	{
		Grid.spinner.Hide ();
		if (_onWatchAdFailedCallback != null) {
			_onWatchAdFailedCallback ();
		}
	}

	void OnAdFinished(AdManager adManager)
	{
		if (_onWatchAdSuccessCallback != null) {
			_onWatchAdSuccessCallback ();
		}
	}

	void OnAdClosed(AdManager adManager)
	{
		Grid.spinner.Hide ();
		// Audio is restored from the saved settings, not from its state before the ad.
		Grid.soundManager.ToggleMusic (AccountManager.Instance.SaveData.IsMusicEnabled);
		Grid.soundManager.ToggleSoundEffects(AccountManager.Instance.SaveData.IsSFXEnabled);
	}

	void OnAdFailedToShow(AdManager adManager)
	{
		Grid.spinner.Hide ();
		CheckFailedAd ();
	}

	void CheckFailedAd()
	{
		// Both branches return; when permission is requested, no failure modal is shown on this
		// path.
		if (Grid.grantPermissionManager.HasWritePermission ()) {
			print ("App has write permission.");
			ShowFailed ();
			return;
		} else {
			print ("App has no write permission.");
			Grid.grantPermissionManager.RequestPermission ();
			return;
		}
	}

	public void ShowFailed()
	{
		Grid.modalManager.ShowModal (ModalGroupType.AdFailed);
	}

	/// <summary>
	/// Runs the stored failure callback on request, with null skipped.
	/// </summary>
	public void SendFailedCallback()
	{
		if (_onWatchAdFailedCallback != null) {
			_onWatchAdFailedCallback ();
		}
	}
	#endregion


	#region interstitial ad
	int adMobCounter = 0;
	public int adMobInterval = 3;

	void OnExitGameMachine(OnExitGameMachineEvent aEvent)
	{
		adMobCounter++;
		// Example with interval 3: exits 1 and 2 only count, and exit 3 resets the counter and may
		// show an ad. The reset happens even for players who have purchased.
		if (adMobCounter == adMobInterval) {
			adMobCounter = 0;
			if (!AccountManager.Instance.SaveData.HasPurchasedInApp) {
				ShowInterstitialAd();
			}
		}
	}

	public void ShowInterstitialAd()
	{
		AdManager.Instance.ShowInterstitialAd ();
	}
	#endregion
	
}
