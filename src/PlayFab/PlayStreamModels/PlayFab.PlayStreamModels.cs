/*
 * Plain data models for PlayFab PlayStream events and the nested records they carry. The event
 * classes derive from PlayStreamEventBase and add only public fields; they carry no logic.
 * Nullable fields can record a missing value separately from zero, false or a default enum value.
 * Fields typed object or Dictionary<string, object> hold payloads of any shape, which readers must
 * cast.
 */
#pragma warning disable 1591

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Session length is in milliseconds. KilobytesWritten is nullable, so an unreported amount
    /// differs from zero.
    /// </summary>
    public class SessionEndedEventData : PlayStreamEventBase
    {
        public System.DateTime EndTime;
        public string UserId;
        public System.Nullable<double> KilobytesWritten;
        public double SessionLengthMs;
        public bool Crashed;
        public string TitleId;
    }

    /// <summary>
    /// Carries the session's temporary write URL and title id.
    /// </summary>
    public class SessionStartedEventData : PlayStreamEventBase
    {
        public string TemporaryWriteUrl;
        public string TitleId;
    }

    /// <summary>
    /// Identifies an aborted task instance and the user and developer ids recorded with it.
    /// </summary>
    public class TitleAbortedTaskEventData : PlayStreamEventBase
    {
        public string TaskInstanceId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Version and Revision are separate counters, and ScriptNames lists each script included in
    /// the upload.
    /// </summary>
    public class TitleAddedCloudScriptEventData : PlayStreamEventBase
    {
        public int Version;
        public int Revision;
        public bool Published;
        public System.Collections.Generic.List<string> ScriptNames;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// TitleModifiedGameBuildEventData has the same fields, so code handling both can share the
    /// mapping.
    /// </summary>
    public class TitleAddedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public System.Collections.Generic.List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Holds the whole settings object both before and after the change, so the changed flags are
    /// found by comparing the two.
    /// </summary>
    public class TitleAPISettingsChangedEventData : PlayStreamEventBase
    {
        public APISettings PreviousSettingsValues;
        public APISettings SettingsValues;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Deleted distinguishes removing a catalog version from updating it.
    /// </summary>
    public class TitleCatalogUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Has the same fields as TitleHighErrorRateEventData; Level and AlertState are nullable enums.
    /// </summary>
    public class TitleClientRateLimitedEventData : PlayStreamEventBase
    {
        public string GraphUrl;
        public string AlertEventId;
        public string API;
        public string ErrorCode;
        public System.Nullable<AlertLevel> Level;
        public System.Nullable<AlertStates> AlertState;
    }

    /// <summary>
    /// Result and AbortedAt are nullable and may be unset. Summary is an untyped object.
    /// </summary>
    public class TitleCompletedTaskEventData : PlayStreamEventBase
    {
        public string TaskType;
        public string TaskInstanceId;
        public bool IsAborted;
        public System.Nullable<System.DateTime> AbortedAt;
        public System.Nullable<TaskInstanceStatus> Result;
        public object Summary;
    }

    /// <summary>
    /// The task is identified by a NameIdentifier, as in the deleted, started and updated task
    /// events.
    /// </summary>
    public class TitleCreatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleDeletedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// LimitValue is the limit and Value is the measured amount, both as doubles. Unit is nullable.
    /// Details maps names to untyped values.
    /// </summary>
    public class TitleExceededLimitEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public System.Nullable<MetricUnit> Unit;
        public double LimitValue;
        public double Value;
        public System.Collections.Generic.Dictionary<string, object> Details;
    }

    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        public string GraphUrl;
        public string AlertEventId;
        public string API;
        public string ErrorCode;
        public System.Nullable<AlertLevel> Level;
        public System.Nullable<AlertStates> AlertState;
    }

    /// <summary>
    /// Carries the player id, recovery email address and password reset id.
    /// </summary>
    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        public string PlayerId;
        public string PlayerRecoveryEmailAddress;
        public string PasswordResetId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Pairs previous and new values and prices, each nullable, so a missing previous value stays
    /// distinct from zero.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public System.Nullable<MetricUnit> Unit;
        public string TransactionId;
        public System.Nullable<double> PreviousPriceUSD;
        public System.Nullable<double> PreviousValue;
        public System.Nullable<double> PriceUSD;
        public System.Nullable<double> Value;
    }

    /// <summary>
    /// Same shape as TitleAddedGameBuildEventData.
    /// </summary>
    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public System.Collections.Generic.List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// DateCreated is a non-nullable DateTime, while Status may be unset.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public string NewsId;
        public string NewsTitle;
        public System.DateTime DateCreated;
        public System.Nullable<NewsStatus> Status;
    }

    /// <summary>
    /// NewPolicy is a string and this event carries no previous policy.
    /// </summary>
    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        public string PolicyName;
        public string NewPolicy;
        public string UserId;
        public string DeveloperId;
    }

    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Like TitleLimitChangedEventData, it adds level names before and after the change, plus the
    /// user and developer ids.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public System.Nullable<MetricUnit> Unit;
        public string TransactionId;
        public string PreviousLevelName;
        public System.Nullable<double> PreviousPriceUSD;
        public System.Nullable<double> PreviousValue;
        public string LevelName;
        public System.Nullable<double> PriceUSD;
        public System.Nullable<double> Value;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Uses NameId rather than NameIdentifier, although both have the same fields.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        public NameId ScheduledTask;
        public string FunctionName;
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Disabled, Deleted and ExpiryDate are nullable, so a field left unset is not read as false or
    /// as a default date.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        public string SecretKeyId;
        public string SecretKeyName;
        public System.Nullable<bool> Disabled;
        public System.Nullable<System.DateTime> ExpiryDate;
        public System.Nullable<bool> Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Parameter is an untyped object holding the task's input.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string TaskType;
        public object Parameter;
        public string TaskInstanceId;
        public string ScheduledByUserId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// StatisticVersion is unsigned; the reset interval and time may be unset.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public string StatisticName;
        public uint StatisticVersion;
        public System.Nullable<StatisticResetIntervalOption> ScheduledResetInterval;
        public System.Nullable<System.DateTime> ScheduledResetTime;
    }

    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public string StoreId;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// HasRenamed flags whether the task's name changed.
    /// </summary>
    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public bool HasRenamed;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// From here on, the types are marked Serializable, unlike the event classes above.
    /// </summary>
    [System.Serializable]
    public class CouponGrantedInventoryItem
    {
        public string InstanceId;
        public string ItemId;
        public string CatalogVersion;
    }

    /// <summary>
    /// Object model of the events logged during the function execution.
    /// </summary>
    [System.Serializable]
    public class LogStatement
    {
        /// <summary>
        /// Level is a plain string here, not the AlertLevel enum used in the alert events.
        /// </summary>
        public string Level;
        public string Message;
        public object Data;
    }

    /// <summary>
    /// Object model of the errors that caused the function to fail.
    /// </summary>
    [System.Serializable]
    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    [System.Serializable]
    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public int Revision;
        /// <summary>
        /// FunctionResult is untyped. Error is set when the function failed.
        /// </summary>
        public object FunctionResult;
        public System.Collections.Generic.List<LogStatement> Logs;
        public double ExecutionTimeSeconds;
        public double ProcessorTimeSeconds;
        /// <summary>
        /// MemoryConsumedBytes is unsigned, while the request counts are signed ints.
        /// </summary>
        public uint MemoryConsumedBytes;
        public int APIRequestsIssued;
        public int HttpRequestsIssued;
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// Approximate player geographic location information
    /// </summary>
    [System.Serializable]
    public class PlayerLocation
    {
        /// <summary>
        /// Both codes are non-nullable enums here, while EventLocation makes them nullable.
        /// </summary>
        public ContinentCode ContinentCode;
        public CountryCode CountryCode;
        public string City;
        public System.Nullable<double> Latitude;
        public System.Nullable<double> Longitude;
    }

    [System.Serializable]
    public class AdCampaignAttribution
    {
        public string Platform;
        public string CampaignId;
        public System.DateTime AttributedAt;
    }

    [System.Serializable]
    public class PushNotificationRegistration
    {
        /// <summary>
        /// Platform is nullable, so a registration may have no platform.
        /// </summary>
        public System.Nullable<PushNotificationPlatform> Platform;
        public string NotificationEndpointARN;
    }

    [System.Serializable]
    public class PlayerLinkedAccount
    {
        /// <summary>
        /// Platform is nullable, so a linked account may have no provider.
        /// </summary>
        public System.Nullable<LoginIdentityProvider> Platform;
        public string PlatformUserId;
        public string Username;
        public string Email;
    }

    [System.Serializable]
    public class PlayerStatistic
    {
        /// <summary>
        /// StatisticValue is an int, while the version-change event uses uint for StatisticVersion.
        /// </summary>
        public string Id;
        public int StatisticVersion;
        public int StatisticValue;
        public string Name;
    }

    /// <summary>
    /// Basic Name and Id object
    /// </summary>
    [System.Serializable]
    public class NameIdentifier
    {
        public string Name;
        public string Id;
    }

    /// <summary>
    /// Title Configuration settings for Client and Server API functionality
    /// </summary>
    [System.Serializable]
    public class APISettings
    {
        public bool AllowClientToAddVirtualCurrency;
        public bool AllowClientToSubtractVirtualCurrency;
        public bool AllowClientToPostPlayerStatistics;
        public bool AllowClientToStartGames;
        public bool AllowServerToDeleteUsers;
        public bool UseSandboxPayments;
        public bool UseExternalGameServerProvider;
        public bool AllowNonUniquePlayerDisplayNames;
    }

    /// <summary>
    /// Approximate player geographic location information
    /// </summary>
    [System.Serializable]
    public class EventLocation
    {
        /// <summary>
        /// The only difference from PlayerLocation is that both codes may be absent.
        /// </summary>
        public System.Nullable<ContinentCode> ContinentCode;
        public System.Nullable<CountryCode> CountryCode;
        public string City;
        public System.Nullable<double> Latitude;
        public System.Nullable<double> Longitude;
    }

    /// <summary>
    /// Basic Name and Id object
    /// </summary>
    [System.Serializable]
    public class NameId
    {
        public string Name;
        public string Id;
    }

    [System.Serializable]
    public class PlayStreamEventHistory
    {
        /// <summary>
        /// Links an event to the trigger and event that caused it.
        /// </summary>
        public string ParentTriggerId;
        public string ParentEventId;
        public bool TriggeredEvents;
    }
}
