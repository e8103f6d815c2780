using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills a crane with items: the saved ones when there are any, else initialCount new ones, taking
/// the prefabs in turn, at random points of the spawn area.
/// </summary>
public class CraneSpawner : MonoBehaviour
{
	public List<CraneItem> itemPrefabs;
	public int initialCount = 10;
	public SpawnArea spawnArea;
	public Transform itemParent;
	public List<GameObject> items = new List<GameObject>();

	void Start()
	{
		if (items.Count == 0)
		{
			for (int i = 0; i < initialCount; i++)
			{
				CraneItem prefab = itemPrefabs[i % itemPrefabs.Count];
				Spawn(prefab, RandomPoint(), Quaternion.Euler(prefab.spawnRotation));
			}
		}
	}

	public void SpawnInitial(List<ItemSpawnData> savedItems)
	{
		foreach (GameObject item in items)
		{
			Destroy(item);
		}
		items.Clear();
		foreach (ItemSpawnData data in savedItems)
		{
			CraneItem prefab = itemPrefabs.Find(x => x.key == data.key);
			if (prefab != null)
			{
				Spawn(prefab, data.position, data.rotation);
			}
		}
	}

	void Spawn(CraneItem prefab, Vector3 position, Quaternion rotation)
	{
		CraneItem item = Instantiate(prefab, position, rotation, itemParent);
		item.name = prefab.name;
		items.Add(item.gameObject);
	}

	public void DidCollect(GameObject item)
	{
		items.Remove(item);
	}

	public Vector3 RandomPoint()
	{
		Vector3 min = spawnArea.minSpawn.position;
		Vector3 max = spawnArea.maxSpawn.position;
		return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
	}
}
