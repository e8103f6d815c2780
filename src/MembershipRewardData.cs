/*
 * Adds a membership type, a chest type and a coin count to the shared reward fields.
 */
using UnityEngine;

[System.Serializable]
public class MembershipRewardData : GameRewardData
{
	public MembershipType membershipType;
	public ChestType chestType;
	public int noOfCoins;
}
