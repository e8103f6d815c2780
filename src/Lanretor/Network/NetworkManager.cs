using System;
using System.Collections;
using Lanretor.Util;
using UnityEngine;

namespace Lanretor.Network
{
	/// <summary>
	/// Downloads content for the framework; the callback gets null when the download fails.
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/Network Manager")]
	public class NetworkManager : SingletonBehaviour<NetworkManager>
	{
		public void LoadTexture(string url, Action<Texture2D> callback)
		{
			StartCoroutine(LoadTextureRoutine(url, callback));
		}

		private IEnumerator LoadTextureRoutine(string url, Action<Texture2D> callback)
		{
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Print("Failed to load texture from " + url + ": " + www.error);
				callback(null);
			}
			else
			{
				callback(www.texture);
			}
		}
	}
}
