using System;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Data;

namespace Lanretor.PlayFab
{
	[AddComponentMenu("Lanretor/Managers/PlayFab Promo Manager")]
	[RequireComponent(typeof(InternetReachabilityVerifier))]
	public class PlayFabPromoManager : Util.SingletonBehaviour<PlayFabPromoManager>
	{
		// Public
		public DateTime lastUpdateTime;

		/// <summary>
		/// Seconds; one day.
		/// </summary>
		public double cacheDuration = 60*60*24;
		public string titleDataKey = "Promos";
		public string cacheDirectory = "Promos";
		public string configFileName = "promos_config.dat";

		public List<PlayFabPromoItem> availablePromoItems = new List<PlayFabPromoItem>();
		public Dictionary<string, PlayFabPromoItem> availablePromoItemsDict = new Dictionary<string, PlayFabPromoItem>();
		public List<PlayFabPromoItemSet> availablePromoSets = new List<PlayFabPromoItemSet>();

		public List<PlayFabPromoItemSet> activePromos = new List<PlayFabPromoItemSet>();
	
		// Private
		private PlayFabManager _playFabManager;
		private InternetReachabilityVerifier _reachability;

		private bool _isFetching = false;
		private IPlayFabPromoDelegate _delegate;

		// Public Properties
		public IPlayFabPromoDelegate Delegate
		{
			get { return _delegate; }
			set { _delegate = value; }
		}

	
		// Override Methods
		override protected void SingleAwake()
		{
			base.SingleAwake();
			_reachability = gameObject.GetComponent<InternetReachabilityVerifier>();
			if (_playFabManager == null) {
				_playFabManager = gameObject.GetComponent<PlayFabManager> ();
			}
			if (_playFabManager == null) {
				_playFabManager = PlayFabManager.Instance;
			}
		}
	
