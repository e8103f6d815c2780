/*
 * Runs a coin dozer session. It makes itself the delegate of the collector, machine and powerups,
 * restores saved items and lerp time, and charges one coin per drop. It credits coins or prizes
 * when items are collected and feeds stats to the achievement reporter. A powerup goes out through
 * UsePowerup, which calls the powerup's Use, which calls back OnUsePowerup to trigger the machine.
 * The session totals are reported to the base scene through the GetCoins and GetPrizes overrides.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer {
	public class CoinDozerManager : PAGameScene, ICollectArea<DozerItem>, IDropCoin, ICoinDozerPowerup {
		public GameObject cheatPanel;
		public CoinDozerCollector coinCollector;
		public StockCounter coinDropCounter;
		public CoinDozerMachine coinDozerMachine;
		public DozerPrizeManager prizeManager;
		public InitSpawner initialCoinSpawner;
		public CoinDozerPowerup[] powerups;
		public AudioClip[] dropPrizeClips;
		public GameCamera gameCamera;
		public PointsHandler pointsHandler;
		public GameObject prizeEffectPrefab;
		public Transform spawnPoint;
		public GameObject coinBannerPrefab;
		public Transform coinTransfer;
		public RectTransform bannerParent;
		public Transform minimumHeight;
		public GameObject earnPrefab;
		public Transform uiCanvas;
		public CountdownTimer simultaneousCounter;
		/// <summary>
		/// Coins collected since the simultaneous timer last started; see CheckSimultaneousCoins.
		/// </summary>
		int simultaneousCoinCount;
		/// <summary>
		/// Session totals, never reset in this class, returned by the overrides at its end.
		/// </summary>
		int coinsSpent;
		int coinsEarned;
		int prizesCollected;

		void Start() {
		
			// Delegates are set before InitGameParameters spawns any items.
			coinCollector.collectDelegate = this;
			coinDozerMachine.dropCoinDelegate = this;
			InitGameParameters();
		}

		void InitGameParameters() {
			InitPowerups();
			SpawnInitial();
			// Without save data, neither saved items nor saved lerp time are restored.
			if (AccountManager.Instance.SaveData != null) {
				coinDozerMachine.SetInitialTime(AccountManager.Instance.SaveData.LerpTime);
			}
		}

		void InitPowerups() {
			for (int i = 0; i < powerups.Length; i++) {
				powerups[i].powerupDelegate = this;
			}
		}

		protected override void InitGameScene () {
			base.InitGameScene();

			EventManager.Instance.AddListener<OnDropGiantCoinEvent>(OnDropGiantCoin);
			// Gravity is a global physics setting, so it is set to the standard value on each
			// scene start.
			Physics.gravity = new Vector3(0, -9.81f, 0f);
		}

		void OnDestroy() {
			EventManager.Instance.RemoveListener<OnDropGiantCoinEvent>(OnDropGiantCoin);
		}
		
		void OnDropGiantCoin(OnDropGiantCoinEvent onDropGiantCoinEvent) {
			gameCamera.ShakeCamera(0.2f, 0.015f);
		}

		public void SpawnInitial() {
			if (AccountManager.Instance.SaveData == null) {
				return;
			}
			// Saved items are respawned as stored; an empty list falls back to the default layout.
			if (AccountManager.Instance.SaveData.CoinDozerItems.Count > 0) {
				initialCoinSpawner.Spawn(AccountManager.Instance.SaveData.CoinDozerItems);
			} else {
				initialCoinSpawner.Spawn();
			}
		}

		protected override List<BaseItem> GetMachineItems() {
			List<BaseItem> machineItems = new List<BaseItem>();
			Transform machineTransform = coinDozerMachine.items.transform;
			// Only direct children of items are read, and children without a DozerItem are
			// skipped.
			for (int i = 0; i < coinDozerMachine.items.transform.childCount; i++) {
				DozerItem item = machineTransform.GetChild(i).GetComponent<DozerItem>();
				if (item != null) {
					machineItems.Add(item);
				}
			}
			return machineItems;
		}

		protected override void CollectData() {
			base.CollectData();
			// Stores the swiper's lerp time, which InitGameParameters hands back to SetInitialTime
			// next session.
			AccountManager.Instance.SaveData.LerpTime = coinDozerMachine.GetLerpTime();

		}

		public void ClearData() {

		}

		public void ResetMachine() {
			initialCoinSpawner.Spawn();
		}

		// IDropCoin
		public bool CanDropCoin() {
			// A drop needs at least one coin and, when a stock counter is set, stock left. The
			// warning shows only for missing coins, not for empty stock.
			bool canDrop = Grid.coinManager.Coins > 0;

			if (!canDrop) {
				ShowNoCoinsWarning();
			}

			// restock
			if (coinDropCounter != null) {
				canDrop = canDrop && coinDropCounter.CanUseStock();
			}
			return canDrop;
		}

		public void DidDropCoin() {
			// Each drop costs one coin, plus one unit of stock when a counter is set.
			int coinsToUse = 1;
			if (coinDropCounter != null) {
				coinDropCounter.UseStock();
			}

			Grid.coinManager.UseCoin(coinsToUse);
			coinsSpent += coinsToUse;

			AccountManager.Instance.SaveData.SetStat("CP_Play", 1);
			Grid.achievementReporter.CheckStat("CP_Play");
		}

		void CheckSimultaneousCoins() {
			if (simultaneousCounter == null) {
				return;
			}

			// The first coin while the timer is stopped zeroes the count and starts a window, and
			// each later coin in that window adds one. So the stat is set when the eleventh coin
			// lands before the timer ends.
			if (simultaneousCounter.IsRunning) {
				simultaneousCoinCount++;
				if (simultaneousCoinCount == 10) {
					AccountManager.Instance.SaveData.SetStat("CP_Coins_Simultaneous", 1);
					Grid.achievementReporter.CheckStat("CP_Coins_Simultaneous");
				}
			} else {
				simultaneousCoinCount = 0;
				simultaneousCounter.ResetTimer();
				simultaneousCounter.StartTimer();
			}
		}

		// ICollectArea<DozerItem>
		public void DidCollectItem(DozerItem item) {
			// The prize manager sees the item before anything else. Destroy takes effect at frame
			// end, so the item's fields stay readable below.
			prizeManager.OnCollectItem(item);
			Destroy(item.gameObject);
			int prizeValue = 0;
			if (item.isPrize) {
				ShowPrizeEffect();
				GameObject.Instantiate(earnPrefab);
				// A prize already owned also pays duplicatePrizeReward coins; either way it is
				// recorded as collected below.
				if (AccountManager.Instance.SaveData.HasCollectedPrize(item.key)) {
					int prizeReward = Grid.rewardsManager.duplicatePrizeReward;
					// currency spawner
					PACurrencySpawner.Instance.SpawnDaily(
						item.transform.position,
						Grid.coinManager.Coins,
						new CurrencyValueCount(5, 1f),
						"coins",
						0);

					prizeValue = prizeReward;
					Grid.coinManager.AddCoin(prizeReward, false);
					coinsEarned += prizeReward;
				}
				Grid.prizeManager.CollectPrize(item.key, "mayan_coin_pusher");
				prizesCollected++;
			} else {
				int value = item.value;
				// Items with no value give no credit, no banner and no simultaneous count.
				if (value > 0) {
					ShowEarnEffect(value, item.transform);
					prizeValue = value;

					Grid.coinManager.AddCoin(value, true);
					coinsEarned += value;

					CheckSimultaneousCoins();
				}
			}



			if (item.key == "GiantCoin") {
				AccountManager.Instance.SaveData.IncrementStat("CP_Giant_Coins_Earned", 1);
				Grid.achievementReporter.CheckStat("CP_Giant_Coins_Earned");
			}
			// Added for every collected item, using its value.
			AccountManager.Instance.SaveData.IncrementStat("CP_Coins_Earned", item.value);
			Grid.achievementReporter.CheckStat("CP_Coins_Earned");
		}

		void ShowEarnEffect(int value, Transform itemTransform) {
			GameObject coinBanner = GameObject.Instantiate(coinBannerPrefab);

			Vector3 position = itemTransform.position;
			// The banner keeps the item's x, sits at minimumHeight's y and never goes past its z.
			// An item at z 3 with minimumHeight at z 1.5 shows its banner at z 1.5.
			position.y = minimumHeight.position.y;
			position.z = Mathf.Min(minimumHeight.position.z, itemTransform.position.z);
			CoinBanner banner = coinBanner.GetComponent<CoinBanner>();
			banner.EarnBigAt(bannerParent, position, Quaternion.identity, Vector3.one, value);
			coinBanner.transform.localRotation = Quaternion.identity;
		}

		void ShowPrizeEffect() {
			GameObject prizeEffect = GameObject.Instantiate(prizeEffectPrefab);
			prizeEffect.transform.position = spawnPoint.position;
			// Passing false keeps spawnPoint's world position as the local offset under the
			// canvas.
			prizeEffect.transform.SetParent(uiCanvas, false);
		}

		public void ToggleCheatPanel() {
			// The panel can only be toggled in debug builds.
			if (Debug.isDebugBuild) {
				cheatPanel.SetActive(!cheatPanel.activeSelf);
			}
		}

		public void UsePowerup(CoinDozerPowerup powerup) {
			// Checks run in this order: disabled since last use, refused by the machine, then out
			// of stock. Only missing stock shows a warning.
			if (powerup.IsOnCooldown()) {
				return;
			}

			if (!coinDozerMachine.CanUsePowerup(powerup)) {
				return;
			}

			if (powerup.HasStock()) {
				// Use calls back OnUsePowerup, which triggers the machine effect.
				powerup.Use(1);
				AccountManager.Instance.SaveData.IncrementStat("Powerup_Used", 1);
				Grid.achievementReporter.CheckStat("Powerup_Used");
				switch(powerup.powerupType) {
					case PowerupType.CP_CoinWall:
						AccountManager.Instance.SaveData.IncrementStat("CP_CoinWall_Used", 1);
						Grid.achievementReporter.CheckStat("CP_CoinWall_Used");
						break;
					case PowerupType.CP_Bonus:
						AccountManager.Instance.SaveData.IncrementStat("CP_Bonus_Used", 1);
						Grid.achievementReporter.CheckStat("CP_Bonus_Used");
						break;
					case PowerupType.CP_Shake:
						AccountManager.Instance.SaveData.IncrementStat("CP_Shake_Used", 1);
						Grid.achievementReporter.CheckStat("CP_Shake_Used");
						break;
					case PowerupType.CP_GiantCoin:
						AccountManager.Instance.SaveData.IncrementStat("CP_GiantCoin_Used", 1);
						Grid.achievementReporter.CheckStat("CP_GiantCoin_Used");
						break;
				}
			} else {
				ShowNoPowerupsWarning(powerup.powerupType);
			}
		}

		public void OnUsePowerup(CoinDozerPowerup powerup) {
			switch(powerup.powerupType) {
				case PowerupType.CP_CoinWall:
					coinDozerMachine.ActivateSideWalls();
					break;
				case PowerupType.CP_Bonus:
					coinDozerMachine.ActivateDividers();
					break;
				case PowerupType.CP_Shake:
					gameCamera.ShakeCamera(0.2f, 0.015f);
					coinDozerMachine.ShakeMachine();
					break;
				case PowerupType.CP_GiantCoin:
					coinDozerMachine.SpawnGiantCoin();
					break;
			}
		}

		public void ShowNoCoinsWarning() {
			Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
		}

		public void ShowNoPowerupsWarning(PowerupType powerupType) {
			// The modal group is looked up and cast so it knows which powerup ran out before it
			// opens.
			NoPowerUpWarningModalGroup modal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(matching => matching.groupType == ModalGroupType.NoPowerupsWarning);
			modal.SetPowerupType(powerupType);
			Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
		}

		protected override int GetCoinsEarned () {
			return coinsEarned;
		}

		protected override int GetCoinsSpent ()	{
			return coinsSpent;
		}

		protected override int GetPrizesCollected () {
			return prizesCollected;
		}

		
	}
}
