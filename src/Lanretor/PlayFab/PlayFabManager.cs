/*
 * Connects a Unity game to PlayFab. It logs the player in by Android device id or by Facebook
 * token, and keeps the returned session ticket, PlayFab id and Facebook id. On top of that session
 * it offers user data, leaderboards, friends, news, title data and receipt validation. Log in
 * starts from LogIn or from Facebook log in and log out events raised by the FacebookManager, and
 * every successful path validates queued purchases and raises LoggedIn. User data writes go
 * through a busy flag with room for one queued write, and profile names and pictures are cached as
 * files under the temporary cache path.
 */
using Facebook.Unity;
using MiniJSON;
using Lanretor.Config;
using Lanretor.Monetization;
using Lanretor.Network;
using Lanretor.Social;
using Lanretor.Util;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

namespace Lanretor.PlayFab
{
		/// <summary>
		/// Singleton component that also serves as the purchase validator; facebookManager and
		/// purchaseManager are filled from the same GameObject in SingleAwake when the inspector
		/// leaves them empty.
		/// </summary>
		[AddComponentMenu("Lanretor/Managers/PlayFab Manager")]
		public class PlayFabManager : SingletonBehaviour<PlayFabManager>, IPurchaseValidator
		{
				#region Private Fields

				/// <summary>
				/// Copied from PlayFabSettings.TitleId in SingleAwake and sent with both log in
				/// requests, so the title id must be configured before this component awakes.
				/// </summary>
				private string _titleId;

				/// <summary>
				/// Supplies user data and its metadata for writes; when null, the Get* helpers fall
				/// back to defaults and the parameterless UpdateUserData reports an error instead
				/// of writing.
				/// </summary>
				private IPlayFabDataSource _dataSource;

				/// <summary>
				/// Set only on a successful device id or Facebook log in; linking a Facebook
				/// account keeps the values from the earlier device log in.
				/// </summary>
				private string _sessionTicket;
				private string _playFabId;
				/// <summary>
				/// Empty after a device id log in or a Facebook log out, and set to the Facebook
				/// user id after a Facebook log in or a successful link.
				/// </summary>
				private string _facebookId;

				/// <summary>
				/// Backing delegate for LoggedIn; receives the user data and its version from the
				/// log in payload, or null and 0 when none was requested or returned.
				/// </summary>
				private event Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> _loggedIn;
				private event Action<PlayFabManager, string> _failedToLogIn;
				private event Action<PlayFabManager, UserAccountInfo> _fetchedAccountInfo;

				private event Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> _fetchedUserData;
				private event Action<PlayFabManager, uint> _updatedUserData;

				private event Action<PlayFabManager, List<PlayerLeaderboardEntry>> _fetchedLeaderboardScores;

				private event Action<Product, ValidationResult> _validatedPurchase;

				public FacebookManager facebookManager;
				public PurchaseManager purchaseManager;

				private SharedConfiguration _sharedConfiguration;

				public bool logInOnStart = true;

				/// <summary>
				/// Purchases that arrived while no session existed; created in SingleAwake, then
				/// drained and cleared by ValidatePendingPurchases after each successful log in or
				/// link.
				/// </summary>
				private List<PendingPurchase> _pendingPurchases;

				/// <summary>
				/// Pairs a product with the caller's callback so that the result can still be
				/// delivered when validation finally runs after log in.
				/// </summary>
				private struct PendingPurchase
				{
						public Product purchasedProduct;
						public Action<Product, ValidationResult> callback;

						public PendingPurchase(Product purchasedProduct, Action<Product, ValidationResult> callback)
						{
								this.purchasedProduct = purchasedProduct;
								this.callback = callback;
						}
				}

				/// <summary>
				/// True from the moment an UpdateUserData request is sent until its success or
				/// error callback runs; while it is true, new writes are parked instead of sent.
				/// </summary>
				private bool _isUpdatingUserData = false;
				/// <summary>
				/// Set when a write is parked. Only one operation is kept, so a second write during
				/// the same request replaces the first parked one, and the first one's callbacks
				/// are never called.
				/// </summary>
				private bool _hasQueuedUpdateUserData = false;
				private UpdateUserDataOperation _queuedUpdateUserDataOperation;

				#endregion

				#region Public Properties

				public IPlayFabDataSource DataSource
				{
						get { return _dataSource; }
						set { _dataSource = value; }
				}

				public string SessionTicket
				{
						get { return _sessionTicket; }
				}

				public string PlayFabId
				{
						get { return _playFabId; }
				}

				public string FacebookId
				{
						get { return _facebookId; }
				}

				/// <summary>
				/// Unity's per-device identifier, sent as the Android device id both for log in and
				/// for unlinking the device from an account.
				/// </summary>
				public string DeviceId
				{
						get { return SystemInfo.deviceUniqueIdentifier; }
				}

				public string OperatingSystem
				{
						get { return SystemInfo.operatingSystem; }
				}

				public string DeviceModel
				{
						get { return SystemInfo.deviceModel; }
				}

				/// <summary>
				/// Asks the PlayFab client API directly rather than checking _sessionTicket, so it
				/// reflects the SDK's own session state.
				/// </summary>
				public bool IsLoggedIn
				{
						get { return PlayFabClientAPI.IsClientLoggedIn(); }
				}

				/// <summary>
				/// Each add accessor removes the handler before adding it, so subscribing the same
				/// delegate twice leaves one registration that is called once per event. The other
				/// events below follow the same pattern.
				/// </summary>
				public event Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> LoggedIn
				{
						add
						{
								_loggedIn -= value;
								_loggedIn += value;
						}
						remove
						{
								_loggedIn -= value;
						}
				}

				public event Action<PlayFabManager, string> FailedToLogIn
				{
						add
						{
								_failedToLogIn -= value;
								_failedToLogIn += value;
						}
						remove
						{
								_failedToLogIn -= value;
						}
				}

				public event Action<PlayFabManager, UserAccountInfo> FetchedAccountInfo
				{
						add
						{
								_fetchedAccountInfo -= value;
								_fetchedAccountInfo += value;
						}
						remove
						{
								_fetchedAccountInfo -= value;
						}
				}

				public event Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> FetchedUserData
				{
						add
						{
								_fetchedUserData -= value;
								_fetchedUserData += value;
						}
						remove
						{
								_fetchedUserData -= value;
						}
				}

				public event Action<PlayFabManager, uint> UpdatedUserData
				{
						add
						{
								_updatedUserData -= value;
								_updatedUserData += value;
						}
						remove
						{
								_updatedUserData -= value;
						}
				}

				public event Action<PlayFabManager, List<PlayerLeaderboardEntry>> FetchedLeaderboardScores
				{
						add
						{
								_fetchedLeaderboardScores -= value;
								_fetchedLeaderboardScores += value;
						}
						remove
						{
								_fetchedLeaderboardScores -= value;
						}
				}

				public bool IsUpdatingUserData
				{
						get
						{
								return _isUpdatingUserData;
						}
				}