		// Public Methods
		public void FetchPromoItems(Action<PlayFabPromoManager, DateTime, List<PlayFabPromoItemSet>> resultCallback, Action<PlayFabPromoManager, string> errorCallback)
		{
			// verify player is logged in
			if (!_playFabManager.IsLoggedIn) {
				if(errorCallback != null) { errorCallback(this, "PlayFab is not logged in"); }
				return;
			}

			// verify internet is available
			if(!IsOnline()) {
				if(errorCallback != null) { errorCallback(this, "Device is offline"); }
				return;
			}

			// verify currently doing work
			if(_isFetching) {
				if(errorCallback != null) { errorCallback(this, "Promo Manager has unfinished fetch operation"); }
				return;
			}
			// Set before any async call so a second request made while the time or title data
			// fetch is pending is rejected; every exit path below resets it.
			_isFetching = true;

			_playFabManager.FetchTime (delegate(PlayFabManager manager, DateTime time) {
				DateTime currentDate = time.ToLocalTime();

				// lastUpdateTime defaults to DateTime.MinValue, so the first fetch never uses the
				// in-memory branch because availablePromoSets is still empty.
				double timeDifference = (currentDate - lastUpdateTime).TotalSeconds;

				// if time difference is less than cache duration, re-evaluate currently active promo items
				if(availablePromoSets.Count > 0 && timeDifference <= cacheDuration) {
					Print("Using loaded promo configuration");
					_isFetching = false;
					RefreshActivePromoSets(currentDate);
					foreach(PlayFabPromoItemSet promoSet in activePromos) {
						RefreshActivePromoItems(promoSet);
					}
					// Callers get a copy so later refreshes do not change the list they hold.
					if(resultCallback != null) { resultCallback(this, currentDate, new List<PlayFabPromoItemSet>(activePromos)); }
					return;
				}


				// get or create cache directory, start fetching new configuration if no data is cached yet
				string docPath = Application.temporaryCachePath + "/" + cacheDirectory;
				if(!System.IO.Directory.Exists(docPath)) {
					System.IO.Directory.CreateDirectory(docPath);
				}
				string filePath = docPath + "/" + configFileName;


				// attempt to load cache
				if(System.IO.File.Exists(filePath)) {
					// Cache age is measured from the file's last write time, which becomes
					// lastUpdateTime when the cache is used.
					DateTime fileWriteDate = System.IO.File.GetLastWriteTime(filePath);
					timeDifference = ((currentDate - fileWriteDate).TotalSeconds);

					if(timeDifference < cacheDuration) {
						string loadString = (string)FileHelper.LoadBinaryData(DirectoryType.TemporaryCache, cacheDirectory, configFileName);
						// An empty or unreadable cache file falls through to a fresh download.
						if(!string.IsNullOrEmpty(loadString)) {
							Print("Found cached promo data");
							_isFetching = false;
							lastUpdateTime = fileWriteDate;
							IngestPromoData(loadString);
							RefreshActivePromoSets(currentDate);
							foreach(PlayFabPromoItemSet promoSet in activePromos) {
								RefreshActivePromoItems(promoSet);
							}
							if(resultCallback != null) { resultCallback(this, currentDate, new List<PlayFabPromoItemSet>(activePromos)); }
							return;
						}
					}
				}


				// fetch new data if not cached
				Print("Fetching new promo configuration");
				_playFabManager.FetchTitleData(new List<string>() { titleDataKey },
				delegate(PlayFabManager manager, Dictionary<string, string> data) {

					// Stamped even when the key is missing from the result, though no sets are
					// ingested in that case.
					lastUpdateTime = currentDate;
					string jsonString;
					if(data.TryGetValue(titleDataKey, out jsonString)) {
						// Saved only when it parses as an object, so malformed JSON is not cached.
						if(MiniJSON.Json.Deserialize(jsonString) is Dictionary<string, object>) {
							FileHelper.SaveBinaryData(DirectoryType.TemporaryCache, cacheDirectory, configFileName, jsonString);
						}
						IngestPromoData(jsonString);
						RefreshActivePromoSets(currentDate);
						foreach(PlayFabPromoItemSet promoSet in activePromos) {
							RefreshActivePromoItems(promoSet);
						}

						_isFetching = false;
						if(resultCallback != null) { resultCallback(this, currentDate, new List<PlayFabPromoItemSet>(activePromos)); }
					}
					else {
						string error = "Error parsing promo data.";
						Print(error);
						_isFetching = false;
						if(errorCallback != null) { errorCallback(this, error); }
					}
				},
				delegate(PlayFabManager manager, string error) {
					Print("Error while fetching title data for promo items: " + error);
					_isFetching = false;
					if(errorCallback != null) { errorCallback(this, error); }
				});
			},
			delegate(PlayFabManager manager, string error) {
				Print("Error while fetching time for promo items: " + error);
				_isFetching = false;
				if(errorCallback != null) { errorCallback(this, error); }
			});

		}
	
