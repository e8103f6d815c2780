/// <summary>
/// Modal dialog groups numbered in declaration order, from InitialReward to AdFailed.
/// </summary>
public enum ModalGroupType
{
	InitialReward,
	DailyReward,
	FacebookLogin,
	CloudSync,
	Settings,
	NoPowerupsWarning,
	NoCoinsWarning,
	PurchaseShopItem,
	SocialReward,
	GrantPermission,
	Review,
	AdFailed
}
