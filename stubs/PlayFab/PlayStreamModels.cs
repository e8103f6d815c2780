// Stand-in for the PlayFab SDK's play-stream base class and the enums its event models name (the
// SDK is not rebuilt; the game reads no play-stream events). Names only.
namespace PlayFab.PlayStreamModels
{
    public class PlayStreamEventBase { }

    public enum AlertLevel { }
    public enum AlertStates { }
    public enum ContinentCode { }
    public enum CountryCode { }
    public enum LoginIdentityProvider { }
    public enum MetricUnit { }
    public enum NewsStatus { }
    public enum PushNotificationPlatform { }
    public enum Region { }
    public enum StatisticResetIntervalOption { }
    public enum TaskInstanceStatus { }
}
