/*
 * Asset with one reward list for each reward kind. GetMasterRewardList merges them in a fixed
 * order into a new list, and GetRewardForKey searches that merged list by key.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class GameRewardList : ScriptableObject {
	public List<GameRewardData> rewardList;
	public List<RandomGameRewardData> randomRewardList;
	public List<PowerupRewardData> powerupRewardList;
	public List<ChestRewardData> chestRewardList;
	public List<MembershipRewardData> membershipRewardList;
	public List<BundleRewardData> bundleRewardList;

	public List<GameRewardData> GetMasterRewardList() {
		// A new list is built on every call, so adding to it or removing from it leaves the
		// asset's lists unchanged.
		List<GameRewardData> masterList = new List<GameRewardData>();
		foreach (GameRewardData rollReward in rewardList)
	    {
			masterList.Add(rollReward);
	    }
	    foreach (RandomGameRewardData rollReward in randomRewardList)
	    {
			masterList.Add(rollReward);
	    }
	    foreach (PowerupRewardData rollReward in powerupRewardList)
	    {
			masterList.Add(rollReward);
	    }
	    foreach (ChestRewardData rollReward in chestRewardList)
	    {
			masterList.Add(rollReward);
	    }
	    foreach (MembershipRewardData rollReward in membershipRewardList)
	    {
			masterList.Add(rollReward);
	    }
	    foreach (BundleRewardData rollReward in bundleRewardList)
	    {
			masterList.Add(rollReward);
	    }
	    return masterList;
	}

	public GameRewardData GetRewardForKey(string key) {
		// Find returns the first match in merged order, so a key present in both the general and
		// chest lists resolves to the general entry. A missing key logs a message and returns
		// null.
		GameRewardData rewardData = GetMasterRewardList().Find(x => x.key == key);
		if (rewardData == null) {
			Debug.Log("Could not find reward for key: " + key);
		}
		return rewardData;
	}
}
