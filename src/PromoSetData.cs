using System;
using System.Collections.Generic;

/// <summary>
/// Plain serializable record; date fields hold DateTime.ToString text that is parsed back later.
/// </summary>
[System.Serializable()]
//Each promo set gets one set data
public class PromoSetData
{
	public string setID;
	
	public string lastShownDate;
	public int lastShownItemIndex;
	/// <summary>
	/// One entry per purchase, so Count is the purchase total.
	/// </summary>
	public List<string> purchaseDates = new List<string>();
	
	public List<PromoItemData> items = new List<PromoItemData>();
}

[System.Serializable()]
//Each promo item gets one item data
public class PromoItemData
{	
	public string productID;
	
	public string lastShownDate;
	public List<string> purchaseDates = new List<string>();
}