		// Private Methods
		private void RefreshActivePromoItems(PlayFabPromoItemSet promoSet) {
			Print("Reloading active promo sets");
			promoSet.activeItems.Clear();
			// Only looping sets get items; sets in any other cycle mode end up with an empty
			// active list.
			if(promoSet.cycleMode == PromoCycleMode.Loop) {

				// check if precursor has been fulfilled
				if(_delegate != null) {
					List<string> delegateResult = _delegate.GetActivePromoItems(promoSet.setID, promoSet.currentCycleStart, promoSet.currentCycleEnd);
					List<string> actives = new List<string>();
					if(delegateResult != null) { actives.AddRange(delegateResult); }
					List<string> itemsToRemove = new List<string>();
					foreach(string itemKey in actives) {
						PlayFabPromoItem item;
						if(availablePromoItemsDict.TryGetValue(itemKey, out item)) {
							// A purchase limit of zero means unlimited, so the item stays.
							if(item.purchaseLimit == 0) { continue; }
							if(_delegate.TimesPurchased(itemKey) < item.purchaseLimit) { continue; }
						}
						itemsToRemove.Add(itemKey);
					}

					// cycle through loop until showCount items have been active
					promoSet.activeItems.AddRange(actives);
					int total = promoSet.items.Count;
					// Resume one past the last index the delegate reports for this set, wrapping;
					// an empty items list starts at 0 and adds nothing.
					int startIndex = total == 0 ? 0 : (_delegate.GetLastActiveItemIndex(promoSet.setID) + 1) % total;
					Print("start index: " + startIndex + " total: " + total);
					int alreadyActive = promoSet.activeItems.Count;
					Print("already active: " + alreadyActive + " limit: " + promoSet.showCount);
					// Each outer pass adds at most one item; the inner loop scans every item once
					// from startIndex, so a pass that finds nothing eligible adds nothing and the
					// set ends with fewer than showCount.
					for(int i = alreadyActive; i < promoSet.showCount; ++i) {
						for(int j = 0; j < total; ++j) {
							string productID = promoSet.items[startIndex];
							Print("Checking index: " + startIndex + " item: " + productID);
							// Items already active, including ones the delegate returned, are
							// skipped so no product appears twice.
							if(promoSet.activeItems.Contains(productID)) {
								startIndex = (startIndex + 1) % total;
								continue;
							}
							
							// check to see if promo for item is available
							PlayFabPromoItem item;
							if(availablePromoItemsDict.TryGetValue(productID, out item)) {
								// check if purchase limit for item exists and if the player has met the limit
								if(item.purchaseLimit == 0 || _delegate.TimesPurchased(productID) < item.purchaseLimit) {
									Print("Adding item to actives list: " + productID);
									// Records the last slot filled in this refresh, so the next
									// rotation can pick up after it.
									promoSet.lastShownIndex = startIndex;
									promoSet.activeItems.Add(productID);
									startIndex = (startIndex + 1) % total;
									break;
								}
							}

							startIndex = (startIndex + 1) % total;
						}
					}


					// Delegate-returned items that are unknown or have hit their purchase limit
					// still count toward showCount above and are only removed here, so the set can
					// show fewer than showCount.
					foreach(string key in itemsToRemove) {
						promoSet.activeItems.Remove(key);
					}
				}
			}
		}

