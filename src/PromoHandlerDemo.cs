/*
 * Keeps a local record of promo sets and their items, merged from what the PlayFab promo manager
 * reports, and answers when items were last shown and how often they were bought. GetPromoItems
 * fetches the active sets, and IngestPromoSets folds them into promoData: it creates set and item
 * entries the first time they appear and refreshes their shown dates on later fetches.
 * PurchasePromoItem records purchases, and the query methods count them, all finding sets by
 * setID. Dates are stored as strings from DateTime.ToString and read back with DateTime.Parse, so
 * writing and parsing must use the same culture.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.PlayFab;
using Lanretor.Data;
using Lanretor.Util;

public class PromoHandlerDemo : BaseBehaviour, IPlayFabPromoDelegate
{
	private PlayFabPromoManager _promoManager;
	
	public List<PromoSetData> promoData = new List<PromoSetData>();
	
	// Use this for initialization
	void Start () 
	{
		_promoManager = PlayFabPromoManager.Instance;
		// Registers this component as the promo manager's delegate in Start.
		_promoManager.Delegate = this;
	}
	
	public void GetPromoItems()
	{
		_promoManager.FetchPromoItems ((PlayFabPromoManager m, System.DateTime time, List<PlayFabPromoItemSet> promoSets) => {
			IngestPromoSets(time, promoSets);
		}, (PlayFabPromoManager m, string error) => {
			print ("HELLO ERROR! " + error);
		});
	}
	
	private void IngestPromoSets (System.DateTime currentTime, List<PlayFabPromoItemSet> promoSets)
	{		
		if (promoSets.Count < 1) {
			Print("No active promo sets found");
		}
		
		foreach (PlayFabPromoItemSet promoItemSet in promoSets)
		{
			Print ("Checking active promo set: " + promoItemSet.setID);
			Print("The last shown index: " + promoItemSet.lastShownIndex);
			
			if (promoItemSet.activeItems.Count < 1) {
				Print("No active items in promo set: " + promoItemSet.setID);
			}
					
			foreach (string productID in promoItemSet.activeItems) {
				Print("set: " + promoItemSet.setID + " active item: " + productID);
			}
			
			// Every stored set with a matching setID is updated; a new entry is appended below
			// only when none matches.
			bool foundSet = false;
			foreach (PromoSetData setData in promoData) {
				if (setData.setID.Equals(promoItemSet.setID)) {
					foundSet = true;
					
					setData.lastShownDate = currentTime.ToString(); //Api always returns "now" timestamp
					setData.lastShownItemIndex = promoItemSet.lastShownIndex;
										
					// Active products that already have an entry get a new shown date, and new
					// ones are added. Stored items missing from the active list keep their old
					// date, which lets GetActivePromoItems leave them out.
					foreach (string productID in promoItemSet.activeItems) {
						bool foundItem = false;
						foreach (PromoItemData itemData in setData.items) {
							if (itemData.productID.Equals(productID)) {
								foundItem = true;
								
								itemData.lastShownDate = currentTime.ToString();  //Api always returns "now" timestamp
							}
						}
						
						if (!foundItem) {
							PromoItemData itemData = new PromoItemData ();
							itemData.productID = productID;
							itemData.lastShownDate = currentTime.ToString();  //Api always returns "now" timestamp
							
							setData.items.Add (itemData);
						}							
					}
				}
			}
			
			if (!foundSet) {
				PromoSetData setData = new PromoSetData ();
				setData.setID = promoItemSet.setID;
				setData.lastShownDate = currentTime.ToString(); //Api always returns "now" timestamp
				setData.lastShownItemIndex = promoItemSet.lastShownIndex;
				promoData.Add(setData);
				
				foreach (string productID in promoItemSet.activeItems) {
					PromoItemData itemData = new PromoItemData ();
					itemData.productID = productID;
					itemData.lastShownDate = currentTime.ToString(); //Api always returns "now" timestamp
					
					setData.items.Add (itemData);		
				}
			}
		}
	}
	
	public void PurchasePromoItem(string setID, string productID, System.DateTime purchaseDate)
	{
		foreach (PromoSetData setData in promoData) {
			if (setData.setID.Equals(setID)) {
				// The date is recorded on the first matching set even when none of its items has
				// productID; an unknown setID records nothing.
				setData.purchaseDates.Add (purchaseDate.ToString());
				
				foreach (PromoItemData itemData in setData.items) {
					if (itemData.productID.Equals(productID)) {
						itemData.purchaseDates.Add (purchaseDate.ToString());
						break;
					}
				}
				
				break;
			}
		}
	}
	
	//How many times this item has been purchased
	public int TimesPurchasedLifetime(string setID)
	{
		foreach (PromoSetData setData in promoData) {
			if (setData.setID.Equals(setID)) {
				// Counts the set-level dates of the first matching set only.
				return setData.purchaseDates.Count;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Both bounds are inclusive, so a purchase stored exactly at startDate is counted.
	/// </summary>
	public int TimesPurchasedWithinTimePeriod(string setID, System.DateTime startDate, System.DateTime endDate)
	{
		Print("Checking if set: " + setID + " was bought within: " + startDate + " to " + endDate);
		
		//How many times the item has been purchased withing the specified time period
		foreach (PromoSetData setData in promoData) {
			if (setData.setID.Equals(setID)) {
				int count = 0;
				
				foreach (string purchaseDateString in setData.purchaseDates) {
					System.DateTime purchaseDate = System.DateTime.Parse(purchaseDateString);
					
					Print("Parsed: " + purchaseDate);
					
					if (purchaseDate >= startDate && purchaseDate <= endDate) {
						count++;
					}
				}
				
				Print("Times purchased: " + count);
				
				return count;
			}
		}
		
		return 0;
	}
	
	public int GetLastActiveItemIndex(string setID)
	{
		foreach (PromoSetData setData in promoData) {
			if (setData.setID.Equals(setID)) {
				return setData.lastShownItemIndex;
			}
		}
		
		// -1 means no set with this setID has been ingested.
		return -1;
	}
	
	public List<string> GetActivePromoItems(string setID, System.DateTime startDate, System.DateTime endDate)
	{
		//Retrieve items shown sometime within these bounds
		Print ("Checking period: " + startDate + " to " + endDate);
		foreach (PromoSetData setData in promoData) {
			if (setData.setID.Equals(setID)) {
				List<string> results = new List<string>();
				foreach (PromoItemData itemData in setData.items) {
					
					// An item counts as active when this date falls inside the inclusive range; an
					// unknown set returns an empty list.
					System.DateTime lastShownDate = System.DateTime.Parse (itemData.lastShownDate);
					
					Print ("item date: " + lastShownDate + " item: " + itemData.productID);
					
					//If within times
					if (lastShownDate >= startDate && lastShownDate <= endDate) {
						Print ("active: " + itemData.productID);
						results.Add (itemData.productID);
					}
				}
				
				return results;
			}
		}
		
		return new List<string>();//Empty
	}
	
	public int TimesPurchased(string productID)
	{
		int count = 0;
		
		// Sums item-level purchases across all sets, whereas TimesPurchasedLifetime counts the
		// set-level dates of one set.
		foreach (PromoSetData setData in promoData) {
			foreach (PromoItemData itemData in setData.items) {
				if (itemData.productID.Equals(productID)) {
					count += itemData.purchaseDates.Count;
				}
			}
		}
		
		return count;
	}
}
