using UnityEngine;

/// <summary>
/// Fills the piggy bank: each time the timer runs out, coinsPerFill coins go in, up to maxCoins.
/// Buying the piggy bank empties it. Every change raises OnUpdatePiggyBankEvent.
/// </summary>
public class PiggyBankTimer : MonoBehaviour
{
	public CountdownTimer timer;
	public int coinsPerFill = 10;
	public int maxCoins = 2000;

	void Start()
	{
		timer.OnTimerFinish += OnTimerFinish;
		timer.StartTimer();
	}

	void OnTimerFinish()
	{
		PlayerData data = AccountManager.Instance.SaveData;
		if (data != null)
		{
			data.PiggyBankCoins = Mathf.Min(data.PiggyBankCoins + coinsPerFill, maxCoins);
			EventManager.Instance.TriggerEvent(new OnUpdatePiggyBankEvent());
		}
		timer.StartTimer();
	}

	public int GetPiggyBankCoins()
	{
		return AccountManager.Instance.SaveData.PiggyBankCoins;
	}

	public void ResetPiggyBank()
	{
		AccountManager.Instance.SaveData.PiggyBankCoins = 0;
		EventManager.Instance.TriggerEvent(new OnUpdatePiggyBankEvent());
	}
}