		private void RefreshActivePromoSets(DateTime date)
		{
			// Search through all available promo sets to see if we should show them
			activePromos.Clear();

			foreach(PlayFabPromoItemSet set in availablePromoSets) {
				// check to see overall date constraints
				if(date < set.startDate || date > set.endDate) {
					continue;
				}

				//check to make sure the player hasn't purchased the limit for this set, ie. running starter set sale, special offers
				if(set.purchaseLimitLifetime > 0 && _delegate != null) {
					int timesPurchased = _delegate.TimesPurchasedLifetime(set.setID);
					if(timesPurchased >= set.purchaseLimitLifetime) {
						continue;
					}
				}

				// check to see if promo already running (should be configured with no startdate/enddate
				if(set.repeatMode == PromoRepeatMode.None) {
					DateTime chosenStartDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
					// Non-repeating sets always start at local midnight of the current day and are
					// capped at one day, e.g. a showDuration of 90000 seconds still ends at 86400.
					DateTime chosenEndDate = chosenStartDate.AddSeconds(Math.Min(60*60*24, set.showDuration)); // can't show over a one day period
					if(date > chosenEndDate) { 
						continue; 
					}

					// set dates to reflect start of cycle
					set.currentCycleStart = chosenStartDate;
					set.currentCycleEnd = chosenEndDate;

					// check repeat purchases
					if(set.purchaseLimitRepeat > 0 && _delegate != null) {
						int timesPurchased = _delegate.TimesPurchasedWithinTimePeriod(set.setID, chosenStartDate, chosenEndDate);
						if(timesPurchased >= set.purchaseLimitRepeat) {
							continue;
						}
					}
				}
				else if(set.repeatMode == PromoRepeatMode.Weekly) {
					// check if enough time has passed to repeat weekly cycle
					DayOfWeek dayOfWeek = date.DayOfWeek;
					int currentDayInt = GetIntValueOfDay(dayOfWeek);
					// Seven is one more than any real gap (0 to 6), so the first parsed schedule
					// day always wins the first comparison.
					int minDayDifference = 7;
					string[] weeklyDates = set.repeatSchedule.Split(',');
					DateTime chosenStartDate = set.startDate.AddDays(-1);
					for(int i = 0; i < weeklyDates.Length; i++)
					{
						string repeatDay = weeklyDates[i].ToLower();
						// Unrecognised day names map to 0, which is below every real weekday value
						// and is therefore treated as a later day in the week.
						int repeatDayInt = GetIntValueOfDay(repeatDay);
						int dayDifference = 0;
						if(repeatDayInt > currentDayInt) {
							// Wraps across the week: today Tuesday (2) and schedule Friday (5)
							// gives 2 + 7 - 5 = 4 days back to last Friday.
							dayDifference =  (currentDayInt + (7 - repeatDayInt));
						}
						else {
							dayDifference = currentDayInt - repeatDayInt;
						}

						if(dayDifference < minDayDifference){
							minDayDifference = dayDifference;
							DateTime chosenDate = date.AddDays(-minDayDifference);
							// A candidate before the set's start date is ignored; the start date
							// minus one day stays in place to mark "no match" for the check below.
							if(chosenDate >= set.startDate) {
								chosenStartDate = new DateTime(chosenDate.Year, chosenDate.Month, chosenDate.Day, 0, 0, 0);	
							}
						}
					}
					if(chosenStartDate < set.startDate) {
						// no match for repeat schedule found yet between start date and end date
						continue;
					}

					DateTime chosenEndDate = chosenStartDate.AddSeconds(set.showDuration);
					if(date > chosenEndDate) {
						continue;
					}

					// set dates to reflect start of cycle
					set.currentCycleStart = chosenStartDate;
					set.currentCycleEnd = chosenEndDate;

					// check repeat purchases
					if(set.purchaseLimitRepeat > 0 && _delegate != null) {
						int timesPurchased = _delegate.TimesPurchasedWithinTimePeriod(set.setID, chosenStartDate, chosenEndDate);
						if(timesPurchased >= set.purchaseLimitRepeat) {
							Print("Promo set purchased too many times");
							continue;
						}
					}

				}
				else if(set.repeatMode == PromoRepeatMode.Monthly) {
					int currentDay = date.Day;
					string[] monthsOn = set.repeatSchedule.Split(',');
					int dayDifference = 0;
					for(int i = 0; i < monthsOn.Length; i++)
					{
						string dayStr = monthsOn[i];
						int dayVal;
						if(int.TryParse(dayStr, out dayVal))
						{
							// The schedule is read in ascending order: the last entry not after
							// today wins, and if the first entry is already after today the last
							// entry is used, taken from the previous month.
							if(dayVal > currentDay) {
								if(dayDifference > 0) { break; } else {
									dayStr = monthsOn[monthsOn.Length - 1];
									if(int.TryParse(dayStr, out dayVal)) {
										dayDifference = dayVal;
										break;
									}
								}
							}
							dayDifference = dayVal;
						}
					}

					// Zero means no schedule entry parsed, so the set is skipped.
					if(dayDifference == 0) { continue; }

					DateTime chosenStartDate =  set.startDate.AddDays(-1);
					//move back to 0 for start of month
					if(dayDifference > currentDay) {
						DateTime lastMonth = date.AddMonths(-1);
						DateTime monthStart = new DateTime(lastMonth.Year, lastMonth.Month, 1);
						// the schedule is either '1' indexed or specified as the day (about the same thing)
						chosenStartDate = monthStart.AddDays(dayDifference-1);
					}
					else {
						dayDifference = currentDay - dayDifference;
						chosenStartDate = date.AddDays(-dayDifference);
						chosenStartDate = new DateTime(chosenStartDate.Year, chosenStartDate.Month, chosenStartDate.Day, 0, 0, 0);
					}

					if(chosenStartDate < set.startDate) { continue; }

					DateTime chosenEndDate = chosenStartDate.AddSeconds(set.showDuration);
					if(date > chosenEndDate) { continue; }

					// set dates to reflect start of cycle
					set.currentCycleStart = chosenStartDate;
					set.currentCycleEnd = chosenEndDate;

					// check repeat purchases
					if(set.purchaseLimitRepeat > 0 && _delegate != null) {
						int timesPurchased = _delegate.TimesPurchasedWithinTimePeriod(set.setID, chosenStartDate, chosenEndDate);
						if(timesPurchased >= set.purchaseLimitRepeat) {
							continue;
						}
					}

				}
				else if(set.repeatMode == PromoRepeatMode.Yearly) {
					int currentDay = date.DayOfYear;
					string[] daysOn = set.repeatSchedule.Split(',');
					int dayDifference = 0;
					for(int i = 0; i < daysOn.Length; i++)
					{
						string dayStr = daysOn[i];
						int dayVal;
						if(int.TryParse(dayStr, out dayVal))
						{
							// Same rule as the monthly schedule, applied to day-of-year numbers; a
							// day past today is taken from the previous year.
							if(dayVal > currentDay) {
								if(dayDifference > 0) { break; } else {
									dayStr = daysOn[daysOn.Length - 1];
									if(int.TryParse(dayStr, out dayVal)) {
										dayDifference = dayVal;
										break;
									}
								}
							}
							dayDifference = dayVal;
						}
					}

					if(dayDifference == 0) { continue; }

					DateTime chosenStartDate =  set.startDate.AddDays(-1);
					//move back to 0 for start of year
					if(dayDifference > currentDay) {
						DateTime lastYear = new DateTime(date.Year-1, 1, 1);
						// the schedule is either '1' indexed or specified as the day (about the same thing)
						chosenStartDate = lastYear.AddDays(dayDifference-1);
					} 
					else {
						dayDifference = currentDay - dayDifference;
						chosenStartDate = date.AddDays(-dayDifference);
						chosenStartDate = new DateTime(chosenStartDate.Year, chosenStartDate.Month, chosenStartDate.Day, 0, 0, 0);
					}
					
					if(chosenStartDate < set.startDate) { continue; }
					
					DateTime chosenEndDate = chosenStartDate.AddSeconds(set.showDuration);
					if(date > chosenEndDate) { continue; }

					// set dates to reflect start of cycle
					set.currentCycleStart = chosenStartDate;
					set.currentCycleEnd = chosenEndDate;

					// check repeat purchases
					if(set.purchaseLimitRepeat > 0 && _delegate != null) {
						int timesPurchased = _delegate.TimesPurchasedWithinTimePeriod(set.setID, chosenStartDate, chosenEndDate);
						if(timesPurchased >= set.purchaseLimitRepeat) {
							continue;
						}
					}
				}

				else if(set.repeatMode == PromoRepeatMode.DayInterval) {

					int interval = 1; // one day per cycle
					// A schedule that does not parse as an integer keeps the one-day interval; a
					// set with an interval of 0 is added with no cycle dates set.
					if(!int.TryParse(set.repeatSchedule, out interval)) { interval = 1; }
					if(interval != 0) {
						// Truncates to whole days since the start date, then rounds down to a
						// multiple of the interval, e.g. 10 days with interval 3 gives a cycle
						// start 9 days after startDate.
						int daysDiff = (int)(date - set.startDate).TotalDays;
						int multiple = daysDiff / interval;
						int daysBack = multiple * interval;
						DateTime chosenStartDate = set.startDate.AddDays(daysBack);
						chosenStartDate = new DateTime(chosenStartDate.Year, chosenStartDate.Month, chosenStartDate.Day, 0, 0, 0);

						// The cycle start is truncated to midnight, so it is compared with the start
						// date's day; a start date with a time of day keeps its first cycle.
						if(chosenStartDate < set.startDate.Date) { continue; }

						DateTime chosenEndDate = chosenStartDate.AddSeconds(set.showDuration);
						if(date > chosenEndDate) { continue; }

						// set dates to reflect start of cycle
						set.currentCycleStart = chosenStartDate;
						set.currentCycleEnd = chosenEndDate;

						// check repeat purchases
						if(set.purchaseLimitRepeat > 0 && _delegate != null) {
							int timesPurchased = _delegate.TimesPurchasedWithinTimePeriod(set.setID, chosenStartDate, chosenEndDate);
							if(timesPurchased >= set.purchaseLimitRepeat) {
								continue;
							}
						}
					}

				}

				activePromos.Add(set);
			}
		}
	 
