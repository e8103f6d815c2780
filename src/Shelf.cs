using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A shelf of the prize wall: it lays out a collection's prizes side by side; a prize is unlocked
/// once the player has collected it.
/// </summary>
public class Shelf : MonoBehaviour
{
	public float itemSpacing = 2f;

	List<WallItem> items = new List<WallItem>();

	public void StockCollection(WallListData.Collection collection)
	{
		for (int i = 0; i < collection.items.Count; i++)
		{
			WallItem item = Instantiate(collection.items[i], transform);
			item.name = collection.items[i].name;
			item.transform.localPosition = new Vector3(i * itemSpacing, 0, 0);
			item.startPosition = item.transform.position;
			item.startRotation = item.transform.rotation;
			item.unlocked = AccountManager.Instance.SaveData.HasCollectedPrize(item.key);
			items.Add(item);
		}
	}

	public int TotalCollected()
	{
		return items.FindAll(x => x.unlocked).Count;
	}

	public int TotalItems()
	{
		return items.Count;
	}
}
