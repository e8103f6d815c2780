using UnityEngine;

/// <summary>
/// Claiming the day's reward records the day, then the reward modals show what it gives and award
/// it; the group closes after the last one.
/// </summary>
public class DailyRewardModalGroup : ModalGroup
{
	public DailyRewardModal dailyRewardModal;
	public RewardModal rewardModal;
	public RewardHandler rewardHandler;

	bool hasClaimed;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		dailyRewardModal.OnShow += OnDailyRewardModalShow;
		dailyRewardModal.OnConfirm += OnDailyRewardModalConfirm;
		dailyRewardModal.OnClose += OnDailyRewardModalClose;
		rewardModal.OnShow += OnRewardModalShow;
		// Popped before the handler shows the next reward.
		rewardModal.OnClose += OnRewardModalClose;
		rewardHandler.SetModal(rewardModal);
		rewardHandler.OnFinishRewards += OnFinishRewards;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnDailyRewardModalShow()
	{
		QueueModal(dailyRewardModal);
	}

	/// <summary>
	/// A day already claimed (shown again from Settings) awards nothing; confirming just closes.
	/// </summary>
	void OnDailyRewardModalConfirm()
	{
		if (Grid.dailyRewardManager.CanEarnReward())
		{
			Grid.dailyRewardManager.EarnRewardData();
			RewardData rewardData = Grid.dailyRewardManager.GetRewardData();
			rewardData.startingCoins = Grid.coinManager.Coins;
			rewardHandler.SetRewards(rewardData);
			hasClaimed = true;
		}
		dailyRewardModal.Close();
	}

	void OnDailyRewardModalClose()
	{
		DequeueModal();
		if (hasClaimed)
		{
			hasClaimed = false;
			rewardHandler.ShowRewards();
		}
		else
		{
			Close();
		}
	}

	void OnRewardModalShow()
	{
		QueueModal(rewardModal);
	}

	void OnRewardModalClose()
	{
		DequeueModal();
	}

	void OnFinishRewards(RewardData rewardData)
	{
		Close();
	}

	public override void Show()
	{
		base.Show();
		dailyRewardModal.Show();
	}
}
