using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop's list: tabs of groups, each a header and its rows. The first group of the first tab
/// holds the featured bundle.
/// </summary>
[CreateAssetMenu]
public class ShopRowData : ScriptableObject {

	[System.Serializable]
	public class ShopGroup {
		public HeaderShopRow headerRow;
		public List<ShopRow> rows = new List<ShopRow>();
	}

	[System.Serializable]
	public class ShopTab {
		public string title;
		public List<ShopGroup> groups = new List<ShopGroup>();
	}

	public List<ShopTab> tabs = new List<ShopTab>();
}
