/*
 * Mirrors a StockCounter on coin icons: using stock hides the icon at the counter's current index,
 * and restocking shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer {
	public class CoinDropCounter : MonoBehaviour, IStockCounter {
		StockCounter stockCounter;
		public Image[] coinImages;

		void Start() {
			stockCounter = GetComponent<StockCounter>();
			stockCounter.stockCounterDelegate = this;
		}

		public void OnUseStock() {
			coinImages[stockCounter.Counter].enabled = false;
		}

		public void OnRestock() {
			coinImages[stockCounter.Counter].enabled = true;
		}
	}
}
