using UnityEngine;

/// <summary>
/// Finishes the shop's free promos: a watched ad pays its reward, and a like or follow begun from
/// the shop is claimed and paid when the player comes back to the game.
/// </summary>
public class SocialRewardManager : MonoBehaviour
{
	static readonly RewardType[] socialRewards = { RewardType.FB_Lanretor, RewardType.FB_Zalrora, RewardType.Twitter_Lanretor, RewardType.Twitter_Zalrora };

	public void OnWatchedAd()
	{
		Grid.rewardsManager.GetVideoReward();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			ClaimBegunRewards();
		}
	}

	void ClaimBegunRewards()
	{
		PlayerData data = AccountManager.Instance.SaveData;
		foreach (RewardType rewardType in socialRewards)
		{
			if (data.GetGameReward(rewardType) == RewardState.BeginClaim)
			{
				Grid.rewardsManager.ClaimReward(rewardType);
				Grid.rewardsManager.AwardRewards(Grid.rewardsManager.GetRewardData(rewardType));
			}
		}
	}
}