		private void IngestPromoData(string jsonData)
		{
			Print("Ingesting promo data");
			availablePromoItems.Clear();
			availablePromoItemsDict.Clear();
			availablePromoSets.Clear();
			// A top-level array or invalid text leaves this null, and nothing is ingested.
			Dictionary<string, object> serverResult = MiniJSON.Json.Deserialize(jsonData) as Dictionary<string, object>;
			if(serverResult == null) { return; }

			// fetch all available items
			object obj;
			if(serverResult.TryGetValue("items", out obj)) {

				// fetch available promo items
				foreach(object itemObj in obj as List<object>) {
					PlayFabPromoItem promoItem = new PlayFabPromoItem(itemObj as Dictionary<string, object>);
					if(promoItem != null) {
						availablePromoItems.Add(promoItem);
					}
				}
			}

			// add them all to the dictionary for easy lookup
			foreach(PlayFabPromoItem item in availablePromoItems) {
				// A duplicate productID keeps the last item listed with it.
				availablePromoItemsDict[item.productID] = item;
			}

			// fetch all available sets
			if(serverResult.TryGetValue("sets", out obj)) {
				
				// fetch available promo sets that meet the minimum version
				foreach(object setObj in obj as List<object>) {
					Dictionary<string, object> setDict = setObj as Dictionary<string, object>;
					if(!MeetsMinimumVersionRequirement(setDict)) { continue; }
					PlayFabPromoItemSet promoSet = new PlayFabPromoItemSet(setDict);
					availablePromoSets.Add(promoSet); // Multiple sets can use same products. They shouldn't though.
				}
			}
		}

