using UnityEngine;

/// <summary>
/// The featured bundle's row.
/// </summary>
[CreateAssetMenu]
[System.Serializable]
public class SpecialPromoRow : ShopRow {
	public BundleShopItem item;
}
