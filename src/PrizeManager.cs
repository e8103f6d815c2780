using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records a collected prize in the player's data and counts it in the stat of the machine it came
/// from.
/// </summary>
public class PrizeManager : MonoBehaviour
{
	static readonly Dictionary<string, string> prizeStats = new Dictionary<string, string>
	{
		{ "ufo_catcher", StatConstants.UC_Prize_Earned },
		{ "food_crane", StatConstants.OC_Prize_Earned },
		{ "mayan_coin_pusher", StatConstants.CP_Prize_Earned },
		{ "hoop_hero", StatConstants.HH_Prize_Earned }
	};

	public void CollectPrize(string key)
	{
		CollectPrize(key, null);
	}

	public void CollectPrize(string key, string source)
	{
		PlayerData data = AccountManager.Instance.SaveData;
		data.CollectPrize(key);

		string stat;
		if (source != null && prizeStats.TryGetValue(source, out stat))
		{
			data.IncrementStat(stat, 1);
			Grid.achievementReporter.CheckStat(stat);
		}
	}
}
