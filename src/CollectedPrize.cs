/*
 * Serializable record of a prize key and its collected quantity; the key is set at construction,
 * while the quantity can change.
 */
using UnityEngine;
using System;

[Serializable]
public class CollectedPrize
{
    public string _key;
    /// <summary>
    /// Starts at zero until Qty is set.
    /// </summary>
    public int _qty;

    public CollectedPrize (string key)
    {
        _key = key;
    }

    public string Key
    {
        get { return _key; }
    }

    public int Qty
    {
        get { return _qty; }
        set { _qty = value; }
    }
}
