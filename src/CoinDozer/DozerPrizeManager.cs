/*
 * Turns collected coin value into prize drops. After scoreBeforeFirstPrizeSpawn it drops one
 * prize, then one per scoreBeforePrizeSpawn. At most prizeCountLimit prizes wait on the board, and
 * collecting a prize frees a slot.
 */
using UnityEngine;

namespace CoinDozer {
	public class DozerPrizeManager : MonoBehaviour {
		public IPrizeManager prizeManagerDelegate;

		int trackedScore;
		bool hasSpawnedFirstPrize;
		int prizeSpawnCount;

		public int scoreBeforeFirstPrizeSpawn = 10;
		public int scoreBeforePrizeSpawn = 20;
		public int prizeCountLimit = 3;

		void AddScore(int score) {
			trackedScore += score;

			if (!CanSpawnPrize()) {
				return;
			}

			if (!hasSpawnedFirstPrize && trackedScore >= scoreBeforeFirstPrizeSpawn) {
				SpawnPrize(scoreBeforeFirstPrizeSpawn, 1);
				hasSpawnedFirstPrize = true;
			}

			if (trackedScore >= scoreBeforePrizeSpawn) {
				int count = trackedScore / scoreBeforePrizeSpawn;
				// With the defaults, going from 0 to 35 in one call drops the first prize (25
				// left), then one more (5 left).
				count = Mathf.Clamp(count, 1, prizeCountLimit-prizeSpawnCount);
				SpawnPrize(scoreBeforePrizeSpawn, count);
			}
		}

		bool CanSpawnPrize() {
			return prizeSpawnCount < prizeCountLimit;
		}

		void SpawnPrize(int scoreThreshold, int qty) {
			if (prizeManagerDelegate != null) {
				prizeSpawnCount += qty;
				prizeManagerDelegate.SpawnPrize(qty);
			}
			// Score is spent even when no delegate is set.
			trackedScore -= scoreThreshold*qty;
		}

		public void OnCollectItem(BaseItem item) {
			DozerItem dozerItem = item.GetComponent<DozerItem>();

			if (item.isPrize) {
				prizeSpawnCount--;
			} else if (dozerItem != null) {
				AddScore(item.GetValue());
			}
		}
	}
}
