/// <summary>
/// Single-row content kinds: powerup, promo or membership promo.
/// </summary>
public enum SingleRowType
{
	Powerup,
	Promo,
	MembershipPromo
}
