/*
 * Reads the games list from one title-data key and loads each game's icon as a separate request.
 * FetchGamesList turns every element of the key's "games" array into a PlayFabMoreGamesEntry. The
 * caller then passes an entry to FetchIcon, which requests the content named by that entry's icon
 * field.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;
using MiniJSON;
using UnityEngine;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// A game of the maker's: {"name", "icon" (a content key), "url"}.
	/// </summary>
	public class PlayFabMoreGamesEntry
	{
		public string name;
		public string icon;
		public string url;

		public PlayFabMoreGamesEntry(Dictionary<string, object> data)
		{
			// Keys that are absent leave the matching field null.
			object obj;
			if (data.TryGetValue("name", out obj))
				name = (string)obj;
			if (data.TryGetValue("icon", out obj))
				icon = (string)obj;
			if (data.TryGetValue("url", out obj))
				url = (string)obj;
		}
	}

	/// <summary>
	/// Lists the maker's other games from the title data (titleDataKey: {"games": [...]}) and loads
	/// their icons from the title's content.
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/PlayFab More Games Manager")]
	public class PlayFabMoreGamesManager : SingletonBehaviour<PlayFabMoreGamesManager>
	{
		public string titleDataKey = "MoreGames";

		public void FetchGamesList(Action<PlayFabMoreGamesManager, List<PlayFabMoreGamesEntry>> resultCallback, Action<PlayFabMoreGamesManager, string> errorCallback)
		{
			PlayFabManager.Instance.FetchTitleData(new List<string> { titleDataKey }, (PlayFabManager manager, Dictionary<string, string> data) => {
				List<PlayFabMoreGamesEntry> games = new List<PlayFabMoreGamesEntry>();
				string json;
				// A missing key is not an error: resultCallback still runs, with an empty list.
				if (data.TryGetValue(titleDataKey, out json))
				{
					Dictionary<string, object> parsed = Json.Deserialize(json) as Dictionary<string, object>;
					foreach (object game in (List<object>)parsed["games"])
						games.Add(new PlayFabMoreGamesEntry((Dictionary<string, object>)game));
				}
				if (resultCallback != null)
					resultCallback(this, games);
			}, (PlayFabManager manager, string error) => {
				// Only a failed title-data request reaches errorCallback here.
				if (errorCallback != null)
					errorCallback(this, error);
			});
		}

		public void FetchIcon(PlayFabMoreGamesEntry entry, Action<PlayFabMoreGamesManager, Texture2D> resultCallback, Action<PlayFabMoreGamesManager, string> errorCallback)
		{
			// entry.icon is passed as the content key, so an entry built without an icon passes
			// null.
			PlayFabManager.Instance.FetchImageContent(entry.icon, (PlayFabManager manager, Texture2D texture) => {
				if (resultCallback != null)
					resultCallback(this, texture);
			}, (PlayFabManager manager, string error) => {
				if (errorCallback != null)
					errorCallback(this, error);
			});
		}
	}
}
