/*
 * Adds a Vector2 range to the shared reward fields.
 */
using UnityEngine;

[System.Serializable]
public class RandomGameRewardData : GameRewardData {
	public Vector2 range;
}