		private bool MeetsMinimumVersionRequirement(Dictionary<string, object> data) {
			object minVersionObj;
			if(data.TryGetValue("min_version", out minVersionObj)) {
				string minVersion = minVersionObj.ToString();
				string[] requiredVersion = minVersion.Split('.');
				string[] currentVersion = Application.version.Split('.');
				for(int i = 0; i < requiredVersion.Length; i++) {
					int reqVal;
					int curVal;
					// Compares numeric parts from left to right; the first differing part decides,
					// e.g. min "1.10" against app "1.9" fails. Parts that are missing or not
					// numeric are skipped, and equal versions pass.
					if(i < currentVersion.Length && int.TryParse(requiredVersion[i], out reqVal) && int.TryParse(currentVersion[i], out curVal)) {
						if(reqVal > curVal) {
							return false;
						}
						if(curVal > reqVal) {
							return true;
						}
					}
				}
			}
			return true;
		}
		private int GetIntValueOfDay(DayOfWeek dayOfWeek) {
			switch(dayOfWeek) {
			case DayOfWeek.Monday:
				return 1;
			case DayOfWeek.Tuesday:
				return 2;
			case DayOfWeek.Wednesday:
				return 3;
			case DayOfWeek.Thursday:
				return 4;
			case DayOfWeek.Friday:
				return 5;
			case DayOfWeek.Saturday:
				return 6;
			case DayOfWeek.Sunday:
				return 7;
			default:
				return 0;
			}
		}
		private int GetIntValueOfDay(string abbreviatedDay) {
			// Only two-letter lowercase abbreviations match, and the caller lowercases but does
			// not trim the input; values map to Monday 1 through Sunday 7, the same scale as the
			// DayOfWeek overload.
			switch(abbreviatedDay) {
			case "mo":
				return 1;
			case "tu":
				return 2;
			case "we":
				return 3;
			case "th":
				return 4;
			case "fr":
				return 5;
			case "sa":
				return 6;
			case "su":
				return 7;
			default:
				return 0;
			}
		}

		private bool IsOnline() {
			return _reachability.status == InternetReachabilityVerifier.Status.NetVerified;
		}
	}
}
