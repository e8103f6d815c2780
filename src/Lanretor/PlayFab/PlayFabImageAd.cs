/*
 * Builds an image ad from one parsed JSON object, reading each known key only when present, so
 * missing keys leave null, DateTime.MinValue or 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor;
using Lanretor.Data;
using Lanretor.Config;

namespace Lanretor.PlayFab
{
	public class PlayFabImageAd
	{
		public string id;
		public string targetURL;
		public string imagePath;
		public Texture2D image;
		public DateTime startDate;
		public DateTime endDate;
		public int priorityWeight;

		public PlayFabImageAd(Dictionary<string, object> data)
		{
			string langCode = SharedConfiguration.GetSystemLanguageCode ();
			object obj;

			if (data.TryGetValue("id", out obj))
				id = (string)obj;

			if (data.TryGetValue("target_url", out obj))
				targetURL = (string)obj;

			if (data.TryGetValue("image", out obj))
			{
				// The image entry is a map keyed by asset size plus "x", so an AssetSize of 2
				// reads "2x"; only the path is stored, and no texture is loaded here.
				int assetSize = SharedConfiguration.Instance.AssetSize;
				string key = assetSize.ToString () + "x";
				Dictionary<string, object> images = obj as Dictionary<string, object>;
				object image;
				if (images.TryGetValue (key, out image))
				{
					imagePath = (string)image;
				}
			}

			if (data.TryGetValue("start_date", out obj))
				DateTime.TryParse((string)obj, out startDate);

			if (data.TryGetValue("end_date", out obj))
				DateTime.TryParse((string)obj, out endDate);

			if (data.TryGetValue("weight", out obj))
			{
				string text = obj.ToString ();
				int result;
				// A non-numeric weight keeps the default of 0.
				if (int.TryParse (text, out result))
				{
					priorityWeight = result;
				}
			}
		}
	}
}