				#endregion

				#region Unity Methods

				/// <summary>
				/// Runs the base setup first, then resolves collaborators from this GameObject when
				/// they are not assigned. Facebook log in and log out are wired here, so a later
				/// Facebook session change links or switches the PlayFab account without any
				/// caller.
				/// </summary>
				protected override void SingleAwake()
				{
						base.SingleAwake();

						_titleId = PlayFabSettings.TitleId;

						_pendingPurchases = new List<PendingPurchase>();

						if (facebookManager == null)
						{
								facebookManager = GetComponent<FacebookManager>();
						}
						// GetComponent can return null; the subscriptions are then skipped, and
						// Facebook session changes no longer reach this manager.
						if (facebookManager != null)
						{
								facebookManager.LoggedInWithReadPermissions += OnFacebookLogIn;
								facebookManager.LoggedOut += OnFacebookLogOut;
						}

						if (purchaseManager == null)
						{
								purchaseManager = GetComponent<PurchaseManager>();
						}

						if (_sharedConfiguration == null)
						{
								_sharedConfiguration = SharedConfiguration.Instance;
						}
				}

				/// <summary>
				/// Automatic log in runs only when logInOnStart is set and the SDK has no session
				/// yet.
				/// </summary>
				void Start()
				{
						if (!IsLoggedIn && logInOnStart)
						{
								LogIn();
						}
				}

				/// <summary>
				/// Subscribed by LogIn when Facebook was not ready. It re-enters LogIn once
				/// Facebook reports that it is initialized, using the default getUserData of true.
				/// </summary>
				void OnFacebookInitialize(FacebookManager manager)
				{
						if (!IsLoggedIn)
						{
								LogIn();
						}
				}

				#endregion

				#region Log In Methods

				/// <summary>
				/// Chooses the log in route from Facebook's state. If Facebook is not initialized,
				/// it waits for initialization and starts it unless the FacebookManager initializes
				/// on awake. Once initialized, it uses the Facebook token when a Facebook session
				/// exists and the device id otherwise. Example: a first launch with no Facebook
				/// session goes through OnFacebookInitialize, comes back here and ends in
				/// LogInWithDeviceId.
				/// </summary>
				public void LogIn(bool getUserData = true)
				{
						if (!FB.IsInitialized)
						{
								Print("Facebook is not initialized. Listening.");
								facebookManager.Initialized += OnFacebookInitialize;
								if (!facebookManager.initOnAwake)
								{
										Print("Initializing Facebook.");
										facebookManager.Init();
								}
						} else
						{
								Print("Facebook is initialized.");
								if (FB.IsLoggedIn)
								{
										Print("Active Facebook session found. Logging into PlayFab with Facebook account.");
										LogInWithFacebookAccount(getUserData);
								} else
								{
										Print("No active Facebook session. Logging into PlayFab with Device Id.");
										LogInWithDeviceId(getUserData);
								}
						}
				}

				/// <summary>
				/// Logs in with the device identifier and CreateAccount set, so an unknown device
				/// gets a new PlayFab account. When getUserData is true, the combined info
				/// parameters ask for user data in the log in result, which OnLogInWithDeviceId
				/// forwards through LoggedIn.
				/// </summary>
				public void LogInWithDeviceId(bool getUserData = true)
				{
						Print("Logging in with Device Id.");

						LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest();
						request.TitleId = _titleId;
						request.AndroidDeviceId = this.DeviceId;
						request.OS = OperatingSystem;
						request.AndroidDevice = DeviceModel;
						request.CreateAccount = true;
						if (getUserData)
						{
								request.InfoRequestParameters = new GetPlayerCombinedInfoRequestParams();
								request.InfoRequestParameters.GetUserData = getUserData;
						}

						PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLogInWithDeviceId, OnLogInWithDeviceIdFailed);
				}

				/// <summary>
				/// Acts only when Facebook really holds a session; a Facebook result without a
				/// session leaves the PlayFab session as it is.
				/// </summary>
				void OnFacebookLogIn(FacebookManager facebookManager, IResult result)
				{
						if (FB.IsLoggedIn)
						{
								Print("Logged into Facebook.");
								LinkOrLogInWithFacebookAccount();
						}
				}

				/// <summary>
				/// After Facebook logs out, clears the stored Facebook id and logs in again by
				/// device id, with user data requested.
				/// </summary>
				void OnFacebookLogOut(FacebookManager facebookManager)
				{
			  		if (!FB.IsLoggedIn)
						{
				    		_facebookId = string.Empty;
								LogInWithDeviceId();
						}
				}

				/// <summary>
				/// Tries to attach the current Facebook token to the account already logged in, and
				/// the failure handler turns conflicts into a plain Facebook log in. Requires
				/// AccessToken.CurrentAccessToken to be set; the callers check FB.IsLoggedIn before
				/// calling this.
				/// </summary>
				public void LinkOrLogInWithFacebookAccount()
				{
						Print("Linking with Facebook account.");
						LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
						request.AccessToken = AccessToken.CurrentAccessToken.TokenString;
						PlayFabClientAPI.LinkFacebookAccount(request, OnLinkFacebookAccount, OnLinkFacebookAccountFailed);
				}

				/// <summary>
				/// Unlinks the device id so the device no longer opens this account. The unlink
				/// request is only sent here and its result is only logged, while the Facebook id,
				/// pending purchases and LoggedIn go ahead at once. LoggedIn carries null data and
				/// version 0 because no data was fetched on this path.
				/// </summary>
				void OnLinkFacebookAccount(LinkFacebookAccountResult result)
				{
						Print("Linked with Facebook account. Unlinking Device from account.");

						UnlinkAndroidDeviceIDRequest request = new UnlinkAndroidDeviceIDRequest();
						request.AndroidDeviceId = DeviceId;

						PlayFabClientAPI.UnlinkAndroidDeviceID(request, OnUnlinkDeviceId, OnUnlinkDeviceIdFailed);

						_facebookId = AccessToken.CurrentAccessToken.UserId;
						ValidatePendingPurchases();
						if (_loggedIn != null)
						{
								_loggedIn(this, null, 0);
						}
				}

				void OnUnlinkDeviceId(global::PlayFab.SharedModels.PlayFabResultCommon result)
				{
						Print("Unlinked Device Id from account");
				}

				void OnUnlinkDeviceIdFailed(PlayFabError error)
				{
						Print("Failed to unlink Device Id from account: " + error.ErrorMessage);
				}

				/// <summary>
				/// Both conflict codes mean the token or the account is already paired elsewhere.
				/// Logging in with the token then switches the session to the account that owns the
				/// Facebook login, leaving the device account behind. Any other error is reported
				/// through FailedToLogIn.
				/// </summary>
				void OnLinkFacebookAccountFailed(PlayFabError error)
				{
						if (error.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed)
						{
								Print("The specified Facebook account is already tied to another account. Logging in using Facebook account instead.");
								LogInWithFacebookAccount();
						} else if (error.Error == PlayFabErrorCode.AccountAlreadyLinked)
						{
								Print("This account is already tied to another Facebook account. Logging in using Facebook account instead.");
								LogInWithFacebookAccount();
						} else
						{
								Print("Failed to link with Facebook account: " + error.ErrorMessage);
								if (_failedToLogIn != null)
								{
										_failedToLogIn(this, error.ErrorMessage);
								}
						}
				}

