/*
 * Keeps a capped coin balance in the account save data and refills it over time with a countdown
 * timer. On initialize and on resume it adds the seconds since the last active session to the
 * stored timer progress, grants one coin per full countdown up to coinLimit, and restarts the
 * timer from the remainder. Each timer finish adds a coin. Reaching the limit stops the timer and
 * dropping below it starts a fresh countdown. SaveData stores the timer progress for the next
 * session, and listeners register through AddReference.
 */
using UnityEngine;
using System;

public class CoinManager: BaseManager
{
	#region Properties
	public int Coins
	{
		// The getter returns 0 when no save data is loaded; the setter writes straight into the
		// save data, so it needs it loaded.
		get { return (AccountManager.Instance.SaveData == null) ? 0 : AccountManager.Instance.SaveData.Coins; }
		set { AccountManager.Instance.SaveData.Coins = value; }
	}
	#endregion


	#region Fields & Objects
	public CountdownTimer coinTimer;
	public int coinLimit = 50;

	private Action _onUpdateCoinDelegate;
	private Action<int> _onCoinTimerCountDelegate;
	private Action _onCoinLimitReachedDelegate;
	#endregion


	#region Setup
	public override void Initialize()
	{
		coinTimer.OnTimerCount += OnTimerCount;
		coinTimer.OnTimerFinish += OnTimerFinish;

		InitializeCoins ();
		UpdateCoins ();
	}

	public void Sync()
	{
		UpdateCoins ();
		// fromSync is true here, so offline coins are not granted again; only the timer is
		// realigned to the synced session time.
		InitializeCoins (true);
	}

	public override void SaveData()
	{
		if (AccountManager.Instance.SaveData == null) {
			return;
		}
		// Timer progress is stored so that GetPassedTime can add it back on the next start.
		AccountManager.Instance.SaveData.CoinRestockTimer = coinTimer.Timer;
	}
	
	void OnApplicationPause( bool pauseStatus )
	{
		// Runs only on resume, when pauseStatus is false, so time spent paused is counted as
		// offline time.
		if (!pauseStatus) {
			InitializeCoins ();
		}
	}

	void InitializeCoins(bool fromSync = false)
	{
		if (AccountManager.Instance.SaveData == null) {
			return;
		}

		DateTime lastSessionTime = AccountManager.Instance.SaveData.LastActiveSessionTime;
		// A MinValue session time means no session was ever recorded; then no coins are granted
		// and the timer is left as it is.
		bool isFirstTime = lastSessionTime == DateTime.MinValue;

		if (!isFirstTime) {
			float timeSinceLastActiveSession = GetTimeSinceLastActiveSession(lastSessionTime);
			float passedTime = GetPassedTime (timeSinceLastActiveSession);

			if (!fromSync) {
				EarnOfflineCoins (passedTime);
			}
			AdjustCoinTimer (passedTime);
		}
	}

	float GetTimeSinceLastActiveSession(DateTime lastSessionTime)
	{
		// Uses local clock time; if the clock is behind the stored time the result is negative.
		return (float)DateTime.Now.Subtract (lastSessionTime).TotalSeconds;
	}

	float GetPassedTime(float timeSinceLastActiveSession)
	{
		float passedTime = 0;
		float storedTimer = AccountManager.Instance.SaveData.CoinRestockTimer;
		// Example: 700 seconds away plus 100 stored seconds gives 800 seconds passed toward coins.
		passedTime = timeSinceLastActiveSession + storedTimer;
		return passedTime;
	}

	void EarnOfflineCoins(float passedTime)
	{
		if (Coins >= coinLimit) {
			return;
		}
		int earnedCoins = GetEarnedCoins(passedTime);
		if (earnedCoins > 0) {
			// Example: 48 coins, 5 earned and a limit of 50 gives 50; the cap applies only to
			// offline gains.
			int updatedCoins = Mathf.Min (Coins + earnedCoins, coinLimit);
			SetCoin (updatedCoins);
		}
	}

