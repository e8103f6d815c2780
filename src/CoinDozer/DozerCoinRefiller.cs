/*
 * Keeps the dozer supplied with coins. It counts coins through the DozerCoinAdded and
 * DozerCoinRemoved signals. When a removal leaves the count at or below minimumCoinCount, it
 * spawns spawnCount coins, one every spawnInterval seconds, at random points between the spawn
 * bounds.
 */
using UnityEngine;
using System.Collections;
using Signals;

namespace CoinDozer {
	public class DozerCoinRefiller : ItemSpawner {
		[SerializeField]
		int minimumCoinCount;
		[SerializeField]
		int spawnCount;
		[SerializeField]
		float spawnInterval;
		[SerializeField]
		PrizeItemData coinDozerItemData;
		PrizeItem coinData;

		[SerializeField]
		int currentCoinCount;
		/// <summary>
		/// True while a refill runs, so further removals can't start a second one.
		/// </summary>
		bool spawning;

		void Start() {
			coinData = coinDozerItemData.itemList.Find(x => x.key == "Coin");
			SignalManager.Instance.Register("DozerCoinAdded", OnCoinAdded);
			SignalManager.Instance.Register("DozerCoinRemoved", OnCoinRemoved);
		}

		void OnDestroy() {
			SignalManager.Instance.Clear("DozerCoinAdded");
			SignalManager.Instance.Clear("DozerCoinRemoved");
		}

		IEnumerator RefillCoins() {
			for (int i = 0; i < spawnCount; i++) {
				yield return new WaitForSeconds(spawnInterval);
				SpawnCoin(RandomVectorBetween(spawnMinPosition, spawnMaxPosition));
			}
			spawning = false;
		}

		void SpawnCoin(Vector3 position) {
			GameObject coin = GameObject.Instantiate(coinData.itemObject.gameObject);
			coin.transform.position = this.transform.TransformPoint(position);
			coin.transform.rotation = Quaternion.identity; // should always start straight.
			coin.transform.SetParent(itemParent.transform);
			DozerItem dozerItem = coin.AddComponent<DozerItem>();
			dozerItem.key = coinData.key;
			dozerItem.value = coinData.value;
		}

		public void OnCoinAdded() {
			currentCoinCount++;
		}

		public void OnCoinRemoved() {
			currentCoinCount--;
			// With minimumCoinCount 20, the removal that brings the count to 20 starts a refill; a
			// removal during that refill starts nothing.
			if (!spawning && currentCoinCount <= minimumCoinCount) {
				spawning = true;
				StartCoroutine(RefillCoins());
			}
		}
	}
}
