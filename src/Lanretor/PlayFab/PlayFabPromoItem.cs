using System;
using System.Collections.Generic;

namespace Lanretor.PlayFab
{
	public enum PromoCycleMode
	{
		None,
		Loop
	}

	public enum PromoRepeatMode
	{
		None,
		Weekly,
		Monthly,
		Yearly,
		DayInterval
	}

	/// <summary>
	/// Answers the promo manager's questions about what the player was shown and bought.
	/// </summary>
	public interface IPlayFabPromoDelegate
	{
		List<string> GetActivePromoItems(string setID, DateTime startDate, DateTime endDate);
		int TimesPurchased(string productID);
		int GetLastActiveItemIndex(string setID);
		int TimesPurchasedLifetime(string setID);
		int TimesPurchasedWithinTimePeriod(string setID, DateTime startDate, DateTime endDate);
	}

	/// <summary>
	/// A product a promo can offer: {"product_id", "purchase_limit"} (0: no limit).
	/// </summary>
	public class PlayFabPromoItem
	{
		public string productID;
		public int purchaseLimit;

		public PlayFabPromoItem(Dictionary<string, object> data)
		{
			object obj;
			if (data.TryGetValue("product_id", out obj))
				productID = (string)obj;
			if (data.TryGetValue("purchase_limit", out obj))
				purchaseLimit = Convert.ToInt32(obj);
		}
	}

	/// <summary>
	/// A promo: its items, how many show at once and how they cycle, when it runs and repeats, and
	/// how often it may be bought. Dates come as text, showDuration in seconds.
	/// </summary>
	public class PlayFabPromoItemSet
	{
		public string setID;
		public List<string> items = new List<string>();
		public List<string> activeItems = new List<string>();
		public int showCount = 1;
		public PromoCycleMode cycleMode;
		public int lastShownIndex = -1;
		public DateTime currentCycleStart;
		public DateTime currentCycleEnd;
		public DateTime startDate;
		public DateTime endDate;
		public int purchaseLimitLifetime;
		public int purchaseLimitRepeat;
		public PromoRepeatMode repeatMode;
		public string repeatSchedule = "";
		public double showDuration;

		public PlayFabPromoItemSet(Dictionary<string, object> data)
		{
			object obj;
			if (data.TryGetValue("set_id", out obj))
				setID = (string)obj;
			if (data.TryGetValue("items", out obj))
			{
				foreach (object item in (List<object>)obj)
					items.Add((string)item);
			}
			if (data.TryGetValue("show_count", out obj))
				showCount = Convert.ToInt32(obj);
			if (data.TryGetValue("cycle_mode", out obj))
				Enum.TryParse((string)obj, true, out cycleMode);
			if (data.TryGetValue("start_date", out obj))
				DateTime.TryParse((string)obj, out startDate);
			if (data.TryGetValue("end_date", out obj))
				DateTime.TryParse((string)obj, out endDate);
			if (data.TryGetValue("purchase_limit_lifetime", out obj))
				purchaseLimitLifetime = Convert.ToInt32(obj);
			if (data.TryGetValue("purchase_limit_repeat", out obj))
				purchaseLimitRepeat = Convert.ToInt32(obj);
			if (data.TryGetValue("repeat_mode", out obj))
				Enum.TryParse((string)obj, true, out repeatMode);
			if (data.TryGetValue("repeat_schedule", out obj))
				repeatSchedule = obj.ToString();
			if (data.TryGetValue("show_duration", out obj))
				showDuration = Convert.ToDouble(obj);
		}
	}
}
