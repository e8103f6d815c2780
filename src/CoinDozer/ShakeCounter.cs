/*
 * Registers itself as the delegate of the StockCounter on the same object; its use and restock
 * callbacks have no body.
 */
using UnityEngine;

namespace CoinDozer
{
    public class ShakeCounter : MonoBehaviour, IStockCounter
    {
        public int shakeCount = 3;
        /// <summary>
        /// Not used.
        /// </summary>
        private int shakeCounter;
        private StockCounter stockCounter;

        void Start ()
        {
            // A StockCounter must sit on the same GameObject, or the next line fails.
            stockCounter = GetComponent<StockCounter>();
            stockCounter.stockCounterDelegate = this;
        }

        public void OnUseStock ()
        {
        }

        public void OnRestock ()
        {
        }
    }
}
