/*
 * Decides whether a daily reward can be claimed today and which day of a 30-day cycle it is, using
 * the claim date and count stored in the save data. CheckReward computes currentRewardDay and
 * shows the daily-reward modal in the root scene. EarnRewardData then records that day and the
 * claim time, and GetRewardData maps the day to a reward through the list assets and the rewards
 * manager.
 */
using UnityEngine;
using System;
using Lanretor.Util;

public class DailyRewardManager: BaseBehaviour
{
	#region Properties
	#endregion

	#region Fields & Objects
	public DailyRewardList dailyListData;
	public GameRewardList rewardListData;

	public int currentRewardDay;
	#endregion

	#region Setup
	public bool HasStartedDailyReward()
	{
		DateTime lastClaimDate = AccountManager.Instance.SaveData.DailyRewardClaimDate;
		return lastClaimDate != DateTime.MinValue;
	}

	public bool CanEarnReward()
	{
		DateTime lastClaimDate = AccountManager.Instance.SaveData.DailyRewardClaimDate;
		// Only calendar dates in local time are compared, so any other date, even an earlier one,
		// allows a claim.
		DateTime lastClaimYMD = new DateTime (lastClaimDate.Year, lastClaimDate.Month, lastClaimDate.Day);
		DateTime todayYMD = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

		return todayYMD != lastClaimYMD;
	}

	public void CheckReward(bool isForced = false)
	{
		// Unless forced, nothing is shown before any session has been recorded or when today's
		// reward is already claimed.
		if (!isForced && AccountManager.Instance.SaveData.LastActiveSessionTime == DateTime.MinValue) {return;}
		if (!isForced && !CanEarnReward ()) { return; }

		currentRewardDay = GetRewardDay();
		if (currentRewardDay >= 0) {
			ShowDailyRewards ();
		}
	}

	int GetRewardDay()
	{
		DateTime lastClaimDate = AccountManager.Instance.SaveData.DailyRewardClaimDate;
		int rewardDay = AccountManager.Instance.SaveData.DailiesEarned;

		if (lastClaimDate == DateTime.MinValue) {
			// First claim ever: the next day after the stored count.
			rewardDay++;
		} else {
			DateTime lastClaimYMD = lastClaimDate;
			lastClaimYMD = new DateTime (lastClaimYMD.Year, lastClaimYMD.Month, lastClaimYMD.Day);

			DateTime todayYMD = DateTime.Now;
			todayYMD = new DateTime(todayYMD.Year, todayYMD.Month, todayYMD.Day);

			TimeSpan daySpan = todayYMD.Subtract(lastClaimYMD);

			//2 days apart, reset
			if (daySpan.Days > 1) {
				rewardDay = 1;
			//next day
			} else if (daySpan.Days == 1) {
				// Example: day 7 claimed yesterday gives 8, and day 30 wraps to (30 % 30) + 1 = 1.
				// Same-day calls keep the stored count.
				rewardDay = (rewardDay % 30) + 1;
			}
		}
		return rewardDay;
	}

	public void ShowDailyRewards()
	{
		if (Grid.gameManager.IsRootScene) {
			Grid.modalManager.ShowModal(ModalGroupType.DailyReward);
		}
	}
	#endregion

	#region Daily Rewards
	public void EarnRewardData()
	{
		// Relies on currentRewardDay having been set by CheckReward first.
		AccountManager.Instance.SaveData.DailiesEarned = currentRewardDay;
		AccountManager.Instance.SaveData.DailyRewardClaimDate = DateTime.Now;
	}

	public RewardData GetRewardData()
	{
		DailyRewardData dailyReward = dailyListData.GetRewardDataForDay (currentRewardDay);
		RewardData dailyRewardData = Grid.rewardsManager.GetRewardDataForKey (dailyReward.rewardClassKey);

		return dailyRewardData;
	}
	#endregion
}
