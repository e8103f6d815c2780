/*
 * Tracks a stock that refills one unit at a time. Each use takes one unit and starts a coroutine
 * that returns it after restockTimer seconds. An optional delegate is told of each use and each
 * restock.
 */
using UnityEngine;
using System.Collections;

namespace CoinDozer
{
    public class StockCounter : MonoBehaviour
    {
        public IStockCounter stockCounterDelegate;
        public int stockCount = 3;
        public float restockTimer = 2f;

        private int counter;

        public int Counter
        {
            get { return counter; }
        }

        void Start ()
        {
            // The counter is only filled here, so Counter reads 0 until Start has run.
            counter = stockCount;
        }

        public void UseStock ()
        {
            // CanUseStock is a separate check; nothing here keeps the count from going below zero.
            counter--;
            if (stockCounterDelegate != null) {
                stockCounterDelegate.OnUseStock();
            }

            StartCoroutine(Restock());
        }

        public bool CanUseStock ()
        {
            return counter > 0;
        }

        private IEnumerator Restock ()
        {
            // With stockCount 3 and restockTimer 2, three quick uses leave 0, and each unit
            // returns 2 seconds after its own use.
            yield return new WaitForSeconds(restockTimer);
            if (stockCounterDelegate != null) {
                stockCounterDelegate.OnRestock();
            }
            counter++;
        }
    }
}
