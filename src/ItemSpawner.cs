/*
 * Spawns prefabs chosen by key, or at random, from a serialized key/prefab list, giving each copy
 * a random position and rotation inside the configured min/max bounds. Copies are placed relative
 * to the spawner, then moved under itemParent and passed to the optional spawnDelegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemSpawner : MonoBehaviour
{
    [SerializeField]
    private List<SpawnPair> items;

    public GameObject itemParent;

    public IItemSpawn spawnDelegate;

    [Serializable]
    private class SpawnPair
    {
        public string key;
        public GameObject obj;
    }

    /// <summary>
    /// Linear search that returns the first matching prefab, or null when no key matches.
    /// </summary>
    protected GameObject SpawnableForKey(string key)
    {
        foreach (var pair in items)
        {
            if (pair.key == key)
            {
                return pair.obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Integer Random.Range excludes the max, so every entry can be picked; items must not be
    /// empty.
    /// </summary>
    protected string RandomSpawnable()
    {
        int index = UnityEngine.Random.Range(0, items.Count);
        return items[index].key;
    }

    public Vector3 spawnMinPosition = Vector3.zero;

    public Vector3 spawnMaxPosition = Vector3.zero;

    public Vector3 spawnMinRotation = Vector3.zero;

    public Vector3 spawnMaxRotation = Vector3.zero;

    /// <summary>
    /// Each axis is drawn independently; with the default zero bounds every spawn lands at the
    /// spawner's origin with no rotation.
    /// </summary>
    protected Vector3 RandomVectorBetween(Vector3 start, Vector3 end)
    {

        return new Vector3(UnityEngine.Random.Range(start.x, end.x), UnityEngine.Random.Range(start.y, end.y), UnityEngine.Random.Range(start.z, end.z));
    }

    protected void SpawnAt(GameObject toSpawn, Vector3 position, Vector3 rotation)
    {
        var newItem = Instantiate(toSpawn);
        // Parenting to the spawner first makes position and rotation local to it; the later
        // SetParent keeps that world pose under itemParent.
        newItem.transform.SetParent(this.transform);
        newItem.transform.localPosition = position;
        newItem.transform.localRotation = Quaternion.Euler(rotation);
        newItem.transform.SetParent(itemParent.transform);

        if (spawnDelegate != null)
            spawnDelegate.Spawn(newItem);
    }

    public void SpawnItems(string itemname, int amount = 1)
    {
        var toSpawn = SpawnableForKey(itemname);
        if (toSpawn != null)
        {
            // Runs amount times; an unknown key, or a zero or negative amount, spawns nothing.
            while (amount-- > 0)
            {
                var pos = RandomVectorBetween(spawnMinPosition, spawnMaxPosition);
                var rot = RandomVectorBetween(spawnMinRotation, spawnMaxRotation);
                SpawnAt(toSpawn, pos, rot);
            }
        }

    }

    public void SpawnRandomItem()
    {
        SpawnItems(RandomSpawnable(), 1);
    }

    /// <summary>
    /// Each pick is independent, so the same key can repeat.
    /// </summary>
    public void SpawnRandomItems(int count)
    {
        if (count > 0)
        {
            while (count-- > 0)
            {
                SpawnRandomItem();
            }
        }
    }
}
