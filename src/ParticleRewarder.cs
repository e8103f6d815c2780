/*
 * Plays a reward's coin particle effect once per SetReward: TriggerReward passes this object to
 * the currency spawner as its callback, coin updates refresh the panel, and the finish call raises
 * didCompleteAnim one second later.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParticleRewarder : MonoBehaviour, ICurrencyCallback
{

	public Transform spawnPoint;
	public CoinPanel panel;
	public UnityEvent didCompleteAnim;

	public bool isTriggered;
	int startingCoins;
	GameRewardDataPair rewardDataPair;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Shows the current total on the panel and keeps it as the count the particle animation starts
	/// from.
	/// </summary>
	public void SetStartingCoins(int amount) {
		panel.SetCoinCount(amount);
		startingCoins = amount;
	}

	public void SetReward(GameRewardDataPair rewardDataPair) {
		isTriggered = false;
		this.rewardDataPair = rewardDataPair;
	}

	public void TriggerReward() {
		// isTriggered blocks a second spawn until SetReward clears it.
		if (!isTriggered) {
			isTriggered = true;
			Vector3 panelPosition = spawnPoint.position;

			Grid.soundManager.PlaySingleAtPoint("cp_coin_splash", spawnPoint.position);

			CurrencyValueCount spend = PACurrencySpawner.CoinCountForValue(rewardDataPair.amount);
			PACurrencySpawner.Instance.SpawnRewardParticle(rewardDataPair.gameReward.rewardParticleSprite, this, panelPosition, startingCoins, spend, rewardDataPair.gameReward.key);
		}

	}

	public void DidEarnCurrency(string type, float amount) {
		// Only types containing "coins" update the panel, and the amount is truncated to an int.
		if (type.Contains("coins") && panel != null) {
			panel.SetCoinCount((int)amount);
		}
	}

	public void DidFinishEarn(string type) {
		if (this.gameObject != null) {
			Invoke("DelayedDidComplete", 1.0f);
		}
	}

	void DelayedDidComplete() {
		didCompleteAnim.Invoke();
	}
}
