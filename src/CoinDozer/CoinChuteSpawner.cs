/*
 * Queues coins and drops them from the chute one at a time. Each SpawnCoin call adds one to a
 * pending count and starts a single draining coroutine if none is running. After each delay the
 * coroutine clones the coin prefab under itemParent, attaches a DozerItem with the coin's key and
 * value, and pushes it down the chute.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Recycler;

namespace CoinDozer
{
    public class CoinChuteSpawner : MonoBehaviour
    {
        public PrizeItemData coinDozerItemData;
        private PrizeItem coinData;

        public GameObject chuteObject;
        public Transform itemParent;
        public float coinChuteDelay = 0.5f;
        public float coinChuteInitialForce = 2f;

        public float coinAngle = 120;
        public int toSpawn;

        protected Coroutine routine;

        void Start()
        {
            // Find returns null when no item has the key "Coin", and spawning would then fail when
            // it reads coinData.
            coinData = coinDozerItemData.itemList.Find(x => x.key == "Coin");
        }

        public void SpawnCoin()
        {
            toSpawn++;

            // Calls made while a coroutine is running only raise toSpawn; the running loop picks
            // them up.
            if (routine == null)
            {
                routine = StartCoroutine(SpawnCoin(coinChuteDelay));
            }
        }

        protected virtual IEnumerator SpawnCoin(float delay)
        {
            while (toSpawn > 0)
            {
                // The delay comes before each coin, so three queued coins with a 0.5 s delay
                // appear at about 0.5, 1.0 and 1.5 s.
                yield return new WaitForSeconds(delay);
                
                // spawn coin
                GameObject coinSpawn = Instantiate(coinData.itemObject.gameObject, transform.position, Quaternion.AngleAxis(coinAngle, Vector3.right));
                coinSpawn.transform.SetParent(itemParent);
                
                DozerItem dozerItem = coinSpawn.AddComponent<DozerItem>();
                dozerItem.key = coinData.key;
                dozerItem.value = coinData.value;
                
                // apply force 
                Rigidbody rigidBody = coinSpawn.GetComponent<Rigidbody>();
                // The impulse is applied opposite to the chute's up axis.
                rigidBody.AddForce(-chuteObject.transform.up * coinChuteInitialForce, ForceMode.Impulse);

                toSpawn--;
            }
            // Clearing routine lets the next SpawnCoin start a fresh coroutine.
            routine = null;
        }
    }
}