				/// <summary>
				/// CreateAccount is false, so a Facebook user without a PlayFab account yields
				/// AccountNotFound, which OnLogInWithFacebookAccountFailed turns into a device id
				/// log in.
				/// </summary>
				void LogInWithFacebookAccount(bool getUserData = true)
				{
						Print("Logging in with Facebook account.");
						LoginWithFacebookRequest request = new LoginWithFacebookRequest();
						request.TitleId = _titleId;
						request.AccessToken = AccessToken.CurrentAccessToken.TokenString;
						request.CreateAccount = false;
						if (getUserData)
						{
								request.InfoRequestParameters = new GetPlayerCombinedInfoRequestParams();
								request.InfoRequestParameters.GetUserData = getUserData;
						}

						PlayFabClientAPI.LoginWithFacebook(request, OnLogInWithFacebookAccount, OnLogInWithFacebookAccountFailed);
				}

				/// <summary>
				/// Stores the session and clears the Facebook id. If a Facebook session also
				/// exists, it hands over to linking; LoggedIn is then raised by the link or
				/// Facebook log in callbacks, not with the user data returned here. Otherwise
				/// pending purchases are sent for validation before LoggedIn fires.
				/// </summary>
				void OnLogInWithDeviceId(LoginResult result)
				{
						Print("Logged in with Device Id.");
						_sessionTicket = result.SessionTicket;
						_playFabId = result.PlayFabId;
						_facebookId = string.Empty;

						if (result.NewlyCreated)
						{
								Print("New account created. No user data.");
						}

						if (FB.IsLoggedIn)
						{
								Print("Facebook session found. Attempting to link Facebook account with current PlayFab account.");
								LinkOrLogInWithFacebookAccount();
						} else
						{
								ValidatePendingPurchases();
								if (_loggedIn != null)
								{
										// Data is forwarded only when the request asked for it and
										// the payload carries it; otherwise listeners get null and
										// version 0.
										if (result.InfoResultPayload != null && result.InfoResultPayload.UserData != null)
										{
												_loggedIn(this, result.InfoResultPayload.UserData, result.InfoResultPayload.UserDataVersion);
										} else
										{
												_loggedIn(this, null, 0);
										}
								}
						}
				}

				/// <summary>
				/// Reported to FailedToLogIn listeners with the server's message; no retry happens
				/// here.
				/// </summary>
				void OnLogInWithDeviceIdFailed(PlayFabError error)
				{
						Print("Failed to log in with Device Id: " + error.ErrorMessage);
						if (_failedToLogIn != null)
						{
								_failedToLogIn(this, error.ErrorMessage);
						}
				}

				/// <summary>
				/// Follows the same order as the device path: session values first, then pending
				/// purchases, then LoggedIn with any user data from the payload. The Facebook id
				/// comes from the current Facebook token, not from the PlayFab result.
				/// </summary>
				void OnLogInWithFacebookAccount(LoginResult result)
				{
						Print("Logged in with Facebook account.");
						_sessionTicket = result.SessionTicket;
						_playFabId = result.PlayFabId;
						_facebookId = AccessToken.CurrentAccessToken.UserId;

						ValidatePendingPurchases();
						if (_loggedIn != null)
						{
								if (result.InfoResultPayload != null && result.InfoResultPayload.UserData != null)
								{
										_loggedIn(this, result.InfoResultPayload.UserData, result.InfoResultPayload.UserDataVersion);
								} else
								{
										_loggedIn(this, null, 0);
								}
						}
				}

				/// <summary>
				/// Only AccountNotFound is handled; any other error code is not logged and raises
				/// no FailedToLogIn.
				/// </summary>
				void OnLogInWithFacebookAccountFailed(PlayFabError error)
				{
						if (error.Error == PlayFabErrorCode.AccountNotFound)
						{
								Print("Log in with Facebook account failed. No account tied to this Facebook account. Logging in with Device Id instead.");
								this.LogInWithDeviceId();
						}
				}

				#endregion

				#region Generic Id Methods
				/// <summary>
				/// Attaches an id from another service to the current account. Both callbacks are
				/// empty, so neither success nor failure is reported.
				/// </summary>
				void AddGenericID(string serviceName, string userId)
				{
						GenericServiceId genericId = new GenericServiceId();
						genericId.ServiceName = serviceName;
						genericId.UserId = userId;
						AddGenericIDRequest request = new AddGenericIDRequest();
						request.GenericId = genericId;
						PlayFabClientAPI.AddGenericID(request, OnAddGenericId, OnAddGenericIdError);
				}

				void OnAddGenericId(AddGenericIDResult result)
				{
				}

				void OnAddGenericIdError(PlayFabError error)
				{
				}
				#endregion

				#region Fetch Information Methods

