/*
 * Row asset listing shop items laid out side by side, tagged with a row layout type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class GridShopRow : ShopRow {

	public List<ShopItem> items;

	public GridRowType gridRowType;
}
