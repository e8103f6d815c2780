using UnityEngine;

/// <summary>
/// The food crane: a crane steered with the joystick, keeping its own saved items and stats.
/// </summary>
public class FoodCraneManager : CraneManager
{
	protected override void LoadSavedItems()
	{
		if (AccountManager.Instance.IsInitialized && AccountManager.Instance.SaveData.FoodCraneItems.Count > 0)
		{
			craneSpawner.SpawnInitial(AccountManager.Instance.SaveData.FoodCraneItems);
		}
	}

	protected override void RecordGamePlayed()
	{
		AccountManager.Instance.SaveData.SetStat(StatConstants.OC_Play, 1);
		Grid.achievementReporter.CheckStat(StatConstants.OC_Play);
	}

	protected override void CollectPrize(CraneItem item)
	{
		Grid.prizeManager.CollectPrize(item.key, "food_crane");
		prizesCollected++;
	}
}
