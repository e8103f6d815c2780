using UnityEngine;


/// <summary>
/// This is class/object which composes a entry to the Prize Table
/// </summary>
[System.Serializable]
public class PrizeItem
{
    // A unique string key for every Prize Item
    public string key;
    
    // Value for the object
    public int value;

    // The RigidBody reference of this prize item
    public Rigidbody itemObject;
    
    // An object is a bonus Prize or a regular Item
    public bool isPrize;

    // The chance of this object to appear in the random selection
    public int chance;
}
