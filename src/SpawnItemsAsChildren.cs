/*
 * Component holding prize item data and a direction vector, with no behavior of its own.
 */
using UnityEngine;

public class SpawnItemsAsChildren : MonoBehaviour {
	public PrizeItemData data;
	public Vector3 direction;
}
