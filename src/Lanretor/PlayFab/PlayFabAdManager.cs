/*
 * Fetches one key of title data, picks a currently running ad from it, then fetches that ad's
 * image content and returns the ad with its texture attached. A failed fetch, or no eligible ad,
 * ends in errorCallback, and resultCallback runs only once the image has arrived.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;
using MiniJSON;
using UnityEngine;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Picks one of the title's image ads (titleDataKey: {"ads": [...]}) running now, at random by
	/// weight, and loads its image for the device's asset size.
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/PlayFab Ad Manager")]
	public class PlayFabAdManager : SingletonBehaviour<PlayFabAdManager>
	{
		public string titleDataKey = "ImageAds";

		public void FetchImageAd(Action<PlayFabAdManager, PlayFabImageAd> resultCallback, Action<PlayFabAdManager, string> errorCallback)
		{
			PlayFabManager.Instance.FetchTitleData(new List<string> { titleDataKey }, (PlayFabManager manager, Dictionary<string, string> data) => {
				PlayFabImageAd ad = PickAd(data);
				if (ad == null)
				{
					if (errorCallback != null)
						errorCallback(this, "No image ad");
					return;
				}
				manager.FetchImageContent(ad.imagePath, (PlayFabManager m, Texture2D texture) => {
					ad.image = texture;
					if (resultCallback != null)
						resultCallback(this, ad);
				}, (PlayFabManager m, string error) => {
					if (errorCallback != null)
						errorCallback(this, error);
				});
			}, (PlayFabManager manager, string error) => {
				if (errorCallback != null)
					errorCallback(this, error);
			});
		}

		private PlayFabImageAd PickAd(Dictionary<string, string> data)
		{
			string json;
			if (!data.TryGetValue(titleDataKey, out json))
				return null;
			List<PlayFabImageAd> ads = new List<PlayFabImageAd>();
			Dictionary<string, object> parsed = Json.Deserialize(json) as Dictionary<string, object>;
			foreach (object ad in (List<object>)parsed["ads"])
			{
				PlayFabImageAd imageAd = new PlayFabImageAd((Dictionary<string, object>)ad);
				// An ad is eligible only between its start and end dates, inclusive, and only if
				// it has an image path.
				if (DateTime.Now >= imageAd.startDate && DateTime.Now <= imageAd.endDate && imageAd.imagePath != null)
					ads.Add(imageAd);
			}
			int total = 0;
			ads.ForEach(x => total += x.priorityWeight);
			// Weighted pick: with weights 3 and 1 the total is 4 and roll is 0 to 3. Rolls 0 to 2
			// drop below zero on the first ad, and roll 3 only on the second. Ads of weight 0 are
			// never picked, and with no eligible ad the method returns null.
			int roll = UnityEngine.Random.Range(0, total);
			foreach (PlayFabImageAd ad in ads)
			{
				roll -= ad.priorityWeight;
				if (roll < 0)
					return ad;
			}
			return null;
		}
	}
}
