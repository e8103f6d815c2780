/// <summary>
/// Promotion kinds numbered 0 to 5, ending with FreeBronzeMembership.
/// </summary>
public enum PromoType
{
	FacebookLikeLanretor,
	FacebookLikeZalrora,
	TwitterFollowLanretor,
	TwitterFollowZalrora,
	WatchAd,
	FreeBronzeMembership
}
