/// <summary>
/// Item kinds numbered 0 to 7, with Coin first and Other last.
/// </summary>
public enum ItemType {
	Coin,
	Powerup,
	Chest,
	Promo,
	Membership,
	PromoMembership,
	Bundle,
	Other
}
