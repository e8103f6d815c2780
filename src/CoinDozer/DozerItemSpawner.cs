/*
 * Spawns prizes and the giant coin under itemParent at random points in the spawner's local
 * bounds, converted to world space. Each spawned object gets a DozerItem copied from its matching
 * item entry. As IPrizeManager, it receives the prize counts decided by a DozerPrizeManager on the
 * same object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer {
	public class DozerItemSpawner : ItemSpawner, IPrizeManager {
		private DozerPrizeManager prizeManager;
		public PrizeItemData itemData;

		void Start() {
			prizeManager = GetComponent<DozerPrizeManager>();
			if (prizeManager != null) {
				// Without a DozerPrizeManager alongside, prizes spawn only when asked for
				// directly.
				prizeManager.prizeManagerDelegate = this;
			}
		}

		public void SpawnPrize(int qty) {
			Vector3 position = RandomVectorBetween (spawnMinPosition, spawnMaxPosition);
			Vector3 rotation = RandomVectorBetween (spawnMinRotation, spawnMaxRotation);
			SpawnPrizeAt(qty, this.transform.TransformPoint(position), rotation, itemParent.transform);
		}

		public void SpawnPrizeAt(int qty, Vector3 position, Vector3 rotation, Transform parent) {
			List<PrizeItem> prizeItems = itemData.itemList.FindAll(x => x.isPrize == true);
			for (int i = 0; i < qty; i++) {
				// Every prize entry is equally likely; chance values are not used here.
				int itemIndex = Random.Range (0, prizeItems.Count);
				GameObject prize = GameObject.Instantiate(prizeItems [itemIndex].itemObject.gameObject);
				Renderer renderer = prize.GetComponent<Renderer> ();
				// position keeps its change between iterations, so each prize sits half its height
				// above the last. Three prizes 0.4 high go at y+0.2, y+0.4 and y+0.6. A Renderer
				// is expected on the prefab's root.
				position.Set (position.x, position.y + renderer.bounds.size.y / 2, position.z);
				prize.transform.position = position;
				// A zero rotation keeps the prefab's own rotation.
				if (rotation != Vector3.zero) {
					prize.transform.rotation = Quaternion.Euler(rotation);
				}
				prize.transform.SetParent (parent);
				DozerItem dozerItem = prize.AddComponent<DozerItem> ();
				dozerItem.key = prizeItems [itemIndex].key;
				dozerItem.isPrize = prizeItems [itemIndex].isPrize;
				dozerItem.value = prizeItems [itemIndex].value;
			}
		}

		public void SpawnGiantCoin() {
			PrizeItem giantCoinPrizeItem = itemData.itemList.Find(x => x.key == "GiantCoin");
			Vector3 position = RandomVectorBetween (spawnMinPosition, spawnMaxPosition);
			GameObject giantCoin = GameObject.Instantiate(giantCoinPrizeItem.itemObject.gameObject);
			giantCoin.transform.position = this.transform.TransformPoint(position);
			giantCoin.transform.rotation = Quaternion.identity;
			giantCoin.transform.SetParent (itemParent.transform);
			DozerItem dozerItem = giantCoin.AddComponent<DozerItem> ();
			dozerItem.key = giantCoinPrizeItem.key;
			dozerItem.value = giantCoinPrizeItem.value;
			AudioSource audioSource = giantCoin.GetComponent<AudioSource>();

			if (audioSource != null) {
				Grid.soundManager.PlaySingle(audioSource, "cp_bigcoin_spawn", 1f, false);
			}
		}
	}
}
