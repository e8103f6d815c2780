using System;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Config;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Answers the gift manager's questions about the player.
	/// </summary>
	public interface IPlayFabGiftDelegate
	{
		bool HasClaimedGift(string giftID);
		string GetPlayFabId();
		int GetPurchaseCount();
		DateTime GetFirstLoginDate();
	}

	public enum PlayFabPlayerFilterType
	{
		PlayerID,
		FirstLogin,
		LastLogin,
		DaysSinceFirstLogin,
		Platform,
		DeviceType,
		PurchaseCount
	}

	public static class PlayFabPlayerFilterExtensions
	{
		/// <summary>
		/// A platform named in title data ("android", "ios", or a RuntimePlatform name).
		/// </summary>
		public static RuntimePlatform ToRunTimePlatform(string platform)
		{
			string name = platform.Trim().ToLower();
			if (name == "android")
				return RuntimePlatform.Android;
			if (name == "ios" || name == "iphone")
				return RuntimePlatform.IPhonePlayer;
			RuntimePlatform result;
			if (Enum.TryParse(platform.Trim(), true, out result))
				return result;
			return (RuntimePlatform)(-1);
		}
	}

	/// <summary>
	/// A condition on the player for a gift: {"type", "rule", "value"}.
	/// </summary>
	public class PlayFabPlayerFilter
	{
		public PlayFabPlayerFilterType type;
		public FilterRule rule;
		public string value;

		public PlayFabPlayerFilter(Dictionary<string, object> data)
		{
			object obj;
			if (data.TryGetValue("type", out obj))
				Enum.TryParse((string)obj, true, out type);
			if (data.TryGetValue("rule", out obj))
				rule = ((string)obj).ToFilterRule();
			if (data.TryGetValue("value", out obj))
				value = obj.ToString();
		}
	}

	/// <summary>
	/// A gift from the title data: {"id", "title", "start_date", "end_date", "required_filters",
	/// "filters": [...]}; it is claimable within its dates when at least required_filters of its
	/// filters pass.
	/// </summary>
	public class PlayFabGift
	{
		public string giftID;
		public string title;
		public DateTime StartDate;
		public DateTime EndDate;
		public int requiredFilters;
		public List<PlayFabPlayerFilter> filters = new List<PlayFabPlayerFilter>();

		public PlayFabGift(Dictionary<string, object> data)
		{
			object obj;
			if (data.TryGetValue("id", out obj))
				giftID = (string)obj;
			if (data.TryGetValue("title", out obj))
				title = (string)obj;
			if (data.TryGetValue("start_date", out obj))
				DateTime.TryParse((string)obj, out StartDate);
			if (data.TryGetValue("end_date", out obj))
				DateTime.TryParse((string)obj, out EndDate);
			if (data.TryGetValue("required_filters", out obj))
				requiredFilters = Convert.ToInt32(obj);
			if (data.TryGetValue("filters", out obj))
			{
				foreach (object filter in (List<object>)obj)
					filters.Add(new PlayFabPlayerFilter((Dictionary<string, object>)filter));
			}
		}
	}
}
