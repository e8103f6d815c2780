using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer
{
	/// <summary>
	/// Lays the coin pusher's bed. Spawn() lays the default one: coinCount coins and prizeCount
	/// prizes at random points of the spawn area. Spawn(savedItems) rebuilds a saved one, the value
	/// and kind of each item looked up by its key. Either clears the bed first.
	/// </summary>
	public class InitSpawner : ItemSpawner
	{
		public PrizeItemData itemData;
		public int coinCount = 30;
		public int prizeCount = 2;

		public void Spawn()
		{
			Clear();
			PrizeItem coin = itemData.itemList.Find(x => x.key == "Coin");
			List<PrizeItem> prizes = itemData.itemList.FindAll(x => x.isPrize);
			for (int i = 0; i < coinCount; i++)
			{
				SpawnItem(coin, transform.TransformPoint(RandomVectorBetween(spawnMinPosition, spawnMaxPosition)), Quaternion.identity);
			}
			for (int i = 0; i < prizeCount; i++)
			{
				SpawnItem(prizes[i % prizes.Count], transform.TransformPoint(RandomVectorBetween(spawnMinPosition, spawnMaxPosition)), Quaternion.identity);
			}
		}

		public void Spawn(List<ItemSpawnData> savedItems)
		{
			Clear();
			foreach (ItemSpawnData data in savedItems)
			{
				PrizeItem item = itemData.itemList.Find(x => x.key == data.key);
				if (item != null)
				{
					SpawnItem(item, data.position, data.rotation);
				}
			}
		}

		void Clear()
		{
			foreach (Transform item in itemParent.transform)
			{
				Destroy(item.gameObject);
			}
		}

		void SpawnItem(PrizeItem item, Vector3 position, Quaternion rotation)
		{
			GameObject spawned = Instantiate(item.itemObject.gameObject, position, rotation);
			spawned.name = item.key;
			spawned.transform.SetParent(itemParent.transform);
			DozerItem dozerItem = spawned.AddComponent<DozerItem>();
			dozerItem.key = item.key;
			dozerItem.value = item.value;
			dozerItem.isPrize = item.isPrize;
		}
	}
}
