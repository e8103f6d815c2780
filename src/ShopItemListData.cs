using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every item the shop sells, and the power-ups among them.
/// </summary>
[CreateAssetMenu]
public class ShopItemListData : ScriptableObject {
	public List<ShopItem> shopItemList;
	public List<ShopItem> powerupList;
}
