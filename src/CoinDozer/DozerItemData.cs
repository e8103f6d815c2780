/*
 * Holds the item list and makes weighted random picks from it. RecalculateTotal caches the sum of
 * all chances and the sum of prize chances, and RandomItem and RandomPrize draw within these
 * totals. It must run again after the list or any chance changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer {
	[CreateAssetMenu]
	public class DozerItemData : ScriptableObject {
		public List<PrizeItem> itemList;
		public bool isLoaded;

		// For easy finds.
		public int totalChance;
		public int totalPrizeChance;

		public PrizeItem RandomItem() {
			// With chances 3 and 2 (total 5), pos 0 to 2 picks the first item and 3 to 4 the second;
			// zero-chance items are skipped.
			int pos = Random.Range(0, totalChance);
			for (int i = 0; i < itemList.Count; i++) {
				PrizeItem prizeItem = itemList[i];
				pos -= prizeItem.chance;
				if (prizeItem.chance > 0 && pos < 0) {
					return prizeItem;
				}
			}
			// Reached only when the draw outruns the list's chances, such as with stale totals.
			return null;
		}

		public PrizeItem RandomPrize() {
			// Only prize items use up the draw, so the range must be totalPrizeChance rather than
			// totalChance.
			int pos = Random.Range(0, totalPrizeChance);
			for (int i = 0; i < itemList.Count; i++) {
				PrizeItem prizeItem = itemList[i];
				if (prizeItem.isPrize) {
					pos -= prizeItem.chance;
					if (prizeItem.chance > 0 && pos < 0) {
						return prizeItem;
					}
				}
			}
			return null;
		}

		public GameObject PrizeForKey(string key) {
			foreach (PrizeItem item in itemList) {
				if (item.key == key) {
					return item.itemObject.gameObject;
				}
			}
			return null;
		}

		public void RecalculateTotal() {
			totalChance = 0;
			for (int i = 0; i < itemList.Count; i++) {
				totalChance += itemList[i].chance;
			}

			totalPrizeChance = 0;
			for (int i = 0; i < itemList.Count; i++) {
				if (itemList[i].isPrize) {
					totalPrizeChance += itemList[i].chance;
				}
			}
		}
	}
}
