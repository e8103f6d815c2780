using UnityEngine;

/// <summary>
/// A row of the shop's list; rowType picks the cell view that shows it.
/// </summary>
[System.Serializable]
public class ShopRow : ScriptableObject {
	public ShopRowType rowType;
}
