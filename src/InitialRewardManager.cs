using UnityEngine;

/// <summary>
/// Welcomes a new player with the initial reward, once.
/// </summary>
public class InitialRewardManager : MonoBehaviour
{
	public void CheckReward()
	{
		if (!Grid.rewardsManager.HasClaimedReward(RewardType.Initial_Reward))
		{
			Grid.modalManager.ShowModal(ModalGroupType.InitialReward);
		}
	}
}
