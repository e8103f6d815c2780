/*
 * Reward bundles keyed by reward key, each mapping to a reward definition and an amount. Adding a
 * key that is already present sums the amounts instead of creating a second entry, and the table
 * stays sorted by key.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameRewardDataPair
{
    public GameRewardData gameReward;
    public int amount;

    public GameRewardDataPair(GameRewardData gameReward, int amount)
    {
        this.gameReward = gameReward;
        this.amount = amount;
    }
}

[System.Serializable]
public class RewardData
{
    public SortedDictionary<string, GameRewardDataPair> rewardTable;
    public int startingCoins;

    public RewardData ()
    {
        // The table is never null after construction.
        rewardTable = new SortedDictionary<string, GameRewardDataPair>();
    }

    /// <summary>
    /// Returns the amount of a quantifiable reward, e.g. Coins
    /// </summary>
    /// <returns>The key name.</returns>
    /// <param name="rewardKey">Reward key.</param>
    public int GetRewardAmount (string rewardKey)
    {
        if (rewardTable.ContainsKey(rewardKey)) {
            GameRewardDataPair reward = rewardTable[rewardKey];
            return reward.amount;
        }

        // Keys not in the table read as zero, which suits quantities such as coins.
        return 0;
    }

    public void AddGameReward (GameRewardData gameReward, int amount=1)
    {
        // Adding coins 50 then 25 leaves one entry with amount 75.
        if (rewardTable.ContainsKey(gameReward.key)) {
            GameRewardDataPair existingReward = rewardTable[gameReward.key];
            // The stored pair object is changed in place, so anything holding it sees the new
            // total.
            existingReward.amount += amount;
        }
        else {
            GameRewardDataPair rewardToAdd = new GameRewardDataPair(gameReward, amount);
            rewardTable[gameReward.key] = rewardToAdd;
        }
    }
}
