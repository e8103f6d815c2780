// Stand-in for the types of the Google Mobile Ads, Google Play Games and Google Play services SDKs
// that the SDK fragments in src/ name (the SDKs are not rebuilt; the game reaches ads and Play
// Games through the Android host and Social). Names only: nothing in the game calls them.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public enum AdPosition { Top, Bottom }
    public class AdFailedToLoadEventArgs : System.EventArgs { }
    public class CustomNativeEventArgs : System.EventArgs { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success }
    public class PlatformConfiguration { }
    public class PlayerStats { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
