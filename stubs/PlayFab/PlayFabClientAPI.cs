// Stand-in for the PlayFab client SDK and its server (a service, not rebuilt). Accounts by device id
// or Facebook id, user data with versions, statistics, title data and news live in one JSON file
// whose path is the setting ARCADE_PLAYFAB (default: playfab.json in the ARCADE_DATA folder). Each
// call answers on a later frame through its callbacks, as the SDK does. Receipt validation refuses
// unless a test sets ReceiptsPass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Success = 0, Unknown = 1, InvalidParams = 1000, AccountNotFound = 1001, InvalidReceipt = 1080, ReceiptAlreadyUsed = 1081,
        InvalidBundleID = 1085, LinkedAccountAlreadyClaimed = 1012, AccountAlreadyLinked = 1011, NotAuthenticated = 1074,
        ReceiptDoesNotContainInAppItems = 1170, ReceiptContainsMultipleInAppItems = 1171, ReceiptCancelled = 1172
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public int HttpCode;
    }

    public static class PlayFabSettings
    {
        public static string TitleId = "ARCADE";
    }

    public delegate void ErrorCallback(PlayFabError error);

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string PlayFabId, FacebookId;
            public List<string> DeviceIds = new List<string>();
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public uint DataVersion;
            public Dictionary<string, int> Stats = new Dictionary<string, int>();
        }
        class Store
        {
            public List<Account> Accounts = new List<Account>();
            public Dictionary<string, string> TitleData = new Dictionary<string, string>();
            public List<TitleNewsItem> News = new List<TitleNewsItem>();
            public Dictionary<string, string> Content = new Dictionary<string, string>();
            public List<string> UsedReceipts = new List<string>();
        }

        /// <summary>Lets receipts pass validation; only a test's own call sets it.</summary>
        public static bool ReceiptsPass;
        static string loggedIn;

        static string StorePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("ARCADE_PLAYFAB")
                    ?? Path.Combine(Path.GetFullPath(Environment.GetEnvironmentVariable("ARCADE_DATA") ?? "data"), "playfab.json");
            }
        }
        static Store Load() { return File.Exists(StorePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(StorePath)) : new Store(); }
        static void Save(Store s) { Directory.CreateDirectory(Path.GetDirectoryName(StorePath)); File.WriteAllText(StorePath, JsonConvert.SerializeObject(s, Formatting.Indented)); }

        /// <summary>Runs the call against the store on a later frame and answers through one of the callbacks.</summary>
        static void Call<T>(Func<Store, T> work, Action<T> ok, ErrorCallback fail, bool needsLogin = true)
        {
            UnityEngine.Engine.Later(() =>
            {
                Store s = Load();
                T result;
                try
                {
                    // With no login, this stub reports NotAuthenticated through the error callback
                    // on a later frame; the SDK instead throws a PlayFabException at once, before
                    // any request is sent.
                    if (needsLogin && loggedIn == null) throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    result = work(s);
                }
                catch (Failure f)
                {
                    // HttpCode is always 400 here; the SDK fills it with the status code of the
                    // service's response.
                    fail?.Invoke(new PlayFabError { Error = f.code, ErrorMessage = f.Message, HttpCode = 400 });
                    return;
                }
                Save(s);
                ok?.Invoke(result);
            });
        }
        class Failure : Exception { public PlayFabErrorCode code; public Failure(PlayFabErrorCode c, string m) : base(m) { code = c; } }

        static Account Me(Store s) { return s.Accounts.First(a => a.PlayFabId == loggedIn); }
        static string FacebookIdOf(string token)
        {
            if (token == null || !token.StartsWith("fb-token-")) throw new Failure(PlayFabErrorCode.InvalidParams, "Invalid Facebook access token");
            return token.Substring("fb-token-".Length);
        }

        static LoginResult LogIn(Account a, bool created, GetPlayerCombinedInfoRequestParams info)
        {
            loggedIn = a.PlayFabId;
            return new LoginResult
            {
                PlayFabId = a.PlayFabId, SessionTicket = a.PlayFabId + "-" + Guid.NewGuid().ToString("N"), NewlyCreated = created,
                InfoResultPayload = info != null && info.GetUserData ? new GetPlayerCombinedInfoResultPayload { UserData = a.Data, UserDataVersion = a.DataVersion } : null
            };
        }

        public static bool IsClientLoggedIn() { return loggedIn != null; }
        public static void ForgetAllCredentials() { loggedIn = null; }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                Account a = s.Accounts.FirstOrDefault(x => x.DeviceIds.Contains(request.AndroidDeviceId));
                bool created = false;
                if (a == null)
                {
                    if (request.CreateAccount != true) throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
                    a = new Account { PlayFabId = (s.Accounts.Count + 1).ToString("X8") };
                    a.DeviceIds.Add(request.AndroidDeviceId);
                    s.Accounts.Add(a);
                    created = true;
                }
                return LogIn(a, created, request.InfoRequestParameters);
            }, ok, fail, false);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                string fbId = FacebookIdOf(request.AccessToken);
                Account a = s.Accounts.FirstOrDefault(x => x.FacebookId == fbId);
                bool created = false;
                if (a == null)
                {
                    if (request.CreateAccount != true) throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
                    a = new Account { PlayFabId = (s.Accounts.Count + 1).ToString("X8"), FacebookId = fbId };
                    s.Accounts.Add(a);
                    created = true;
                }
                return LogIn(a, created, request.InfoRequestParameters);
            }, ok, fail, false);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                string fbId = FacebookIdOf(request.AccessToken);
                Account me = Me(s);
                if (s.Accounts.Any(x => x.FacebookId == fbId && x != me)) throw new Failure(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "Facebook account already linked to another user");
                if (me.FacebookId != null && me.FacebookId != fbId) throw new Failure(PlayFabErrorCode.AccountAlreadyLinked, "This user is already linked to a Facebook account");
                me.FacebookId = fbId;
                return new LinkFacebookAccountResult();
            }, ok, fail);
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> ok, ErrorCallback fail)
        {
            // A null AndroidDeviceId removes nothing here, while the service then unlinks the most
            // recently signed-in Android device id.
            Call(s => { Me(s).DeviceIds.Remove(request.AndroidDeviceId); return new UnlinkAndroidDeviceIDResult(); }, ok, fail);
        }

        public static void AddGenericID(AddGenericIDRequest request, Action<AddGenericIDResult> ok, ErrorCallback fail)
        {
            // The generic id is neither stored nor checked here; the service links it to the
            // player's account.
            Call(s => new AddGenericIDResult(), ok, fail);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                Account a = request.PlayFabId == null ? Me(s) : s.Accounts.FirstOrDefault(x => x.PlayFabId == request.PlayFabId);
                if (a == null) throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
                return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = a.PlayFabId, FacebookInfo = FacebookInfo(a) } };
            }, ok, fail);
        }

        static UserFacebookInfo FacebookInfo(Account a)
        {
            return a.FacebookId == null ? null : new UserFacebookInfo { FacebookId = a.FacebookId, FullName = Facebook.Unity.FB.NameOf(a.FacebookId) };
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                Account a = Me(s);
                bool unchanged = request.IfChangedFromDataVersion.HasValue && request.IfChangedFromDataVersion.Value >= a.DataVersion;
                // Keys and PlayFabId are never read, so the logged-in player's whole data comes
                // back; the service returns only the listed keys and can read another player's
                // public data.
                return new GetUserDataResult { Data = unchanged ? new Dictionary<string, UserDataRecord>() : a.Data, DataVersion = a.DataVersion };
            }, ok, fail);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                Account a = Me(s);
                foreach (var pair in request.Data) a.Data[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
                a.DataVersion++;
                return new UpdateUserDataResult { DataVersion = a.DataVersion };
            }, ok, fail);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> ok, ErrorCallback fail)
        {
            // IncludeFacebookFriends is ignored, and the list is always the accounts linked to the
            // player's Facebook friends; the service leaves those out when the flag is false and
            // also lists friends added with AddFriend.
            Call(s => new GetFriendsListResult { Friends = Friends(s).Select(a => new FriendInfo { FriendPlayFabId = a.PlayFabId, FacebookInfo = FacebookInfo(a) }).ToList() }, ok, fail);
        }

        /// <summary>Friends are the accounts linked to the Facebook friends of the player.</summary>
        static List<Account> Friends(Store s)
        {
            List<string> ids = Facebook.Unity.FB.Friends().Select(f => f.Key).ToList();
            return s.Accounts.Where(a => a.FacebookId != null && ids.Contains(a.FacebookId) && a.PlayFabId != loggedIn).ToList();
        }

        static List<PlayerLeaderboardEntry> Board(IEnumerable<Account> accounts, string stat)
        {
            // DisplayName is never set, so it stays null here; the service fills in the player's
            // display name.
            return accounts.Where(a => a.Stats.ContainsKey(stat)).OrderByDescending(a => a.Stats[stat])
                .Select((a, i) => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, Position = i, StatValue = a.Stats[stat] }).ToList();
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> ok, ErrorCallback fail)
        {
            // MaxResultsCount defaults to 10 as on the service but has no cap here; the service
            // allows at most 100.
            Call(s => new GetLeaderboardResult { Leaderboard = Board(s.Accounts, request.StatisticName).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList() }, ok, fail);
        }

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> ok, ErrorCallback fail)
        {
            Call(s => new GetLeaderboardResult { Leaderboard = Board(Friends(s).Append(Me(s)), request.StatisticName).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList() }, ok, fail);
        }

        static List<PlayerLeaderboardEntry> Around(List<PlayerLeaderboardEntry> board, int max)
        {
            int me = Math.Max(0, board.FindIndex(e => e.PlayFabId == loggedIn));
            return board.Skip(Math.Max(0, me - max / 2)).Take(max).ToList();
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> ok, ErrorCallback fail)
        {
            Call(s => new GetLeaderboardAroundPlayerResult { Leaderboard = Around(Board(s.Accounts, request.StatisticName), request.MaxResultsCount ?? 10) }, ok, fail);
        }

        public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request, Action<GetFriendLeaderboardAroundPlayerResult> ok, ErrorCallback fail)
        {
            Call(s => new GetFriendLeaderboardAroundPlayerResult { Leaderboard = Around(Board(Friends(s).Append(Me(s)), request.StatisticName), request.MaxResultsCount ?? 10) }, ok, fail);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> ok, ErrorCallback fail)
        {
            // Each new value replaces the stored one here; on the service the statistic's
            // aggregation method (last, minimum, maximum or sum) decides how it combines with the
            // old value.
            Call(s => { foreach (StatisticUpdate u in request.Statistics) Me(s).Stats[u.StatisticName] = u.Value; return new UpdatePlayerStatisticsResult(); }, ok, fail);
        }

        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> ok, ErrorCallback fail)
        {
            Call(s => new GetTitleNewsResult { News = s.News.Take(request.Count ?? 10).ToList() }, ok, fail);
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> ok, ErrorCallback fail)
        {
            Call(s => new GetTimeResult { Time = DateTime.UtcNow }, ok, fail);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> ok, ErrorCallback fail)
        {
            Call(s => new GetTitleDataResult { Data = s.TitleData.Where(p => request.Keys == null || request.Keys.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value) }, ok, fail);
        }

        public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> ok, ErrorCallback fail)
        {
            Call(s =>
            {
                if (!s.Content.TryGetValue(request.Key, out string file)) throw new Failure(PlayFabErrorCode.InvalidParams, "Content not found");
                // Gives a file URI for a local path here; the service gives a pre-signed download
                // URL.
                return new GetContentDownloadUrlResult { URL = new Uri(Path.GetFullPath(file)).AbsoluteUri };
            }, ok, fail);
        }

        static void Validate(Store s, string receipt)
        {
            if (!ReceiptsPass) throw new Failure(PlayFabErrorCode.InvalidReceipt, "Receipt is invalid");
            if (s.UsedReceipts.Contains(receipt)) throw new Failure(PlayFabErrorCode.ReceiptAlreadyUsed, "Receipt already used");
            s.UsedReceipts.Add(receipt);
        }

        public static void ValidateAmazonIAPReceipt(ValidateAmazonReceiptRequest request, Action<ValidateAmazonReceiptResult> ok, ErrorCallback fail)
        {
            Call(s => { Validate(s, request.ReceiptId); return new ValidateAmazonReceiptResult(); }, ok, fail);
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> ok, ErrorCallback fail)
        {
            Call(s => { Validate(s, request.ReceiptJson); return new ValidateGooglePlayPurchaseResult(); }, ok, fail);
        }
    }
}
