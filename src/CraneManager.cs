/*
 * Runs the claw-machine game scene. Each move charges coins, and items dropped into the collector
 * come back through DidCollectItem, where they pay out coins or record prizes. Using a powerup
 * locks the crane button and the powerup menu. DidUseInstaprize or the bomb timer unlocks them
 * again. Per-instance totals of coins spent, coins earned and prizes collected feed the base scene
 * through the GetCoins and GetPrizes overrides.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CraneManager : PAGameScene, ICollectArea<CraneItem>
{
	/// <summary>
	/// Coins charged by Move, and the balance CanMove requires. With 5, a balance of 4 makes
	/// CanMove false.
	/// </summary>
	public int moveCost = 5;
	public CraneSpawner craneSpawner;
	public CraneCollector collectArea;
	public GameObject bombPrefab;
	public CraneMachine craneMachine;
	public CraneParticleManager particleManager;

	public Transform earnPosition;
	public GameObject earnPrefab;

	public CraneButton button;
	public CraneInstaprizePowerup instaprize;
	public PowerupMenu powerupMenu;

	public GameObject collectedEffect; 
	public Transform collectedPoint; 

	public GameObject coinBannerPrefab;
	public Transform coinBannerSpendTarget;

	public GameObject helpPanel;

	public GameObject coinParticleEffect;

	/// <summary>
	/// Set once by StartGame, so the play stat and the help-panel hiding happen only on the first
	/// start.
	/// </summary>
	bool isGameStarted;

	public Transform uiCanvas;

	protected int coinsSpent;
	protected int coinsEarned;
	protected int prizesCollected;

	protected override void InitGameScene()
	{
		base.InitGameScene();

		// Collection is routed to DidCollectItem only after this manager is registered with the
		// collector.
		collectArea.collectDelegate = this;
		// Physics.gravity is a global setting, so the scene sets it explicitly rather than relying
		// on its current value.
		Physics.gravity = new Vector3(0, -9.81f, 0);
	}

	void Start()
	{
		// Instaprize starts disabled; only the instaprize branch of UsePowerup turns it on.
		instaprize.EnablePowerup(false);

		LoadSavedItems();
	}

	protected virtual void LoadSavedItems()
	{
		// Without an initialized account there is no save data to read, so nothing is restored.
		if (!AccountManager.Instance.IsInitialized) {
			return;
		}

		// An empty saved list skips SpawnInitial entirely.
		if (AccountManager.Instance.SaveData.CraneItems.Count > 0) {

			craneSpawner.SpawnInitial(AccountManager.Instance.SaveData.CraneItems);
			return;
		} 
	}

	protected override List<BaseItem> GetMachineItems()
	{
		List<BaseItem> machineItemList = new List<BaseItem>();

		foreach (GameObject item in craneSpawner.items) {
			// Unity compares destroyed objects equal to null, so items already removed from the
			// scene are skipped here.
			if (item == null) {
				continue;
			}
			CraneItem crane = item.GetComponent<CraneItem>();
			if (crane != null) {
				machineItemList.Add(crane);
			}
		}

		return machineItemList;
	}

	public bool CanMove()
	{
		return Grid.coinManager.Coins >= moveCost;
	}

	private void HideHelpPanel()
	{
		if (helpPanel.activeSelf) {
			helpPanel.SetActive(false);
		}
	}

	public void StartGame()
	{
		if (!isGameStarted) {
			RecordGamePlayed();
			HideHelpPanel();
			isGameStarted = true;
		}
	}
		
	/// <summary>
	/// Virtual, so derived scenes can record a different play stat.
	/// </summary>
	protected virtual void RecordGamePlayed()
	{
		AccountManager.Instance.SaveData.SetStat("UC_Play", 1);
		Grid.achievementReporter.CheckStat("UC_Play");
	}

	public void Move()
	{
		GameObject coinBanner = Instantiate(coinBannerPrefab);
		coinBanner.GetComponent<CoinBanner>().SpendAt(transform, coinBannerSpendTarget, moveCost);
		coinBanner.GetComponent<CoinBanner>().Resize(36);
		coinBanner.transform.localRotation = Quaternion.identity;
		Grid.coinManager.UseCoin(moveCost);
		coinsSpent += moveCost;
	}

	public void OnUsePowerup(CranePowerup powerup)
	{
		// This only handles empty stock by showing the warning; the actual effect goes through
		// UsePowerup.
		if (!powerup.HasStock())
		{
			ShowNoPowerupsWarning(powerup.powerupType);
		}
	}

	public void UsePowerup(PowerupType type)
	{
		AccountManager.Instance.SaveData.IncrementStat("Powerup_Used", 1);
		Grid.achievementReporter.CheckStat("Powerup_Used");

		// Instaprize and bomb disable both the crane button and the menu until DidUseInstaprize or
		// BombDidExplode restores them. Magnet closes the menu but keeps the crane button enabled,
		// so the player can still grab.
		if (type == PowerupType.UC_InstaPrize)
		{
			AccountManager.Instance.SaveData.IncrementStat("UC_InstaPrize_Used", 1);
			Grid.achievementReporter.CheckStat("UC_InstaPrize_Used");

			instaprize.EnablePowerup(true);
			ActivatePowerupMenu(false);
			EnableCraneButton(false);
		}
		else if (type == PowerupType.UC_Magnet)
		{
			AccountManager.Instance.SaveData.IncrementStat("UC_Magnet_Used", 1);
			Grid.achievementReporter.CheckStat("UC_Magnet_Used");
			
			craneMachine.UseMagnet(true);

			ActivatePowerupMenu(false);
			EnableCraneButton(true);
		}
		else if (type == PowerupType.UC_Bomb)
		{
			AccountManager.Instance.SaveData.IncrementStat("UC_Bomb_Used", 1);
			Grid.achievementReporter.CheckStat("UC_Bomb_Used");
			
			DropBomb();

			ActivatePowerupMenu(false);
			EnableCraneButton(false);
		}

		// Using a powerup counts as starting the game, so the first use also records a play.
		StartGame();
	}

	public void DidUseInstaprize()
	{
		EnableCraneButton(true);
		ActivatePowerupMenu(true);
	}

	void BombDidExplode()
	{
		EnableCraneButton(true);
		ActivatePowerupMenu(true);
	}

	void DropBomb()
	{
		Vector3 spawnLocation = craneSpawner.RandomPoint ();
		GameObject bomb = Instantiate (bombPrefab);
		bomb.transform.position = spawnLocation;
		// Waits the bomb's startTime plus one second: with a startTime of 2, the controls return
		// after 3 seconds.
		StartCoroutine (BombWaitForRoutine(bomb.GetComponent<Bomb>().startTime + 1));
	}

	IEnumerator BombWaitForRoutine (float duration) {
		yield return new WaitForSeconds (duration);
		BombDidExplode ();
	}

	public void EarnCoins(int coinCount)
	{
		Grid.coinManager.AddCoin(coinCount);
		coinsEarned += coinCount;
	}

	//ICollectArea
	public void DidCollectItem(CraneItem item)
	{
		//remove object from the machine list
		craneSpawner.DidCollect(item.gameObject);
		GameObject earnEffect = Instantiate (earnPrefab);
		earnEffect.transform.position = earnPosition.position;
		//Destroy item gameobject
		Destroy(item.gameObject);

        if (item.isPrize)
        {
			ShowPrizeEffect();

			// Destroy is deferred until the end of the frame, so item.transform is still readable
			// here.
			if (AccountManager.Instance.SaveData.HasCollectedPrize(item.key))
			{
				// A duplicate prize pays duplicatePrizeReward in coins and plays the
				// currency-spawn effect, but CollectPrize still runs either way.
				int coinReward = Grid.rewardsManager.duplicatePrizeReward;

				PACurrencySpawner.Instance.SpawnDaily (
					item.transform.position,
					Grid.coinManager.Coins,
					new CurrencyValueCount(5, 1.0f),
					"coins");

				Grid.coinManager.AddCoin (coinReward, false);

				coinsEarned += coinReward;
			}

			CollectPrize(item);
        }
        else
        {
			int coinValue = item.coinValue;

			// Items with zero or negative value give no banner and no coins, but the key-based
			// stats below still count.
			if (coinValue > 0)
			{
				ShowEarnEffect(coinValue, transform);
				Grid.coinManager.AddCoin(coinValue);

				coinsEarned += coinValue;
			}

			if (item.key == "CoinCoinMoon")
			{
				AccountManager.Instance.SaveData.IncrementStat("UC_Asteroid", 1);
				Grid.achievementReporter.CheckStat("UC_Asteroid");
			} 
			else if (item.key == "SushiCoin")
			{
				AccountManager.Instance.SaveData.IncrementStat("OC_SushiCoin", 1);
				Grid.achievementReporter.CheckStat("OC_SushiCoin");
			}
        }    		
    }

	/// <summary>
	/// Virtual, so derived scenes can route prizes differently while keeping the prizesCollected
	/// count.
	/// </summary>
	protected virtual void CollectPrize(CraneItem item)
	{
		Grid.prizeManager.CollectPrize(item.key, "ufo_catcher");
		prizesCollected++;
	}

	public void ShowParticle()
	{
		GameObject particle = Instantiate(collectedEffect);
		particle.transform.position = collectedPoint.position;
		particle.transform.rotation = collectedPoint.rotation;
		// Parented to collectedPoint, so the effect follows it, unlike ShowPrizeEffect, which uses
		// the UI canvas.
		particle.transform.SetParent(collectedPoint.transform);
	}

	void ShowEarnEffect(int value, Transform parent)
	{
		GameObject coinBanner = Instantiate(coinBannerPrefab);
		CoinBanner banner = coinBanner.GetComponent<CoinBanner>();
		banner.Resize(128);
		banner.EarnBigAt(parent, collectedPoint.transform, value);	
		banner.transform.localRotation = Quaternion.identity;
	}

	void ShowPrizeEffect()
	{
		GameObject particle = Instantiate(collectedEffect);
		particle.transform.position = collectedPoint.position;
		// Passing false keeps local values, so the position assigned above becomes the local
		// position under uiCanvas.
		particle.transform.SetParent(uiCanvas, false);
	}

	public void ClearData()
	{
	}

	public void ClaimItems(List<CraneItem> items)
	{
		// Each non-null item is claimed on its own, but coins are paid in one total. Items worth 3
		// and 7 show a single banner of 10. An empty list still shows a banner of 0 and plays the
		// sound.
		int coinValue = 0;
		foreach (CraneItem item in items) {
			if (item != null) {
				ClaimCoins(item);
				coinValue += item.coinValue;
			}
		}
		ShowEarnEffect(coinValue, transform);
		EarnCoins(coinValue);

		Grid.soundManager.PlaySingleAtPoint("uc_meteor_coin", collectedPoint.transform.position);
	}

	void ClaimCoins(CraneItem item)
	{
		//remove object from the machine list
		craneSpawner.DidCollect(item.gameObject);
		//Destroy item gameobject
		Destroy(item.gameObject);


		GameObject particle = Instantiate(coinParticleEffect);
		// Reading the transform after Destroy works because destruction waits until the end of the
		// frame.
		particle.transform.position = item.transform.position;

		if (item.key == "CoinCoinMoon")
		{
			AccountManager.Instance.SaveData.IncrementStat("UC_Asteroid", 1);
			Grid.achievementReporter.CheckStat("UC_Asteroid");
		}
		else if (item.key == "SushiCoin")
		{
			AccountManager.Instance.SaveData.IncrementStat("OC_SushiCoin", 1);
			Grid.achievementReporter.CheckStat("OC_SushiCoin");
		}
	}

	public bool CanUseButton () 
	{ 
		return button.Interactable;
	}

	public void DidOpenPowerup()
	{
		bool isOpen = powerupMenu.IsOpen();

		// The crane button is disabled while the powerup menu is open, and re-enabled when it
		// closes.
		if (isOpen)
		{
			EnableCraneButton(false);
		} else
		{
			EnableCraneButton(true);
		}
	}

	public void EnableCraneButton(bool isEnabled)
	{
		button.EnableButton(isEnabled);
	}

	public void ActivatePowerupMenu(bool isEnabled)
	{
		// Disabling also blocks reopening through canOpen and closes a menu that is already open.
		powerupMenu.canOpen = isEnabled;
		if (!isEnabled) {
			powerupMenu.ClosePowerup();
		}
		powerupMenu.EnableButton(isEnabled);
	}

	public void UpdatePhase (CraneButton.CraneButtonState phase) {
		button.SetButtonState (phase);
	}


	public void ShowNoPowerupsWarning(PowerupType powerupType)
	{
			// The matching modal group is told which powerup ran out before the shared
			// NoPowerupsWarning modal is shown.
			NoPowerUpWarningModalGroup noPowerUpModalGroup = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.NoPowerupsWarning);
			noPowerUpModalGroup.SetPowerupType(powerupType);
			Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
	}


    public void ShowNoCoinsWarning()
    {
		Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
    }

	protected override int GetCoinsEarned()
	{
		return coinsEarned;
	}

    protected override int GetCoinsSpent()
	{
		return coinsSpent;
	}

    protected override int GetPrizesCollected()
	{
		return prizesCollected;
	}
}

/// <summary>
/// Holds a pair of transforms named min and max spawn. Serializable, so Unity can edit and store it
/// as a field.
/// </summary>
[System.Serializable]
public class SpawnArea {
	public Transform minSpawn;
	public Transform maxSpawn;
}
