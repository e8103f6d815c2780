/*
 * Steps one RewardModal through each entry of a RewardData's reward table. ShowRewards shows the
 * entry at the current index, confirming advances the index, and the modal's close shows the next
 * entry. Past the last entry, OnFinishRewards fires. The whole table is awarded on the first
 * confirm, and watching an ad multiplies it and replays the current entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardHandler : MonoBehaviour
{
	private RewardModal _rewardModal;
	private RewardData _rewardData;
	private int _rewardsIndex;
	private string[] keys;
	private int _rewardMultiplier;
	private bool _hasWatchedAd;
	private bool _willAwardRewards;

	int _startingCoins;

	private Action<RewardData> _onFinishRewards;

	public event Action<RewardData> OnFinishRewards
	{
		add
		{
			_onFinishRewards -= value;
			_onFinishRewards += value;
		}
		remove { _onFinishRewards -= value; }
	}

	public void SetRewards(RewardData rewardData, bool willAwardRewards = true)
	{
		_willAwardRewards = willAwardRewards;

		if (rewardData != null)
		{
			_rewardData = rewardData;
			keys = new string[rewardData.rewardTable.Keys.Count];
			rewardData.rewardTable.Keys.CopyTo(keys, 0);
			_rewardsIndex = 0;
			_startingCoins = rewardData.startingCoins;
		}

		_rewardMultiplier = 1;
		_hasWatchedAd = false;
	}

	public void ShowRewards()
	{
		if(_rewardsIndex == 0)
		{
			_rewardModal.SetParticleStartingCoins(_startingCoins);	
		}
		
		
		// For a two-key table, index 0 shows the first entry with the ad option, and confirm moves
		// to 1. Close then shows the second entry, and confirm moves to 2. The next close fires
		// OnFinishRewards.
		if (_rewardsIndex < keys.Length)
		{
			_rewardModal.ToggleWatchAdGroup(!_hasWatchedAd && _rewardsIndex == 0);
			GameRewardDataPair rewardPair = _rewardData.rewardTable[keys[_rewardsIndex]];
			ShowReward(rewardPair);
		}
		else
		{
			if (_onFinishRewards != null)
			{
				_onFinishRewards(_rewardData);
			}
		}
	}

	void ShowReward(GameRewardDataPair rewardPair)
	{
		_rewardModal.SetData(rewardPair);
		_rewardModal.Show();
	}

	public void SetModal(RewardModal rewardModal)
	{
		_rewardModal = rewardModal;
		_rewardModal.OnClose += ShowRewards;
		_rewardModal.OnConfirm += OnConfirmReward;
	}
	void OnConfirmReward()
	{
		if (_rewardsIndex == 0 && _willAwardRewards)
		{
			Grid.rewardsManager.AwardRewards(_rewardData);
		}
		_rewardsIndex++;

	}

	public void SetMultiplier(int rewardMultiplier)
	{
		_rewardMultiplier = rewardMultiplier;
		// Steps back one, clamped at 0, so 1 becomes 0 and the confirmed entry shows again with
		// multiplied amounts.
		_rewardsIndex = Mathf.Max(0, _rewardsIndex - 1);
		_hasWatchedAd = true;

		Grid.rewardsManager.MultiplyRewards(ref _rewardData, _rewardMultiplier);
	}
}
