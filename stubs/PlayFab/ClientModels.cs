// Stand-in for the PlayFab client SDK (the game's server): the request and result models that the
// framework's PlayFabManager uses, as plain data.
using System;
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon { }
    public class PlayFabResultCommon { }
}

namespace PlayFab.ClientModels
{
    using PlayFab.SharedModels;

    /// <summary>
    /// Holds only Value and LastUpdated; the SDK's UserDataRecord also carries a Permission saying
    /// whether the value is public or private.
    /// </summary>
    public class UserDataRecord { public string Value; public DateTime LastUpdated; }
    /// <summary>
    /// Only the GetUserData flag exists here; the SDK's class has further flags, such as for
    /// account info, statistics and title data, that a login can ask for.
    /// </summary>
    public class GetPlayerCombinedInfoRequestParams { public bool GetUserData; }
    public class GetPlayerCombinedInfoResultPayload { public Dictionary<string, UserDataRecord> UserData; public uint UserDataVersion; }
    public class UserFacebookInfo { public string FacebookId; public string FullName; }
    public class UserAccountInfo { public string PlayFabId; public UserFacebookInfo FacebookInfo; }
    public class FriendInfo { public string FriendPlayFabId; public UserFacebookInfo FacebookInfo; }
    public class PlayerLeaderboardEntry { public string PlayFabId; public string DisplayName; public int Position; public int StatValue; }
    public class TitleNewsItem { public string NewsId; public DateTime Timestamp; public string Title; public string Body; }
    public class GenericServiceId { public string ServiceName; public string UserId; }
    /// <summary>
    /// The SDK's StatisticUpdate also has an optional Version, which this class leaves out.
    /// </summary>
    public class StatisticUpdate { public string StatisticName; public int Value; }

    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon { public string TitleId, AndroidDeviceId, OS, AndroidDevice; public bool? CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginWithFacebookRequest : PlayFabRequestCommon { public string TitleId, AccessToken; public bool? CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginResult : PlayFabResultCommon { public string SessionTicket, PlayFabId; public bool NewlyCreated; public GetPlayerCombinedInfoResultPayload InfoResultPayload; }
    public class LinkFacebookAccountRequest : PlayFabRequestCommon { public string AccessToken; }
    public class LinkFacebookAccountResult : PlayFabResultCommon { }
    public class UnlinkAndroidDeviceIDRequest : PlayFabRequestCommon { public string AndroidDeviceId; }
    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }
    public class AddGenericIDRequest : PlayFabRequestCommon { public GenericServiceId GenericId; }
    public class AddGenericIDResult : PlayFabResultCommon { }
    public class GetAccountInfoRequest : PlayFabRequestCommon { public string PlayFabId; }
    public class GetAccountInfoResult : PlayFabResultCommon { public UserAccountInfo AccountInfo; }
    public class GetUserDataRequest : PlayFabRequestCommon { public string PlayFabId; public uint? IfChangedFromDataVersion; public List<string> Keys; }
    public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; public uint DataVersion; }
    public class UpdateUserDataRequest : PlayFabRequestCommon { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult : PlayFabResultCommon { public uint DataVersion; }
    public class GetFriendsListRequest : PlayFabRequestCommon { public bool? IncludeFacebookFriends; }
    public class GetFriendsListResult : PlayFabResultCommon { public List<FriendInfo> Friends; }
    public class GetLeaderboardRequest : PlayFabRequestCommon { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    /// <summary>
    /// Here the friend leaderboard request and results inherit from the general leaderboard
    /// classes; in the SDK each of these models derives directly from PlayFabRequestCommon or
    /// PlayFabResultCommon.
    /// </summary>
    public class GetFriendLeaderboardRequest : GetLeaderboardRequest { public bool? IncludeFacebookFriends; }
    public class GetLeaderboardAroundPlayerRequest : PlayFabRequestCommon { public string StatisticName, PlayFabId; public int? MaxResultsCount; }
    public class GetFriendLeaderboardAroundPlayerRequest : GetLeaderboardAroundPlayerRequest { }
    public class GetLeaderboardResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetFriendLeaderboardAroundPlayerResult : GetLeaderboardResult { }
    public class GetLeaderboardAroundPlayerResult : GetLeaderboardResult { }
    public class UpdatePlayerStatisticsRequest : PlayFabRequestCommon { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }
    public class GetTitleNewsRequest : PlayFabRequestCommon { public int? Count; }
    public class GetTitleNewsResult : PlayFabResultCommon { public List<TitleNewsItem> News; }
    public class GetTimeRequest : PlayFabRequestCommon { }
    public class GetTimeResult : PlayFabResultCommon { public DateTime Time; }
    public class GetTitleDataRequest : PlayFabRequestCommon { public List<string> Keys; }
    public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }
    public class GetContentDownloadUrlRequest : PlayFabRequestCommon { public string Key; }
    public class GetContentDownloadUrlResult : PlayFabResultCommon { public string URL; }
    public class ValidateAmazonReceiptRequest : PlayFabRequestCommon { public string UserId, ReceiptId, CurrencyCode; public int PurchasePrice; }
    public class ValidateAmazonReceiptResult : PlayFabResultCommon { }
    public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon { public string ReceiptJson, Signature, CurrencyCode; public uint? PurchasePrice; }
    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }
}
