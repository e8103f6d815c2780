/*
 * Wraps the Facebook Unity SDK in one scene component that handles initialization, read and
 * publish logins, logout detection, profile pictures and friend lists. Each operation calls an FB
 * entry point, and its completion delegate raises the matching class-wide event first and the
 * caller's one-off callback second. Init and LogOut each keep one stored callback next to their
 * events. LogOut starts a coroutine that polls FB.IsLoggedIn until it turns false and then
 * notifies. Friend pictures are cached as PNG files under the temporary cache path and reused
 * while they are under eight days old.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Lanretor.Network;
using Lanretor.Util;

namespace Lanretor.Social
{
	[AddComponentMenu("Lanretor/Managers/Facebook Manager")]
	public class FacebookManager : SingletonBehaviour<FacebookManager> 
	{
		/// <summary>
		/// Handle of the running logout poller. LogOutListener replaces it each time it restarts
		/// itself, so LogOut can stop the newest poller before starting another.
		/// </summary>
		private Coroutine _logOutListenerRoutine;

		/// <summary>
		/// The add accessor removes the handler before adding it, so subscribing the same delegate
		/// twice still leaves one copy, which fires once.
		/// </summary>
		public event Action<FacebookManager> Initialized { add { _initialized -= value; _initialized += value; } remove { _initialized -= value; } }
		private Action<FacebookManager> _initialized;

		/// <summary>
		/// The setter removes the new value from Initialized, so a delegate that is both subscribed
		/// and stored here is not run twice by OnInit.
		/// </summary>
		private Action<FacebookManager> InitializedCallback { get { return _initializedCallback; } set { Initialized -= value; _initializedCallback = value; } }
		private Action<FacebookManager> _initializedCallback;

		public event Action<FacebookManager, IResult> LoggedInWithReadPermissions { add { _loggedInWithReadPermissions -= value; _loggedInWithReadPermissions += value; } remove { _loggedInWithReadPermissions -= value; } }
		private Action<FacebookManager, IResult> _loggedInWithReadPermissions;

		public event Action<FacebookManager, IResult> FailedToLogInWithReadPermissions { add { _failedToLogInWithReadPermissions -= value; _failedToLogInWithReadPermissions += value; } remove { _failedToLogInWithReadPermissions -= value; } }
		private Action<FacebookManager, IResult> _failedToLogInWithReadPermissions;

		public event Action<FacebookManager, IResult> LoggedInWithPublishPermissions { add { _loggedInWithPublishPermissions -= value; _loggedInWithPublishPermissions += value; } remove { _loggedInWithPublishPermissions -= value; } }
		private Action<FacebookManager, IResult> _loggedInWithPublishPermissions;

		public event Action<FacebookManager, IResult> FailedToLogInWithPublishPermissions { add { _failedToLogInWithPublishPermissions -= value; _failedToLogInWithPublishPermissions += value; } remove { _failedToLogInWithPublishPermissions -= value; } }
		private Action<FacebookManager, IResult> _failedToLogInWithPublishPermissions;

		public event Action<FacebookManager> LoggedOut { add { _loggedOut -= value; _loggedOut += value; } remove { _loggedOut -= value; } }
		private Action<FacebookManager> _loggedOut;

		/// <summary>
		/// Works like InitializedCallback, but OnLogOut clears it after firing, so it runs for one
		/// logout only.
		/// </summary>
		private Action<FacebookManager> LoggedOutCallback { get { return _loggedOutCallback; } set { LoggedOut -= value; _loggedOutCallback = value; } }
		private Action<FacebookManager> _loggedOutCallback;


		public bool initOnAwake = true;

		/// <summary>
		/// Passed to FB.LogInWithReadPermissions and checked by HasReadPermissions.
		/// </summary>
		public List<string> readPermissions = new List<string>() {
			"public_profile",
			"email",
			"user_friends"
		};

		public List<string> publishPermissions = new List<string>() {
			"publish_actions"
		};

		/// <summary>
		/// True only when every listed permission is on the current token, and an empty list gives
		/// true. For example, a token with public_profile and email but not user_friends gives
		/// false.
		/// </summary>
		public bool HasReadPermissions {
			get {
				foreach (string neededPermission in readPermissions)
				{
					if (!HasPermission(neededPermission))
					{
						return false;
					}
				}
				return true;
			}
		}
		public bool HasPublishPermissions {
			get {
				foreach (string neededPermission in publishPermissions) {
					if (!HasPermission(neededPermission))
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Linear scan with ordinal string equality against the token's permission list.
		/// </summary>
		public bool HasPermission(string permission)
		{
			// Reads the permissions of the current access token; with no user logged in there is none.
			if (AccessToken.CurrentAccessToken == null) return false;
			foreach (string currentPermission in AccessToken.CurrentAccessToken.Permissions)
			{
				if (permission == currentPermission) return true;
			}
			return false;
		}

		public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

		/// <summary>
		/// Runs the base awake logic first, then initializes the SDK when initOnAwake is set.
		/// </summary>
		protected override void SingleAwake() 
		{
			base.SingleAwake();

			if (initOnAwake) 
			{
				Init();
			}
		}

		/// <summary>
		/// A non-null callback replaces any stored one, and null keeps the previous one. When the
		/// SDK is already initialized, only ActivateApp runs, and neither Initialized nor the
		/// stored callback fires on that path.
		/// </summary>
		public void Init(Action<FacebookManager> callback = null)
		{
			if (callback != null)
			{
				InitializedCallback = callback;
			}
			
			if (!FB.IsInitialized)
			{
				Print("Initializing Facebook SDK.");
				FB.Init (OnInit, OnHideUnity);
			}
			else
			{
				Print ("Facebook SDK already initialized.");
				FB.ActivateApp();
			}
		}

		/// <summary>
		/// Completion of FB.Init is not proof of success, so IsInitialized is checked again. On
		/// failure it only logs and no handler runs. On success the Initialized event runs before
		/// the stored callback.
		/// </summary>
		private void OnInit()
		{
			if (FB.IsInitialized)
			{
				Print ("Initialized Facebook SDK");
            	FB.ActivateApp();  

				if (_initialized != null) 
				{
					_initialized(this);
				}

				if (_initializedCallback != null) 
				{
					_initializedCallback(this);
				}
			}
			else
			{
				Print ("Failed to initialize the Facebook SDK");
			}
		}

		private void OnHideUnity(bool isGameShown)
		{
		}

		public void LogInWithReadPermissions(Action<FacebookManager, IResult> resultCallback, Action<FacebookManager, IResult> errorCallback)
		{
			// The result is classified in order: null, then error or cancel, then success only if
			// FB.IsLoggedIn. A result with no error that is not cancelled and not logged in
			// matches no branch, and nothing fires. A null result is passed on to handlers as
			// null.
			FB.LogInWithReadPermissions(readPermissions, delegate(ILoginResult result) {

				if (result == null) 
				{
					if (_failedToLogInWithReadPermissions != null)
					{
						_failedToLogInWithReadPermissions(this, result);
					}
					
					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
				{
					Print("Failed or cancelled log in with read permissions: " + result.Error);
					
					if (_failedToLogInWithReadPermissions != null)
					{
						_failedToLogInWithReadPermissions(this, result);
					}
					
					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else if (FB.IsLoggedIn)
				{
					if (_loggedInWithReadPermissions != null)
					{
						_loggedInWithReadPermissions(this, result);
					}
					
					if (resultCallback != null) 
					{
						resultCallback(this, result);
					}
				}

			});
		}

		public void LogInWithReadPermissions()
		{
			LogInWithReadPermissions(null, null);
		}

		/// <summary>
		/// Mirrors the read login with publishPermissions and the publish events, using the same
		/// branch order and the same silent fall-through.
		/// </summary>
		public void LogInWithPublishPermissions(Action<FacebookManager, IResult> resultCallback, Action<FacebookManager, IResult> errorCallback)
		{
			FB.LogInWithPublishPermissions(publishPermissions, delegate(ILoginResult result) {

				if (result == null) 
				{
					if (_failedToLogInWithPublishPermissions != null)
					{
						_failedToLogInWithPublishPermissions(this, result);
					}
					
					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
				{
					Print("Failed or cancelled log in with publish permissions: " + result.Error);

					if (_failedToLogInWithPublishPermissions != null)
					{
						_failedToLogInWithPublishPermissions(this, result);
					}

					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else if (FB.IsLoggedIn)
				{
					if (_loggedInWithPublishPermissions != null)
					{
						_loggedInWithPublishPermissions(this, result);
					}

					if (resultCallback != null) 
					{
						resultCallback(this, result);
					}
				}

			});
		}

		public void LogInWithPublishPermissions()
		{
			LogInWithPublishPermissions(null, null);
		}

		/// <summary>
		/// Returns at once when no one is logged in, and the callback is then neither stored nor
		/// called. The poller starts before FB.LogOut. Its first pass runs synchronously while
		/// still logged in, so it waits 0.1 s before checking again.
		/// </summary>
		public void LogOut(Action<FacebookManager> callback)
		{
			if (!FB.IsLoggedIn) return;

			if (callback != null)
			{
				LoggedOutCallback = callback;
			}

			if (_logOutListenerRoutine != null)
				StopCoroutine(_logOutListenerRoutine);
			
			_logOutListenerRoutine = StartCoroutine(LogOutListener());

			FB.LogOut();
		}

		public void LogOut()
		{
			LogOut(null);
		}

		/// <summary>
		/// While still logged in, each pass waits 0.1 s, starts a fresh copy of itself and stores
		/// that handle. The first pass that sees the user logged out calls OnLogOut once.
		/// </summary>
		private IEnumerator LogOutListener()
		{
			if (FB.IsLoggedIn)
			{
				yield return new WaitForSeconds(0.1f);
				_logOutListenerRoutine = StartCoroutine(LogOutListener());
			}
			else
			{
				OnLogOut();
			}

			yield break;
		}

		/// <summary>
		/// The LoggedOut event runs first, then the stored callback. Setting the callback to null
		/// afterwards keeps it from firing on later logouts.
		/// </summary>
		private void OnLogOut()
		{
			if (_loggedOut != null)
			{
				_loggedOut(this);
			}

			if (_loggedOutCallback != null)
			{
				_loggedOutCallback(this);
				LoggedOutCallback = null;
			}
		}

		public void FetchPictureForCurrentUser(int width, int height, bool getJSON, FacebookPictureType type, FacebookDelegate<IGraphResult> callback = null)
		{
			FetchPicture("me", width, height, getJSON, type, callback);
		}

		public void FetchPicture(string facebookId, int width, int height, bool getJSON, FacebookPictureType type, FacebookDelegate<IGraphResult> callback = null)
		{
			Dictionary<string, string> query = new Dictionary<string, string>();
			query.Add("width", width.ToString());
			query.Add("height", height.ToString());
			// redirect=0 asks the Graph API for a JSON description of the picture, and redirect=1
			// follows through to the image itself.
			query.Add("redirect", getJSON ? "0" : "1");
			// The enum name is lowercased for the query, so Normal becomes "normal".
			query.Add("type", type.ToString().ToLower());
			Print("Getting current user picture with width: " + query["width"] + " height: " + query["height"] + " redirect: " + query["redirect"] + " type: " + query["type"]);

			// The path is built by concatenation, so "me" becomes "/me/picture".
			FB.API("/" + facebookId + "/picture", HttpMethod.GET, callback, query);
		}

		public void FetchPictureForCurrentUser(int width, int height, FacebookPictureType type, Action<FacebookManager, Texture2D> resultCallback = null, Action<FacebookManager, string> errorCallback = null)
		{
			FetchPicture("me", width, height, type, resultCallback, errorCallback);
		}

		public void FetchPicture(string facebookId, int width, int height, FacebookPictureType type, Action<FacebookManager, Texture2D> resultCallback = null, Action<FacebookManager, string> errorCallback = null)
		{
			// Always asks for the redirected image so the result carries a Texture. Success is
			// judged only by an empty Error, and Texture is passed on unchecked.
			FetchPicture(facebookId, width, height, false, type, delegate(IGraphResult result) {
				if (String.IsNullOrEmpty(result.Error)) 
				{
					if (resultCallback != null) 
					{
						resultCallback(this, result.Texture);
					}
			 	}
				else 
				{
					if (errorCallback != null) 
					{
						errorCallback(this, result.Error);
					}
				}
			});
		}

		public void FetchFriendsForCurrentUser(Action<FacebookManager, List<FacebookFriend>> successCallback = null, Action<FacebookManager, IResult> errorCallback = null)
		{
			FetchFriends("me", successCallback, errorCallback);
		}

		public void FetchFriends(string facebookId, Action<FacebookManager, List<FacebookFriend>> successCallback = null, Action<FacebookManager, IResult> errorCallback = null)
		{
			// Success needs both no Error and a "data" list in ResultDictionary. An empty list
			// reaches successCallback as an empty list, and a missing "data" entry goes to
			// errorCallback with the raw result.
			FB.API("/" + facebookId + "/friends", HttpMethod.GET, delegate(IGraphResult result)
			{
				if (!String.IsNullOrEmpty(result.Error))
				{
					Print("Failed to fetch friends list: " + result.Error);
					
					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else 
				{
					Print("Fetched friends list");
					// This list is discarded, because TryGetValue assigns dataObject through its
					// out parameter.
					List<object> dataObject = new List<object>();

					if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "data", out dataObject)) 
					{
						List<FacebookFriend> friends = new List<FacebookFriend>();

						foreach (object friend in dataObject)
						{
							// Each raw entry is handed to the FacebookFriend constructor.
							friends.Add(new FacebookFriend(friend));
						}

						if (successCallback != null) 
						{
							successCallback(this, friends);
						}
					}
					else 
					{
						Print("Error in parsing friends list");

						if (errorCallback != null) 
						{
							errorCallback(this, result);
						}
					}
				}
			}); 
		}

		public void FetchInvitableFriendsForCurrentUser(Action<FacebookManager, List<FacebookInvitableFriend>> successCallback = null, Action<FacebookManager, IResult> errorCallback = null)
		{
			FetchInvitableFriends("me", successCallback, errorCallback);
		}

		public void FetchInvitableFriends(string facebookId, Action<FacebookManager, List<FacebookInvitableFriend>> successCallback = null, Action<FacebookManager, IResult> errorCallback = null)
		{
			// Same flow as FetchFriends, but against the invitable_friends edge and building
			// FacebookInvitableFriend entries.
			FB.API("/" + facebookId + "/invitable_friends", HttpMethod.GET, delegate(IGraphResult result)
			{
				if (!String.IsNullOrEmpty(result.Error))
				{
					Print("Failed to fetch friends list: " + result.Error);

					if (errorCallback != null) 
					{
						errorCallback(this, result);
					}
				}
				else 
				{
					Print("Fetched invitable friends list");
					List<object> dataObject = new List<object>();

					if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "data", out dataObject)) 
					{
						List<FacebookInvitableFriend> friends = new List<FacebookInvitableFriend>();

						foreach (object friend in dataObject)
						{
							friends.Add(new FacebookInvitableFriend(friend));
						}

						if (successCallback != null) 
						{
							successCallback(this, friends);
						}
					}
					else 
					{
						Print("Error in parsing invitable friends list");

						if (errorCallback != null)
						{
							errorCallback(this, result);
						}
					}
				}
			}); 
		}

		public void FetchPicture(FacebookInvitableFriend user, Action<FacebookManager, Texture2D> resultCallback)
		{
			// Loads from the friend's pictureURL through NetworkManager. A null texture produces
			// no call, and there is no error callback.
			NetworkManager.Instance.LoadTexture(user.pictureURL, delegate(Texture2D newTexture) {
				if (newTexture != null && resultCallback != null) 
				{
					resultCallback(this, newTexture);
				}
			});
		}

		/// <summary>
		/// The cache key is the friend id, so each friend has one file whatever width and height
		/// are requested, and a cached file is returned at whatever size it was saved.
		/// </summary>
		public void FetchPicture(FacebookFriend user, int width, int height, Action<FacebookManager, Texture2D> resultCallback = null, Action<FacebookManager, string> errorCallback = null) 
		{
			// Get cache folder and check for it
			string cacheFolderPath = Application.temporaryCachePath + "/ProfilePictures";
			if (!Directory.Exists(cacheFolderPath)) 
			{
				Print ("Creating photos directory");
				Directory.CreateDirectory(cacheFolderPath);
			}

			// Get cached texture
			string filePath = cacheFolderPath + "/" + user.id + ".png";
			if (File.Exists(filePath)) 
			{
				DateTime lastWriteDate = File.GetLastWriteTime(filePath);
				// Uses local time. A file written 7.5 days ago is reused, while one written 8.2
				// days ago is downloaded again.
				if ((DateTime.Now - lastWriteDate).TotalDays < 8)
				{
					byte[] data = File.ReadAllBytes(filePath);
					// The 128x128 size is only initial, because LoadImage resizes the texture to
					// the decoded image.
					Texture2D newTexture = new Texture2D(128, 128, TextureFormat.ARGB32, false);
					newTexture.LoadImage(data);
					Print ("Found recently cached photo: " + filePath);
					
					if (resultCallback != null)
						resultCallback(this, newTexture);
					return;
				}
				else
				{
					Print ("Cached photo is too old");
				}
			}

			// Attempt to fetch a new one
			Print ("Fetching new photo");
			// A download overwrites the cache file and refreshes its write time, which restarts
			// the eight-day window. Download errors go straight to errorCallback and leave the
			// cache untouched.
			FetchPicture(user.id, width, height, FacebookPictureType.Normal, delegate(FacebookManager fbManager, Texture2D newTexture) {
				File.WriteAllBytes(filePath, newTexture.EncodeToPNG());
				Print ("Downloaded and saved photo to cache: " + filePath);
				if (resultCallback != null)
					resultCallback(this, newTexture);
			}, errorCallback);
		}
	}
}
