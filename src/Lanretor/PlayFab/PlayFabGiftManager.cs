/*
 * Decides which gifts a logged-in, online player can claim now, drawing the gift list from one of
 * three sources: the list held in memory, a JSON file saved in the temporary cache folder, or the
 * PlayFab title data entry. FetchClaimableGifts first asks for server time, then uses the first
 * source younger than cacheDuration. New JSON is parsed by IngestGiftData, which drops gifts whose
 * min_version is above the app version. RefreshClaimableGifts then filters by date window, the
 * delegate's claim record and each gift's filter quota, checked through IsFilterPassed. The
 * _isFetching flag rejects overlapping calls, and callers receive a copy of claimableGifts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor;
using Lanretor.Config;
using Lanretor.Network;
using Lanretor.Data;
using Lanretor.Util;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Fetches gift data from PlayFab and returns the gifts the player can currently claim
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/PlayFab Gift Manager")]
	[RequireComponent(typeof(InternetReachabilityVerifier))]
	public class PlayFabGiftManager : SingletonBehaviour<PlayFabGiftManager>
	{
		/// <summary>
		/// Maximum age in seconds for both the memory copy and the cached file; 60 * 60 * 24 =
		/// 86400, one day.
		/// </summary>
		public double cacheDuration = 60.0 * 60.0 * 24.0;
		/// <summary>
		/// Title data key requested from PlayFab; its value is expected to be JSON with a "gifts"
		/// array.
		/// </summary>
		public string titleDataKey = "Gifts";
		
		/// <summary>
		/// The folder and file name below build the path whose existence and write time are
		/// checked, and are also passed to FileHelper for loading and saving.
		/// </summary>
		public string cacheDirectory = "Promos";
		public string configFileName = "gifts_config.dat";

		/// <summary>
		/// Gifts that passed the version check, replaced as a whole by each IngestGiftData call.
		/// </summary>
		public List<PlayFabGift> gifts = new List<PlayFabGift>();
		/// <summary>
		/// Rebuilt by RefreshClaimableGifts on every successful fetch.
		/// </summary>
		public List<PlayFabGift> claimableGifts = new List<PlayFabGift>();
		/// <summary>
		/// Left at DateTime.MinValue until the first load, so the first elapsed-time check is huge;
		/// the memory path also requires a non-empty gift list.
		/// </summary>
		public DateTime lastUpdateTime;

		/// <summary>
		/// Supplies claim state, PlayFab id, first login date and purchase count; when null, the
		/// claimed check is skipped and filters that need it fail.
		/// </summary>
		private IPlayFabGiftDelegate _delegate;

		private PlayFabManager _playFabManager;
		private NetworkManager _networkManager;
		private InternetReachabilityVerifier _reachability;
		private bool _isFetching;
		

		public IPlayFabGiftDelegate Delegate { get { return _delegate; } set { _delegate = value; } }
		
		/// <summary>
		/// Caches the reachability component and manager singletons; FetchClaimableGifts uses them
		/// without null checks.
		/// </summary>
		protected override void SingleAwake()
		{
			base.SingleAwake();

			_reachability = GetComponent<InternetReachabilityVerifier>();

			if (_playFabManager == null)
				_playFabManager = PlayFabManager.Instance;

			if (_networkManager == null)
				_networkManager = NetworkManager.Instance;
		}

		// populate
		public void FetchClaimableGifts(Action<PlayFabGiftManager, DateTime, List<PlayFabGift>> resultCallback, Action<PlayFabGiftManager, string> errorCallback)
		{
			// Guards run in order: login, connectivity, then an in-progress fetch; each reports an
			// error and returns without touching _isFetching.
			if (!_playFabManager.IsLoggedIn)
			{
				if (errorCallback != null)
					errorCallback(this, "PlayFab is not logged in");

				return;
			}

			if (!IsOnline())
			{
				if (errorCallback != null)
					errorCallback(this, "Device is offline");
				
				return;
			}

			if (_isFetching)
			{
				if (errorCallback != null)
					errorCallback(this, "Promo Manager has unfinished fetch operation");

				return;
			}

			// Set before the asynchronous time request so a second call made while waiting is
			// rejected.
			_isFetching = true;

			_playFabManager.FetchTime(
				delegate(PlayFabManager manager, DateTime time)
				{
					// Server time is converted to local time because it is compared with
					// lastUpdateTime and file write times, which are local.
					DateTime currentDate = time.ToLocalTime();

					// Example: last update at 10:00, now 09:00 the next day, gives 82800 seconds,
					// within 86400, so memory data is reused.
					double elapsedTime = (currentDate - lastUpdateTime).TotalSeconds;

					if (gifts.Count > 0 && elapsedTime <= cacheDuration)
					{
						// use memory stored data
						Print("Using loaded gift configuration");

						_isFetching 			= false;

						RefreshClaimableGifts(currentDate);

						if (resultCallback != null)
							resultCallback(this, currentDate, new List<PlayFabGift>(claimableGifts));

						return;
					}

					// The folder is created up front so the later save has somewhere to write.
					string cachePath = Application.temporaryCachePath + "/" + cacheDirectory;
					if (!Directory.Exists(cachePath))
						Directory.CreateDirectory(cachePath);

					string filePath = cachePath + "/" + configFileName;

					if (File.Exists(filePath))
					{
						// File age is taken from its last write time, and lastUpdateTime is set to
						// that time so the memory copy expires when the file does.
						DateTime writeDate = File.GetLastWriteTime(filePath);
						double timeDiff = (currentDate - writeDate).TotalSeconds;

						// An empty or unreadable file falls through to a network fetch, as does a
						// stale one.
						if (timeDiff < cacheDuration)
						{
							string jsonData = (string)FileHelper.LoadBinaryData(DirectoryType.TemporaryCache, cacheDirectory, configFileName);
							if (!string.IsNullOrEmpty(jsonData))
							{
								Print("Found cached gift data");

								_isFetching 			= false;
								lastUpdateTime 			= writeDate;

								IngestGiftData(jsonData);
								
								RefreshClaimableGifts(currentDate);

								if (resultCallback != null)
									resultCallback(this, currentDate, new List<PlayFabGift>(claimableGifts));
								
								return;
							}
						}
					}
					
					Print("Fetching new gift configuration");

					_playFabManager.FetchTitleData(
						new List<string> { titleDataKey },
						delegate(PlayFabManager manager, Dictionary<string, string> data)
						{						
							// Set before the key check, so it advances on both branches.
							lastUpdateTime = currentDate;
							
							string jsonStr;
							if (data.TryGetValue(titleDataKey, out jsonStr))
							{
								// Saved before parsing so the next call within cacheDuration can
								// load it from disk instead of PlayFab.
								FileHelper.SaveBinaryData(DirectoryType.TemporaryCache, cacheDirectory, configFileName, jsonStr);

								IngestGiftData(jsonStr);

								RefreshClaimableGifts(currentDate);

								_isFetching 			= false;
								
								if (resultCallback != null)
									resultCallback(this, currentDate, new List<PlayFabGift>(claimableGifts));
							}
							else
							{
								string error = "Error parsing gift data.";

								Print(error);

								_isFetching = false;

								if (errorCallback != null)
									errorCallback(this, error);
							}
						},
						delegate(PlayFabManager manager, string error)
						{
							Print("Error while fetching title data for gifts: " + error);

							_isFetching = false;

							if (errorCallback != null)
								errorCallback(this, error);
						});
				},
				delegate(PlayFabManager manager, string error)
				{
					Print("Error while fetching time for gift items: " + error);

					_isFetching = false;

					if (errorCallback != null)
						errorCallback(this, error);
				});
		}

		/// <summary>
		/// Clears the list first; JSON that is invalid or lacks a "gifts" list leaves it empty, and
		/// entries that are not objects are skipped.
		/// </summary>
		private void IngestGiftData(string jsonData)
		{
			Print("Ingesting gift data");
			
			gifts.Clear();

			Dictionary<string, object> dict = Json.Deserialize(jsonData) as Dictionary<string, object>;

			object giftsData;
			if (dict != null && dict.TryGetValue("gifts", out giftsData) && giftsData is List<object>)
			{
				foreach (object giftData in (giftsData as List<object>))
				{
					Dictionary<string, object> parsedGiftData = giftData as Dictionary<string, object>;

					if (parsedGiftData != null && MeetsMinimumVersionRequirement(parsedGiftData))
					{
						PlayFabGift gift = new PlayFabGift(parsedGiftData);
						gifts.Add(gift);
					}
				}
			}
		}

		/// <summary>
		/// Checks each gift in order: date window inclusive of both ends, not yet claimed, then
		/// enough passed filters.
		/// </summary>
		private void RefreshClaimableGifts(DateTime date)
		{
			claimableGifts.Clear();

			foreach (PlayFabGift gift in gifts)
			{
				// check if date is within gift start date and end date
				if (date < gift.StartDate || date > gift.EndDate)
					continue;

				// already claimed, do not add
				if (_delegate != null && _delegate.HasClaimedGift(gift.giftID))
					continue;

				// check required filters
				bool passesRequiredFilters = true;
				// Zero or negative means the gift needs no filters.
				int requiredFilters = gift.requiredFilters;
				Print("required filters: " + requiredFilters);
				if (requiredFilters > 0)
				{
					int filterCount = gift.filters.Count;
					// Counts filters still unchecked so the loop can stop once the quota can no
					// longer be met. Example: three filters, two required, first two fail: after
					// the second, 2 > 0 + 1, so the gift is rejected without checking the third.
					// With an empty filter list the loop does not run and the gift passes.
					int numToBeChecked = filterCount;
					int numPassed = 0;

					foreach(PlayFabPlayerFilter filter in gift.filters)
					{
						if (IsFilterPassed(filter, date))
						{
							Print("passed filter: " + filter.type);
							numPassed ++;
						}
						if (numPassed >= requiredFilters)
						{
							break;
						}
						numToBeChecked --;
						if (requiredFilters > numPassed + numToBeChecked)
						{
							passesRequiredFilters = false;
							break;
						}
					}
				}

				if (!passesRequiredFilters)
					continue;

				claimableGifts.Add(gift);
			}
		}

		/// <summary>
		/// Each filter type compares one player or device value with filter.value using
		/// filter.rule; rules other than the four named ones fall back to equality, and unparsable
		/// values, a null delegate or an unhandled type return false.
		/// </summary>
		private bool IsFilterPassed(PlayFabPlayerFilter filter, DateTime currentDate)
		{
			if (filter.type == PlayFabPlayerFilterType.PlayerID)
			{
				if (_delegate != null)
				{
					string playFabId = _delegate.GetPlayFabId();
					// filter.value is a comma-separated id list with entries trimmed, so "a, b"
					// matches the id "b".
					string[] filterIds = filter.value.Split (',');
					foreach (string filterId in filterIds)
					{
						if (filterId.Trim().Equals(playFabId))
						{
							return true;
						}
					}
					return false;
				}
				else
					return false;
			}
			else if (filter.type == PlayFabPlayerFilterType.FirstLogin)
			{
				if (_delegate != null)
				{
					DateTime firstLoginDate = _delegate.GetFirstLoginDate();
					DateTime filterDate;
					if (DateTime.TryParse(filter.value, out filterDate))
					{
						if (filter.rule ==  FilterRule.HigherThanValue)
							return (firstLoginDate > filterDate);
						else if (filter.rule ==  FilterRule.HigherOrEqualValue)
							return (firstLoginDate >= filterDate);
						else if (filter.rule ==  FilterRule.LowerThanValue)
							return (firstLoginDate < filterDate);
						else if (filter.rule ==  FilterRule.LowerOrEqualValue)
							return (firstLoginDate <= filterDate);
						else
							return firstLoginDate.Equals(filterDate);
					}
					else
						return false;
				}
				else
					return false;
			}
			else if (filter.type == PlayFabPlayerFilterType.LastLogin)
			{

				// Compares the current server-derived date, not a stored login time, and needs no
				// delegate.
				DateTime filterDate;
				if (DateTime.TryParse(filter.value, out filterDate))
				{
					if (filter.rule ==  FilterRule.HigherThanValue)
						return (currentDate > filterDate);
					else if (filter.rule ==  FilterRule.HigherOrEqualValue)
						return (currentDate >= filterDate);
					else if (filter.rule ==  FilterRule.LowerThanValue)
						return (currentDate < filterDate);
					else if (filter.rule ==  FilterRule.LowerOrEqualValue)
						return (currentDate <= filterDate);
					else
						return currentDate.Equals(filterDate);
				}
				else
					return false;
			}
			else if (filter.type == PlayFabPlayerFilterType.DaysSinceFirstLogin)
			{
				if (_delegate != null)
				{
					DateTime firstLoginDate = _delegate.GetFirstLoginDate();
					// The cast truncates, so 2.9 days counts as 2.
					int daysSinceFirstLogin = (int)(currentDate - firstLoginDate).TotalDays;
					int filterValue;
					if (int.TryParse(filter.value, out filterValue))
					{
						if (filter.rule ==  FilterRule.HigherThanValue)
							return (daysSinceFirstLogin > filterValue);
						else if (filter.rule ==  FilterRule.HigherOrEqualValue)
							return (daysSinceFirstLogin >= filterValue);
						else if (filter.rule ==  FilterRule.LowerThanValue)
							return (daysSinceFirstLogin < filterValue);
						else if (filter.rule ==  FilterRule.LowerOrEqualValue)
							return (daysSinceFirstLogin <= filterValue);
						else
							return daysSinceFirstLogin == filterValue;
					}
					else
						return false;
				}
				else
					return false;
			}
			else if (filter.type == PlayFabPlayerFilterType.Platform)
			{
				// Group keywords match case-insensitively; any other value goes to
				// ToRunTimePlatform unchanged.
				string filterPlatformStr = filter.value.ToLower();
				if (filterPlatformStr.Equals("console"))
					return Application.isConsolePlatform;
				else if (filterPlatformStr.Equals("handheld") || filterPlatformStr.Equals("mobile"))
					return Application.isMobilePlatform;
				else if (filterPlatformStr.Equals("web"))
					return Application.isWebPlayer;
				else
					return PlayFabPlayerFilterExtensions.ToRunTimePlatform(filter.value) == Application.platform;
			}
			else if (filter.type == PlayFabPlayerFilterType.DeviceType)
			{
				// An unrecognised value matches only when the device type is Unknown.
				string filterDeviceTypeStr = filter.value.ToLower();
				if (filterDeviceTypeStr.Equals("handheld") || filterDeviceTypeStr.Equals("mobile"))
					return SystemInfo.deviceType == DeviceType.Handheld;
				else if (filterDeviceTypeStr.Equals("console"))
					return SystemInfo.deviceType == DeviceType.Console;
				else if (filterDeviceTypeStr.Equals("desktop") || filterDeviceTypeStr.Equals("pc"))
					return SystemInfo.deviceType == DeviceType.Desktop;
				else
					return SystemInfo.deviceType == DeviceType.Unknown;
			}
			else if (filter.type == PlayFabPlayerFilterType.PurchaseCount)
			{
				if (_delegate != null)
				{
					int playerPurchaseCount = _delegate.GetPurchaseCount();
					int filterValue;
					if (int.TryParse(filter.value, out filterValue))
					{
						if (filter.rule ==  FilterRule.HigherThanValue)
							return (playerPurchaseCount > filterValue);
						else if (filter.rule ==  FilterRule.HigherOrEqualValue)
							return (playerPurchaseCount >= filterValue);
						else if (filter.rule ==  FilterRule.LowerThanValue)
							return (playerPurchaseCount < filterValue);
						else if (filter.rule ==  FilterRule.LowerOrEqualValue)
							return (playerPurchaseCount <= filterValue);
						else
							return playerPurchaseCount == filterValue;
					}
					else
						return false;
				}
				else
					return false;
			}

			return false;
		}

		/// <summary>
		/// Compares dotted versions part by part; the first numeric difference decides. Example:
		/// min "1.2.0" against app "1.3" returns true at the second part, while min "1.4" returns
		/// false. Parts missing from the app version or not numeric are skipped, and an absent
		/// min_version or all-equal parts return true.
		/// </summary>
		private bool MeetsMinimumVersionRequirement(Dictionary<string, object> data)
		{
			object minVersionObj;
			if (data.TryGetValue("min_version", out minVersionObj))
			{
				string minVersionStr = minVersionObj.ToString();
				string[] minVersionStrParts = minVersionStr.Split('.');
				string curVersionStr = Application.version;
				string[] curVersionStrParts = curVersionStr.Split ('.');
				for (int i = 0; i < minVersionStrParts.Length; i++)
				{
					int minV = 0;
					int curV = 0;
					if (i < curVersionStrParts.Length
					    && int.TryParse(minVersionStrParts[i], out minV) 
					    && int.TryParse(curVersionStrParts[i], out curV))
					{
						if (minV > curV)
							return false;
						else if (curV > minV)
							return true;
					}
				}
			}
			return true;
		}

		private bool IsOnline()
		{
			// Only a verified connection counts; any other reachability status is treated as
			// offline.
			return _reachability.status == InternetReachabilityVerifier.Status.NetVerified;
		}
	}
}
