/// <summary>
/// Reward claim progress: unclaimed, claim begun, then claimed.
/// </summary>
public enum RewardState
{
	Unclaimed,
	BeginClaim,
	Claimed
}
