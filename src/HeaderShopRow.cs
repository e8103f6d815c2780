/*
 * Row asset for a section header, holding a fallback name and a localization lookup key.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Shop/HeaderShopRow", order=1)]
[System.Serializable]
public class HeaderShopRow : ShopRow {

	public string headerName;
	public string localizationKey;
}
