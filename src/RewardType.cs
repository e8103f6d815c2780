/// <summary>
/// Reward sources numbered 0 to 6, from Initial_Reward to WatchAd.
/// </summary>
public enum RewardType
{
	Initial_Reward,
	FB_Login,
	FB_Lanretor,
	FB_Zalrora,
	Twitter_Lanretor,
	Twitter_Zalrora,
	WatchAd
}