				/// <summary>
				/// Raises FetchedAccountInfo first and then the caller's callback, both with the
				/// same account info. Errors go to the callback only, not to any event.
				/// </summary>
				public void FetchAccountInfo(string playFabId, Action<PlayFabManager, UserAccountInfo> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						GetAccountInfoRequest request = new GetAccountInfoRequest();
						request.PlayFabId = playFabId;
						PlayFabClientAPI.GetAccountInfo(request,
						(result) => {
								if (_fetchedAccountInfo != null)
								{
										_fetchedAccountInfo(this, result.AccountInfo);
								}

								if (resultCallback != null)
								{
										resultCallback(this, result.AccountInfo);
								}
						},
						(error) => {
								Print("Failed to fetch account info: [" + error.Error + "] " + error.ErrorMessage);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// Uses the data source's version, so the server is asked for data only if it
				/// changed since that version. With no data source the version is 0 and the fetch
				/// is unconditional.
				/// </summary>
				public void FetchUserData(Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						FetchUserData(GetDataVersion(), resultCallback, errorCallback);
				}

				/// <summary>
				/// A dataVersion of 0 leaves IfChangedFromDataVersion unset, so the full data is
				/// requested. The FetchedUserData event fires before the caller's callback, and
				/// both get the returned data and DataVersion.
				/// </summary>
				public void FetchUserData(uint dataVersion = 0, Action<PlayFabManager, Dictionary<string, UserDataRecord>, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Print("Fetching user data.");
						GetUserDataRequest request = new GetUserDataRequest();
						// Reads the id stored at log in; before any log in it is null.
						request.PlayFabId = PlayFabId;
						if (dataVersion > 0)
						{
								request.IfChangedFromDataVersion = dataVersion;
						}
						PlayFabClientAPI.GetUserData(request,
					    (result) => {
								Print("Fetched user data.");
								if (_fetchedUserData != null)
								{
										_fetchedUserData(this, result.Data, result.DataVersion);
								}
								if (resultCallback != null)
								{
										resultCallback(this, result.Data, result.DataVersion);
								}
						},
				    (error) => {
								Print("Failed to fetch user data: [" + error.Error + "] " + error.ErrorMessage);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}
				#endregion

				#region Update User Data Methods

				/// <summary>
				/// Without a data source, the error callback receives a fixed message and nothing
				/// is sent. With one, its user data and metadata are written.
				/// </summary>
				public void UpdateUserData(Action<PlayFabManager, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						if (_dataSource == null)
						{
								if (errorCallback != null)
								{
										errorCallback(this, "No data source found");
								}
								return;
						}
						UpdateUserData(GetUserData(), resultCallback, errorCallback);
				}

				/// <summary>
				/// Takes the timestamp, app version and data model version from the data source, or
				/// DateTime.Now, Application.version and "0" when there is none. The timestamp goes
				/// through Convert.ToString, so its text follows the current culture's date format.
				/// </summary>
				public void UpdateUserData(Dictionary<string, string> userData, Action<PlayFabManager, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						UpdateUserData(userData, Convert.ToString(GetSaveDataTimestamp()), GetApplicationVersion(), GetDataModelVersion(), resultCallback, errorCallback);
				}

				/// <summary>
				/// Replays a parked write with its own callbacks. The metadata step is skipped
				/// because the final overload already added Metadata to this dictionary before
				/// parking it.
				/// </summary>
				public void UpdateUserData(UpdateUserDataOperation operation)
				{
						UpdateUserData(operation.userData, operation.resultCallback, operation.errorCallback);
				}

				/// <summary>
				/// Called from both the success and the error callback, so a parked write still
				/// goes out after a failed one. The busy flag was reset just before this call, so
				/// the replay is sent at once and sets the flag again. The stored operation is
				/// cleared only after UpdateUserData has read its data and callbacks.
				/// </summary>
				private void UpdateQueuedUserDataIfExists()
				{
						if (_hasQueuedUpdateUserData && !_queuedUpdateUserDataOperation.isEmpty)
						{
								Print("Updating queued Update User Data operation");
								_hasQueuedUpdateUserData = false;
								UpdateUserData(_queuedUpdateUserDataOperation);
								_queuedUpdateUserDataOperation.Clear();
						}
				}

				/// <summary>
				/// Builds the write from a PlayFabData object's own data and metadata instead of
				/// the data source. A null dictionary is replaced by an empty one, so at least the
				/// Metadata key is written.
				/// </summary>
				public void UpdateUserData(PlayFabData playFabData, Action<PlayFabManager, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Dictionary<string, string> userData = playFabData.GetUserData();

						if (userData == null)
						{
								Print("User data is null");
								userData = new Dictionary<string, string>();
						}

						UpdateUserData(userData, playFabData.GetSaveDataTimestamp().ToString(), playFabData.GetApplicationVersion(), playFabData.GetDataModelVersion(), resultCallback, errorCallback);
				}

				/// <summary>
				/// Adds a Metadata entry, a JSON object with Timestamp, AppVersion and
				/// DataModelVersion, into the passed dictionary itself. If the caller already
				/// supplied Metadata, the three arguments are ignored. Example: a dictionary
				/// holding only coins is sent as coins plus Metadata with the three values. Only
				/// one request runs at a time; see _isUpdatingUserData.
				/// </summary>
				public void UpdateUserData(Dictionary<string, string> userData, string timeStamp, string appVersion, string dataModelVersion, Action<PlayFabManager, uint> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Print("Updating user data.");

						if (!userData.ContainsKey("Metadata"))
						{
								var metadata = new Dictionary<string, string>();
								metadata.Add("Timestamp", timeStamp);
								metadata.Add("AppVersion", appVersion);
								metadata.Add("DataModelVersion", dataModelVersion);

								userData.Add("Metadata", Json.Serialize(metadata));
						}

						// Parking happens after the metadata step, so a parked write keeps the
						// timestamp from the moment it was requested.
						if (_isUpdatingUserData)
						{
								Print("Update User Data operation in progress. Queueing new operation for later.");
								_queuedUpdateUserDataOperation = new UpdateUserDataOperation(userData, resultCallback, errorCallback);
								_hasQueuedUpdateUserData = true;
								return;
						}

						// Set before the request is sent and reset first thing in both callbacks,
						// so a listener that starts another write from its callback has it sent
						// rather than parked.
						_isUpdatingUserData = true;

						UpdateUserDataRequest request = new UpdateUserDataRequest();
						request.Data = userData;

						PlayFabClientAPI.UpdateUserData(request,
						(result) => {
								Print("Updated user data.");
								_isUpdatingUserData = false;
								if (_updatedUserData != null)
								{
										_updatedUserData(this, result.DataVersion);
								}
								if (resultCallback != null)
								{
										resultCallback(this, result.DataVersion);
								}
								UpdateQueuedUserDataIfExists();
						},
						(error) => {
								Print("Failed to update user data: [" + error.Error + "] " + error.ErrorMessage);
								_isUpdatingUserData = false;
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
								UpdateQueuedUserDataIfExists();
						});
				}

				/// <summary>
				/// These helpers read from the data source when one is set and otherwise return
				/// fixed defaults.
				/// </summary>
				private DateTime GetSaveDataTimestamp()
				{
						return _dataSource == null ? DateTime.Now : _dataSource.GetSaveDataTimestamp();
				}

				private string GetApplicationVersion()
				{
						return _dataSource == null ? Application.version : _dataSource.GetApplicationVersion();
				}

				private string GetDataModelVersion()
				{
						return _dataSource == null ? "0" : _dataSource.GetDataModelVersion();
				}

				/// <summary>
				/// A result of 0 here makes FetchUserData request the data unconditionally.
				/// </summary>
				private uint GetDataVersion()
				{
						return _dataSource == null ? 0 : _dataSource.GetDataVersion();
				}

				/// <summary>
				/// Returns null without a data source; the parameterless UpdateUserData checks for
				/// that case before calling this.
				/// </summary>
				private Dictionary<string, string> GetUserData()
				{
						return _dataSource == null ? null : _dataSource.GetUserData();
				}

				#endregion

				#region Fetch Leaderboards / Social Methods

				/// <summary>
				/// Requests the friends list with default request options. The callback receives
				/// the list as returned, including each friend's FacebookInfo when present, which
				/// the name and picture helpers read.
				/// </summary>
				public void FetchFriendsList(Action<PlayFabManager, List<FriendInfo>> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Print("Fetching friends list");
						GetFriendsListRequest request = new GetFriendsListRequest();
						PlayFabClientAPI.GetFriendsList(request,
						(result) => {
								Print("Retrieved friends list");
								if (resultCallback != null)
								{
										resultCallback(this, result.Friends);
								}
						},
						(error) => {
								Print("Failed to get friends: [" + error.Error + "] " + error.ErrorMessage);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// friendsOnly selects the friend leaderboard, which also includes Facebook
				/// friends; otherwise the global leaderboard for the statistic is read. Either way
				/// the read starts at startPosition and returns at most maxResults entries. Neither
				/// branch raises FetchedLeaderboardScores.
				/// </summary>
				public void FetchLeaderboardScores(string name, bool friendsOnly = false, int startPosition = 0, int maxResults = 10, Action<PlayFabManager, List<PlayerLeaderboardEntry>> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						if (friendsOnly)
						{
								GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest();
								request.StatisticName = name;
								request.StartPosition = startPosition;
								request.MaxResultsCount = maxResults;
								request.IncludeFacebookFriends = true;
								PlayFabClientAPI.GetFriendLeaderboard(request,
										(result) => {
												Print("Fetched friend leaderboard score");
												if (resultCallback != null)
												{
														resultCallback(this, result.Leaderboard);
												}
										},
										(error) => {
												Print("Failed to get friend leaderboard score: [" + error.Error + "] " + error.ErrorMessage);
												if (errorCallback != null)
												{
														errorCallback(this, error.ErrorMessage);
												}
										});
						} else
						{
								GetLeaderboardRequest request = new GetLeaderboardRequest();
								request.StatisticName = name;
								request.StartPosition = startPosition;
								request.MaxResultsCount = maxResults;
								PlayFabClientAPI.GetLeaderboard(request,
										(result) => {
												Print("Fetched leaderboard score");
												if (resultCallback != null)
												{
														resultCallback(this, result.Leaderboard);
												}
										},
										(error) => {
												Print("Failed to get leaderboard score: [" + error.Error + "] " + error.ErrorMessage);
												if (errorCallback != null)
												{
														errorCallback(this, error.ErrorMessage);
												}
										});
						}
				}

				/// <summary>
				/// Centers the read on the logged-in player's stored PlayFabId. maxResults defaults
				/// to 2 here, and FetchLeaderboardFeaturedScores passes 3.
				/// </summary>
				public void FetchLeaderboardScoresAroundPlayer(string name, bool friendsOnly = false, int maxResults = 2, Action<PlayFabManager, List<PlayerLeaderboardEntry>> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						if (friendsOnly)
						{
								GetFriendLeaderboardAroundPlayerRequest request = new GetFriendLeaderboardAroundPlayerRequest();
								request.StatisticName = name;
								request.PlayFabId = PlayFabId;
								request.MaxResultsCount = maxResults;
								PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(request,
										(result) => {
												Print("Fetched friend leaderboard around player");
												if (resultCallback != null)
												{
														resultCallback(this, result.Leaderboard);
												}
										},
										(error) => {
												Print("Failed to get friend leaderboard score around player: [" + error.Error + "] " + error.ErrorMessage);
												if (errorCallback != null)
												{
														errorCallback(this, error.ErrorMessage);
												}
										});
						} else
						{
								GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest();
								request.StatisticName = name;
								request.PlayFabId = PlayFabId;
								request.MaxResultsCount = maxResults;
								PlayFabClientAPI.GetLeaderboardAroundPlayer(request,
										(result) => {
												Print("Fetched leaderboard around player");
												if (resultCallback != null)
												{
														resultCallback(this, result.Leaderboard);
												}
										},
										(error) => {
												Print("Failed to get leaderboard score around player: [" + error.Error + "] " + error.ErrorMessage);
												if (errorCallback != null)
												{
														errorCallback(this, error.ErrorMessage);
												}
										});
						}
				}

				/// <summary>
				/// Writes a single statistic update carrying score.Value; the success callback gets
				/// only the manager, with no data.
				/// </summary>
				public void SubmitLeaderboardScore(string name, EncryptedInt score, Action<PlayFabManager> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Print("Submitting leaderboard score: " + name + " with value: " + score.Value);
						StatisticUpdate statistic = new StatisticUpdate();
						statistic.StatisticName = name;
						statistic.Value = score.Value;
						UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
						request.Statistics = new List<StatisticUpdate>() { statistic };
						PlayFabClientAPI.UpdatePlayerStatistics(request,
						(result) => {
								Print("Updated player score: " + name + " with value: " + score.Value);
								if (resultCallback != null)
								{
										resultCallback(this);
								}
						},
						(error) => {
								Print("Failed to update statistic: [" + error.Error + "] " + error.ErrorMessage);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// Reads the top 6 entries and looks for the player; if found, the top 6 are
				/// returned as they are. If not, it reads 3 entries around the player. When the
				/// player's own entry there has a position and value above 0, it returns the first
				/// 3 top entries followed by those 3; otherwise it returns the top 6. Example: a
				/// player at position 40 gets the first three top entries plus the three entries
				/// around 40, six in total.
				/// </summary>
				public void FetchLeaderboardFeaturedScores(string name, bool friendsOnly = false, Action<PlayFabManager, List<PlayerLeaderboardEntry>> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						Print("Fetching featured leaderboard scores");

						FetchLeaderboardScores(name, friendsOnly, 0, 6,
						(PlayFabManager manager, List<PlayerLeaderboardEntry> topLeaderboard) => {
								int rank = -1;
								foreach (PlayerLeaderboardEntry entry in topLeaderboard)
								{
										if (entry.PlayFabId == PlayFabId)
										{
												rank = entry.Position;
												break;
										}
								}

								// rank stays -1 only when the player's id is missing from the top
								// list. A player in first place sets rank to that entry's position
								// and is treated as present.
								if (rank < 0)
								{
										FetchLeaderboardScoresAroundPlayer(name, friendsOnly, 3,
											  (PlayFabManager m, List<PlayerLeaderboardEntry> aroundLeaderboard) => {
													bool hasScore = false;
													foreach (PlayerLeaderboardEntry entry in aroundLeaderboard)
													{
															// A zero position or a zero value counts as having
															// no real score, so such a player sees the plain top
															// list.
															if (entry.PlayFabId == PlayFabId && entry.Position > 0 && entry.StatValue > 0)
															{
																	hasScore = true;
																	break;
															}
													}

													if (hasScore)
													{
															List<PlayerLeaderboardEntry> bestLeaderboard = new List<PlayerLeaderboardEntry>();
															int count = 0;
															foreach (PlayerLeaderboardEntry entry in topLeaderboard)
															{
																	bestLeaderboard.Add(entry);
																	count++;
																	if (count >= 3)
																	{
																			break;
																	}
															}
															bestLeaderboard.AddRange(aroundLeaderboard);
															Print("Player score is not in the top 6");
															if (resultCallback != null)
															{
																	resultCallback(this, bestLeaderboard);
															}
													} else
													{
															Print("Player doesn't have a score.");
															if (resultCallback != null)
															{
																	resultCallback(this, topLeaderboard);
															}
													}
											},
											errorCallback);
								} else
								{
										Print("Player score is in the top 6.");
										if (resultCallback != null)
										{
												resultCallback(this, topLeaderboard);
										}
								}
						},
						errorCallback);
				}

				/// <summary>
				/// Builds rows for the friend featured leaderboard through three chained calls:
				/// featured scores, the player's own name through FetchProfileName, then the
				/// friends list. The player's row gets that name and the stored FacebookId, and
				/// other rows take theirs from the matching friend's FacebookInfo, each such name
				/// also written to the name cache. A failing step passes its message to
				/// errorCallback. If FetchProfileName finds no Facebook info for the player, no
				/// callback follows at all.
				/// </summary>
				public void FetchLeaderboardFeaturedFacebookScores(string name, Action<PlayFabManager, List<PlayFabFacebookScore>> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						// Created here because the loop below writes friend names into this
						// directory, the same one FetchProfileName reads.
						String nameDirectoryPath = Application.temporaryCachePath + "/ProfileNames";
						if (!Directory.Exists(nameDirectoryPath))
						{
								Print("Creating names directory");
								Directory.CreateDirectory(nameDirectoryPath);
						}

						FetchLeaderboardFeaturedScores(name, true,
						(PlayFabManager manager,List<PlayerLeaderboardEntry> entries) => {
								// FetchProfileName answers from the name cache when the cached
								// file is fresh, so the player's own name often needs no server
								// call.
								FetchProfileName(PlayFabId, (PlayFabManager manager, string playerName) => {	   
										FetchFriendsList((PlayFabManager manager, List<FriendInfo> friends) => {
												List<PlayFabFacebookScore> processedResults = new List<PlayFabFacebookScore>();
												foreach (PlayerLeaderboardEntry entry in entries)
												{
														// Uses the same path scheme as FetchProfileName, so
														// names written here are found by later lookups.
														String path = nameDirectoryPath + "/" + entry.PlayFabId + ".txt";
														PlayFabFacebookScore score = new PlayFabFacebookScore(entry);
														processedResults.Add(score);
														if (entry.PlayFabId == PlayFabId)
														{
																score.fullName = playerName;
																score.facebookId = FacebookId;
														} else
														{
																// Entries for players missing from the friends list,
																// or whose friend entry has no FacebookInfo, get no
																// name or Facebook id here.
																foreach (FriendInfo friend in friends)
																{
																		if (entry.PlayFabId == friend.FriendPlayFabId)
																		{
																				if (friend.FacebookInfo != null)
																				{
																						score.facebookId = friend.FacebookInfo.FacebookId;
																						score.fullName = friend.FacebookInfo.FullName;
																						File.WriteAllText(path, score.fullName);
																				}
																				break;
																		}
																}
														}
												}
												if (resultCallback != null)
												{
														resultCallback(this, processedResults);
												}
										},
										errorCallback);
								},
								errorCallback);
						},
						errorCallback);
				}

				/// <summary>
				/// Names are cached per PlayFab id under temporaryCachePath and reused for under 31
				/// days, counted from the file's last write time. The OS may clear that folder at any
				/// time.
				/// </summary>
				public void FetchProfileName(string playFabId, Action<PlayFabManager, string> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						string nameDirectoryPath = Application.temporaryCachePath + "/ProfileNames";
						if (!Directory.Exists(nameDirectoryPath))
						{
								Print("Creating names directory");
								Directory.CreateDirectory(nameDirectoryPath);
						}

						// One text file per PlayFab id holds the full name.
						string filePath = nameDirectoryPath + "/" + playFabId + ".txt";
						if (File.Exists(filePath))
						{
								DateTime fileWriteTime = File.GetLastWriteTime(filePath);
								DateTime currentTime = DateTime.Now;
								TimeSpan difference = currentTime - fileWriteTime;
								// Example: a file written 30.9 days ago is reused; one written 31
								// days ago is fetched again and overwritten.
								if (difference.TotalDays < 31)
								{
										string name = File.ReadAllText(filePath);
										Print("Found recently cached name: " + filePath);
										if (resultCallback != null)
										{
												resultCallback(this, name);
										}
										return;
								} else
								{
										Print("Cached name is too old");
								}
						}

						Print("Fetching new name for: " + playFabId);
						// The logged-in player's name comes from account info. Any other player's
						// name has to be found in the friends list, so names of non-friends cannot
						// be fetched.
						if (playFabId == PlayFabId)
						{
								Print("Fetching account info");
								FetchAccountInfo(playFabId,
								(PlayFabManager m, UserAccountInfo accountInfo) => {
										// Without Facebook info neither callback is invoked, so a
										// caller waiting on a result gets no answer.
										if (accountInfo.FacebookInfo == null)
										{
												Print(playFabId + " does not have Facebook Info");
										} else
										{
												Print("Retrieved account info for: " + playFabId);
												string name = accountInfo.FacebookInfo.FullName;
												File.WriteAllText(filePath, name);
												Print("Fetched and saved name to cache: " + filePath);
												if (resultCallback != null)
												{
														resultCallback(this, name);
												}
										}
								},
								errorCallback);
						} else
						{
								Print("Fetching friend info");
								FetchFriendsList((PlayFabManager m, List<FriendInfo> friends) => {
										bool foundFriend = false;
										foreach (FriendInfo friend in friends)
										{
												if (friend.FriendPlayFabId == playFabId)
												{
														foundFriend = true;
														if (friend.FacebookInfo == null)
														{
																Print(playFabId + " does not have Facebook Info");
														} else
														{
																Print("Retrieved account info for: " + playFabId);
																string name = friend.FacebookInfo.FullName;
																File.WriteAllText(filePath, name);
																Print("Fetched and saved name to cache: " + filePath);
																if (resultCallback != null)
																{
																		resultCallback(this, name);
																}
														}
														break;
												}
										}
										// Reached only when the id is not among the friends. A
										// friend who is found but has no Facebook info reports
										// nothing, as in the own-account branch.
										if (!foundFriend)
										{
												Print("Did not find friend info");
												if (errorCallback != null)
												{
														errorCallback(this, "Could not find friend account info");
												}
										}
								},
								errorCallback);
						}
				}

				/// <summary>
				/// Caches one PNG per PlayFab id and size, so different sizes are stored
				/// separately, and reuses files younger than 8 days. On a miss it downloads by the
				/// score's stored Facebook id. The texture is also kept on socialScore.picture.
				/// </summary>
				public void FetchProfilePicture(PlayFabFacebookScore socialScore, int width, int height, Action<PlayFabManager, Texture2D> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						string photoDirectoryPath = Application.temporaryCachePath + "/ProfilePictures";
						if (!Directory.Exists(photoDirectoryPath))
						{
								Print("Creating photos directory");
								Directory.CreateDirectory(photoDirectoryPath);
						}

						// Example: id P1 at 128 by 128 maps to ProfilePictures/P1_128x128.png.
						string filePath = photoDirectoryPath + "/" + socialScore.playFabId + "_" + width + "x" + height + ".png";
						if (File.Exists(filePath))
						{
								DateTime fileWriteTime = File.GetLastWriteTime(filePath);
								DateTime currentTime = DateTime.Now;
								TimeSpan difference = currentTime - fileWriteTime;
								if (difference.TotalDays < 8)
								{
										byte[] photoData = File.ReadAllBytes(filePath);
										// The width and height only seed the texture; LoadImage
										// replaces its size with the PNG's own dimensions.
										Texture2D picture = new Texture2D(width, height, TextureFormat.ARGB32, false);
										picture.LoadImage(photoData);
										socialScore.picture = picture;
										Print("Found recently cached photo: " + filePath);
										if (resultCallback != null)
										{
												resultCallback(this, picture);
										}
										return;
								} else
								{
										Print("Cached photo is too old");
								}
						}

						// Passes socialScore.facebookId directly; no friends list lookup happens
						// in this overload.
						facebookManager.FetchPicture(socialScore.facebookId, width, height, FacebookPictureType.Normal,
						(FacebookManager fbManager, Texture2D newTexture) => {
								socialScore.picture = newTexture;
								File.WriteAllBytes(filePath, newTexture.EncodeToPNG());
								Print("Downloaded and saved photo to cache: " + filePath);
								if (resultCallback != null)
								{
										resultCallback(this, socialScore.picture);
								}
						},
						(FacebookManager f, string error) => {
								if (errorCallback != null)
								{
										errorCallback(this, error);
								}
						});

				}

				/// <summary>
				/// Uses the same cache layout and 8-day limit as the overload above. Before
				/// downloading, it resolves the Facebook id from account info for the logged-in
				/// player or from the friends list for anyone else. No result is returned when the
				/// resolved account has no Facebook info.
				/// </summary>
				public void FetchProfilePicture(string playFabId, int width, int height, Action<PlayFabManager, Texture2D> resultCallback = null, Action<PlayFabManager, string> errorCallback = null)
				{
						string photoDirectoryPath = Application.temporaryCachePath + "/ProfilePictures";
						if (!Directory.Exists(photoDirectoryPath))
						{
								Print("Creating photos directory");
								Directory.CreateDirectory(photoDirectoryPath);
						}

						string filePath = photoDirectoryPath + "/" + playFabId + "_" + width + "x" + height + ".png";
						if (File.Exists(filePath))
						{
								DateTime fileWriteTime = File.GetLastWriteTime(filePath);
								DateTime currentTime = DateTime.Now;
								TimeSpan difference = currentTime - fileWriteTime;
								if (difference.TotalDays < 8)
								{
										byte[] photoData = File.ReadAllBytes(filePath);
										Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
										texture.LoadImage(photoData);
										Print("Found recently cached photo: " + filePath);
										if (resultCallback != null)
										{
												resultCallback(this, texture);
										}
										return;
								} else
								{
										Print("Cached photo is too old");
								}
						}

						Print("Fetching new photo for: " + playFabId);
						if (playFabId == PlayFabId)
						{
								Print("Fetching account info");
								FetchAccountInfo(playFabId,
								(PlayFabManager m, UserAccountInfo accountInfo) => {
										if (accountInfo.FacebookInfo == null)
										{
												Print(playFabId + " does not have Facebook Info");
										} else
										{
												Print("Retrieved account info for: " + playFabId);
												facebookManager.FetchPicture(accountInfo.FacebookInfo.FacebookId, width, height, FacebookPictureType.Normal,
												(FacebookManager fbManager, Texture2D newTexture) => {
														File.WriteAllBytes(filePath, newTexture.EncodeToPNG());
														Print("Downloaded and saved photo to cache: " + filePath);
														if (resultCallback != null)
														{
																resultCallback(this, newTexture);
														}
												},
												(FacebookManager f, string error) => {
														if (errorCallback != null)
														{
																errorCallback(this, error);
														}
												});
										}
								},
								errorCallback);
						} else
						{
								Print("Fetching friend info");
								FetchFriendsList((PlayFabManager m, List<FriendInfo> friends) => {
										bool foundFriend = false;
										foreach (FriendInfo friend in friends)
										{
												if (friend.FriendPlayFabId == playFabId)
												{
														foundFriend = true;
														if (friend.FacebookInfo == null)
														{
																Print(playFabId + " does not have Facebook Info");
														} else
														{
																Print("Retrieved account info for: " + playFabId);
																facebookManager.FetchPicture(friend.FacebookInfo.FacebookId, width, height, FacebookPictureType.Normal,
																(FacebookManager fbManager, Texture2D newTexture) => {
																		File.WriteAllBytes(filePath, newTexture.EncodeToPNG());
																		Print("Downloaded and saved photo to cache: " + filePath);
																		if (resultCallback != null)
																		{
																				resultCallback(this, newTexture);
																		}
																},
																(FacebookManager f, string error) => {
																		if (errorCallback != null)
																		{
																				errorCallback(this, error);
																		}
																});
														}
														break;
												}
										}
										// Only a missing friend produces an error message, and
										// this message differs from the one FetchProfileName uses.
										if (!foundFriend)
										{
												Print("Did not find friend info");
												if (errorCallback != null)
												{
														errorCallback(this, "Could not find friend info");
												}
										}
								},
								errorCallback);
						}
				}

				#endregion

				#region Received Data Methods
				/// <summary>
				/// maxEntries becomes the request's Count.
				/// </summary>
				public void FetchNews(int maxEntries, Action<PlayFabManager, List<TitleNewsItem>> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						Print("Fetching title news");
						GetTitleNewsRequest request = new GetTitleNewsRequest();
						request.Count = maxEntries;
						PlayFabClientAPI.GetTitleNews(request,
						(titleNewsResult) => {
								Print("Successfully fetched title news");
								if (resultCallback != null)
								{
										resultCallback(this, titleNewsResult.News);
								}
						},
						(error) => {
								Print("Failed to fetch title news: " + error.ErrorMessage + " with error code: " + error.Error);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// Returns the server's clock from the result, independent of the device clock that
				/// the cache age checks use.
				/// </summary>
				public void FetchTime(Action<PlayFabManager, DateTime> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						Print("Fetching server time");
						GetTimeRequest request = new GetTimeRequest();

						PlayFabClientAPI.GetTime(request,
						(result) => {
								Print("Successfully fetched server time");
								if (resultCallback != null)
								{
										resultCallback(this, result.Time);
								}
						},
						(error) => {
								Print("Failed to fetch server time: " + error.ErrorMessage + " with error code: " + error.Error);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}
				#endregion

				#region Title Data / Content Data Methods
				/// <summary>
				/// With null keys the request is sent without a Keys list.
				/// </summary>
				public void FetchTitleData(List<string> keys, Action<PlayFabManager, Dictionary<string, string>> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						Print("Fetching title data");
						GetTitleDataRequest request = new GetTitleDataRequest();
						if (keys != null)
						{
								request.Keys = keys;
						}

						PlayFabClientAPI.GetTitleData(request,
						(result) => {
								Print("Successfully fetched title data");
								if (resultCallback != null)
								{
										resultCallback(this, result.Data);
								}
						},
						(error) => {
								Print("Failed to fetch title data: " + error.ErrorMessage + " with error code: " + error.Error);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// Resolves a content key to a download URL; FetchImageContent chains on this call.
				/// </summary>
				public void FetchContentURL(String key, Action<PlayFabManager, string> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						Print("Fetching content url");
						GetContentDownloadUrlRequest request = new GetContentDownloadUrlRequest();
						request.Key = key;

						PlayFabClientAPI.GetContentDownloadUrl(request,
						(result) => {
								Print("Successfully fetched content url: " + result.URL);
								if (resultCallback != null)
								{
										resultCallback(this, result.URL);
								}
						},
						(error) => {
								Print("Failed to fetch content url: " + error.ErrorMessage + " with error code: " + error.Error);
								if (errorCallback != null)
								{
										errorCallback(this, error.ErrorMessage);
								}
						});
				}

				/// <summary>
				/// Runs two steps: the URL lookup, then a texture download through NetworkManager.
				/// Only lookup failures reach errorCallback, because LoadTexture is given a success
				/// delegate only.
				/// </summary>
				public void FetchImageContent(String key, Action<PlayFabManager, Texture2D> resultCallback, Action<PlayFabManager, string> errorCallback)
				{
						Print("Fetching image content");
						FetchContentURL(key,
						(m, url) => {
								NetworkManager.Instance.LoadTexture(url, (Texture2D texture) => {
										Print("Successfully fetched image content");
										if (resultCallback != null)
										{
												resultCallback(this, texture);
										}
								});
						},
						errorCallback);
				}

				#endregion

				#region Purchase Validation Methods

				/// <summary>
				/// Called from each successful log in or link path. Every queued purchase is sent
				/// with its original callback, and the list is emptied in one step after the loop.
				/// </summary>
				public void ValidatePendingPurchases()
				{
						Print("Validating pending purchases");
						foreach (PendingPurchase pendingPurchase in _pendingPurchases)
						{
								Print("Validating: " + pendingPurchase.purchasedProduct.definition.id);
								ValidatePurchase(pendingPurchase);
						}
						_pendingPurchases.Clear();
						Print("Finished validating pending purchases");
				}

				private void ValidatePurchase(PendingPurchase pendingPurchase)
				{
						ValidatePurchase(pendingPurchase.purchasedProduct, pendingPurchase.callback);
				}

				/// <summary>
				/// Validation needs a session. While logged out, the product and callback are
				/// queued, and no callback fires until a later log in drains the queue. The store
				/// set in SharedConfiguration picks Amazon or Google Play validation, and every
				/// store type other than AmazonApps takes the Google Play branch.
				/// </summary>
				public void ValidatePurchase(Product purchasedProduct, Action<Product, ValidationResult> result)
				{
						if (!IsLoggedIn)
						{
								var pendingPurchase = new PendingPurchase(purchasedProduct, result);
								_pendingPurchases.Add(pendingPurchase);
								return;
						}


						// Unity IAP's receipt is a JSON object; only the Google branch reads its
						// Payload entry.
						var receiptDetails = Json.Deserialize(purchasedProduct.receipt) as Dictionary<string, object>;

						if (_sharedConfiguration.buildConfiguration.storeConfiguration == StoreType.AmazonApps)
						{
								ValidateAmazonReceiptRequest request = new ValidateAmazonReceiptRequest();
								if (purchaseManager != null)
								{
										// Left unset when no PurchaseManager was found.
										request.UserId = purchaseManager.AmazonUserId;
								}
								request.ReceiptId = purchasedProduct.transactionID;
								request.CurrencyCode = purchasedProduct.metadata.isoCurrencyCode;
								// The price is sent in cents and truncated: a localized price of
								// 0.99 becomes 99, and 1.999 becomes 199.
								request.PurchasePrice = (int)(purchasedProduct.metadata.localizedPrice * 100);

								PlayFabClientAPI.ValidateAmazonIAPReceipt(request,
								(validationResult) => {
										Print("Successfully validated Amazon receipt");
										if (result != null)
										{
												result(purchasedProduct, ValidationResult.Success);
										}
								},
								(error) => {
										Print("Failed to validate Amazon receipt: " + error.ErrorMessage + " with error code: " + error.Error);
										if (result != null)
										{
												result(purchasedProduct, GetValidationResultError(error));
										}
								});
						} else
						{
								// For Google Play the Payload is itself a JSON string. Its json
								// and signature entries are the purchase data and its signature,
								// both sent to PlayFab.
								var payload = Json.Deserialize((string)receiptDetails["Payload"]) as Dictionary<string, object>;

								ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest();
								request.ReceiptJson = (string)payload["json"];
								request.Signature = (string)payload["signature"];
								request.CurrencyCode = purchasedProduct.metadata.isoCurrencyCode;
								// Uses the same cents conversion as the Amazon branch, but cast to
								// uint to match this request's field.
								request.PurchasePrice = (uint)(purchasedProduct.metadata.localizedPrice * 100);
								PlayFabClientAPI.ValidateGooglePlayPurchase(request,
								(validationResult) => {
										Print("Successfully validated Google Play receipt");
										if (result != null)
										{
												result(purchasedProduct, ValidationResult.Success);
										}
								},
								(error) => {
										Print("Failed to validate Google Play receipt: " + error.ErrorMessage + " with error code: " + error.Error);
										if (result != null)
										{
												result(purchasedProduct, GetValidationResultError(error));
										}
								});
						}
				}

				/// <summary>
				/// Maps PlayFab error codes onto the validation results given to purchase
				/// callbacks. Two cases match raw numeric codes, and any code not listed becomes
				/// Unknown.
				/// </summary>
				private ValidationResult GetValidationResultError(PlayFabError error)
				{
						switch (error.Error)
						{
								case PlayFabErrorCode.InvalidReceipt:
										return ValidationResult.InvalidReceipt;
								case PlayFabErrorCode.ReceiptAlreadyUsed:
										return ValidationResult.ReceiptAlreadyUsed;
								case PlayFabErrorCode.ReceiptDoesNotContainInAppItems:
										return ValidationResult.ReceiptDoesNotContainInAppItems;
								case PlayFabErrorCode.ReceiptContainsMultipleInAppItems:
										return ValidationResult.ReceiptContainsMultipleInAppItems;
								case PlayFabErrorCode.InvalidBundleID:
										return ValidationResult.InvalidBundleID;
								case (PlayFabErrorCode)1179:
										return ValidationResult.InvalidCurrencyCode;
								case PlayFabErrorCode.ReceiptCancelled:
										return ValidationResult.ReceiptCancelled;
								case (PlayFabErrorCode)1149:
										return ValidationResult.InvalidOrMissingKey;
								default:
										return ValidationResult.Unknown;
						}
				}

				#endregion
		}
}
