using UnityEngine;

/// <summary>
/// A row showing one item: a power-up, a promo or a membership promo.
/// </summary>
[CreateAssetMenu]
[System.Serializable]
public class SingleShopRow : ShopRow {
	public ShopItem item;
	public SingleRowType singleRowType;
}
