/*
 * On touching the floor, the pusher, another coin or a prize, the object is moved onto the Coin
 * layer; other collisions leave its layer unchanged.
 */
using UnityEngine;

public class DozerCoin : MonoBehaviour
{

	void OnCollisionEnter(Collision collision)
	{
		int layer = collision . gameObject . layer;
		if (layer == LayerMask.NameToLayer("Floor") ||
			layer == LayerMask.NameToLayer("Pusher") ||
			layer == LayerMask.NameToLayer("Coin") ||
			layer == LayerMask.NameToLayer("Prize")) {
			gameObject.layer = LayerMask.NameToLayer ("Coin");
		}
	}

}
