using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads all items in a dynamic/generic data table for the Prizepusher
/// </summary>
[System.Serializable]
[CreateAssetMenu]
public class PrizeItemData : ScriptableObject
{
    // The list of rigidbobjects for the pusher
    public List<PrizeItem> itemList;
    
    // flag that decides if the data was already loaded after game start
    public bool isLoaded;
    
    // sum of all chances for the whole table
    public int totalChance;
    
    // sum of chances for only the objects on the table which are bonus prizes and not regular items 
    public int totalPrizeChance;
    

    /// <summary>
    /// Takes a random Object from the table
    /// </summary>
    /// <returns>The random item.</returns>
    public PrizeItem RandomItem ()
    { 
        // generates a number within the chance sum space
        int r = Random.Range(0, totalChance);

        // The draw walks cumulative chance bands. With chances 3 and 5 (total 8), r of 0 to 2
        // picks the first and r of 3 to 7 the second.
        for (int i = 0; i < itemList.Count; i++)
        {
            // start searching for a item which contains the generated random value within its chance zone
            PrizeItem item = itemList[i];
            r -= item.chance;
            // Zero-chance items are skipped even when r already sits at or below zero, so they are
            // never picked.
            if (item.chance > 0 && r < 0) {
                return item;
            }
        }
        // Reached only when totalChance is out of step with the list, which means RecalculateTotal
        // was not run after a change.
        return null;
    }


    /// <summary>
    /// Tries to generate a random prize item which is only a BONUS PRIZE
    /// </summary>
    /// <returns>The Prize item</returns>
    public PrizeItem RandomPrize ()
    { 
        // generates a number within the prize object sum space
        int r = Random.Range(0, totalPrizeChance);
        
        // Only prize entries use up the roll, so the bands are drawn from totalPrizeChance alone.
        for (int i = 0; i < itemList.Count; i++)
        {
            // start searching for a bonus prize object which contains the generated random value within its chance zone
            PrizeItem item = itemList[i];
            if (item.isPrize) {
                r -= item.chance;
                if (item.chance > 0 && r < 0) {
                    return item;
                }
            }
        }
        // Also returned when no entry is a prize, because the roll is then zero and no chance band
        // can match it.
        return null;
    }


    /// <summary>
    /// Getter to take a prize rigidbody object for the selected prize key
    /// </summary>
    /// <returns>The gameobject</returns>
    /// <param name="key">Key</param>
    public GameObject PrizeForKey(string key)
    {
        // The first match wins, so keys are expected to be unique.
        foreach (PrizeItem item in itemList) {
            if (item.key == key) {
                // Throws if the matching entry has no rigidbody assigned.
                return item.itemObject.gameObject;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// returns an entry of the data table for a selected Prize Key
    /// </summary>
    /// <returns>The prize item.</returns>
    /// <param name="key">Key.</param>
    public PrizeItem PrizeItemForKey(string key)
    {
        foreach (PrizeItem item in itemList) {
            if (item.key == key) {
                return item;
            }
        }
        
        return null;
    }

    /// <summary>
    /// It adds new entries to the current Prize Table
    /// </summary>
    /// <param name="item">Item.</param>
    public void AddPrizeItem(PrizeItem item)
    {
        // The totals are not updated here; call RecalculateTotal before the next random pick.
        itemList.Add(item);
    }

    
    /// <summary>
    /// recalculates the sum of chances when the data during game runtime must be updated
    /// </summary>
    public void RecalculateTotal ()
    {
        // Both totals are rebuilt from scratch so they always match the current list.
        totalChance = 0;
        
        // total of the whole data table
        for (int i = 0; i < itemList.Count; i++) {
            totalChance += itemList[i].chance;
        }
        
        totalPrizeChance = 0;

        // total sum of all bonus prizes
        for (int i = 0; i < itemList.Count; i++) {
            if(itemList[i].isPrize) {
                totalPrizeChance += itemList[i].chance;
            }
        }
    }
}
