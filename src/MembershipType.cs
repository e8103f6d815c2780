/// <summary>
/// Membership tiers; None is 0, then Bronze up to Platinum.
/// </summary>
public enum MembershipType
{
	None,
	Bronze,
	Silver,
	Gold,
	Platinum
}
