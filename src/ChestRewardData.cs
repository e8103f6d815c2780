/*
 * Adds a chest type and counts of coins and powerups to the shared reward fields.
 */
using UnityEngine;

[System.Serializable]
public class ChestRewardData : GameRewardData
{
	public ChestType chestType;
	public int noOfCoins;
	public int noOfPowerups;
}
