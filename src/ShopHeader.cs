/*
 * Serializable plain data grouping shop items under a header name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopHeader {
	public string headerName;
	public List<ShopItem> items;
}
