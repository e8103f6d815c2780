/*
 * Asset mapping powerup types to a thumbnail and display name, plus a shared coin sprite. Lookups
 * scan the list in order, so the first entry of a type wins, and types without an entry give null.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class ItemPairList : ScriptableObject
{
    [SerializeField]
    private List<ItemPairData> data;

    public Sprite coinSprite;

    /// <summary>
    /// Linear search; returns null when no entry matches.
    /// </summary>
    private ItemPairData PairDataForType (PowerupType type)
    {
        foreach (ItemPairData pair in data) {
            if (pair.type == type) {
                return pair;
            }
        }
        return null;
    }

    public Sprite SpriteforType (PowerupType type)
    {
        ItemPairData pair = PairDataForType(type);
        if (pair != null) {
            return pair.thumbnail;
        }
        return null;
    }

    public string NameForType (PowerupType type)
    {
        ItemPairData pair = PairDataForType(type);
        if (pair != null) {
            return pair.name;
        }
        return null;
    }
}

/// <summary>
/// One list entry, set up in the inspector.
/// </summary>
[System.Serializable]
public class ItemPairData
{
    public PowerupType type;
    public Sprite thumbnail;
    public string name;
}
