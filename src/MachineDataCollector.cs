/*
 * Replaces one machine's saved item list with the given items. The list that matches gameMachine
 * is cleared, and then each item is added through that machine's add method. Any other gameMachine
 * value changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MachineDataCollector : MonoBehaviour 
{
	public GameMachine gameMachine;

	public void CollectData(List<BaseItem> itemList) 
    {
		if(gameMachine == GameMachine.CraneGame)
		{
			AccountManager.Instance.SaveData.CraneItems.Clear();
		}else if (gameMachine == GameMachine.FoodCrane)
		{
			AccountManager.Instance.SaveData.FoodCraneItems.Clear();
		}else if(gameMachine == GameMachine.CoinPusher)
		{
			AccountManager.Instance.SaveData.CoinDozerItems.Clear();
		}
		// An empty itemList leaves that machine's saved list empty.
		foreach (BaseItem bi in itemList)
        {
			if(gameMachine == GameMachine.CraneGame)
			{
				AccountManager.Instance.SaveData.AddCraneItem(bi);
			}else if (gameMachine == GameMachine.FoodCrane)
			{
				AccountManager.Instance.SaveData.AddFoodCraneItem(bi);
			}else if(gameMachine == GameMachine.CoinPusher)
			{
				AccountManager.Instance.SaveData.AddCoinDozerItem(bi);
			}
        }
	}
}