	int GetEarnedCoins(float passedTime)
	{
		int coins = 0;
		if (passedTime >= coinTimer.countdownTime) {
			// Example: with countdownTime 300, 800 passed seconds give floor(800 / 300) = 2 coins.
			coins = Mathf.FloorToInt(passedTime / coinTimer.countdownTime);
		}
		return coins;
	}

	void AdjustCoinTimer(float passedTime)
	{
		if (Coins < coinLimit) {
			SetCoinTimer (passedTime);
		} else {
			coinTimer.StopTimer ();
			if (_onCoinLimitReachedDelegate != null) { _onCoinLimitReachedDelegate (); }
		}
	}

	void SetCoinTimer(float startTime)
	{
		coinTimer.StopTimer ();
		// Keeps only the part of a countdown still in progress: 800 % 300 starts the timer at 200.
		coinTimer.Timer = startTime % coinTimer.countdownTime;
		coinTimer.StartTimer ();
	}

	void OnTimerCount(float timer)
	{
		// The timer counts up, so this gives the seconds left: countdownTime 300 and timer 120.4
		// report 179.
		int seconds = Mathf.FloorToInt(coinTimer.countdownTime - timer);
		if (_onCoinTimerCountDelegate != null) { _onCoinTimerCountDelegate (seconds); }
	}

	void OnTimerFinish()
	{
		EarnCoinFromTimer ();
	}

	public void EarnCoinFromTimer()
	{
		AddCoin (1);
		CheckCoinLimit ();
	}
	#endregion


	#region Coins
	public void UseCoin(int amount)
	{
		// Clamped at zero, so spending more than the balance leaves 0.
		Coins = Mathf.Max (Coins - amount, 0);
		UpdateCoins ();
		CheckCoinLimit ();
	}

	public void AddCoin(int amount, bool shouldUpdate = true)
	{
		// No cap here, so the balance can go above coinLimit; CheckCoinLimit then stops the timer.
		Coins += amount;
		AccountManager.Instance.SaveData.IncrementStat ("Coins_Earned", amount);

		Grid.achievementReporter.CheckStat ("Coins_Earned");

		if (shouldUpdate) { UpdateCoins(); }
		CheckCoinLimit ();
	}

	public void SetCoin(int amount)
	{
		Coins = amount;
		UpdateCoins ();
	}
	#endregion


	#region Misc
	void CheckCoinLimit()
	{
		if (Coins < coinLimit) {
			if (!coinTimer.IsRunning) {
				// Passing countdownTime makes the timer countdownTime % countdownTime, which is 0,
				// so a full new countdown starts.
				SetCoinTimer (coinTimer.countdownTime);
			}
		} else {
			coinTimer.StopTimer ();
			if (_onCoinLimitReachedDelegate != null) { _onCoinLimitReachedDelegate (); }
		}
	}

	public void UpdateCoins()
	{
		if (_onUpdateCoinDelegate != null) { _onUpdateCoinDelegate (); }
	}
	#endregion


	#region Coin Delegate Methods
	public void AddReference(Action onUpdateCoin, Action<int> onCoinTimerCount, Action onCoinLimitReached)
	{
		// Delegates are combined, so RemoveReference must get the same delegate instances to
		// detach them.
		_onUpdateCoinDelegate += onUpdateCoin;
		_onCoinTimerCountDelegate += onCoinTimerCount;
		_onCoinLimitReachedDelegate += onCoinLimitReached;
	}

	public void RemoveReference(Action onUpdateCoin, Action<int> onCoinTimerCount, Action onCoinLimitReached)
	{
		_onUpdateCoinDelegate -= onUpdateCoin;
		_onCoinTimerCountDelegate -= onCoinTimerCount;
		_onCoinLimitReachedDelegate -= onCoinLimitReached;
	}
	#endregion
}
