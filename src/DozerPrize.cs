/*
 * Puts this object on the Prize layer whenever it collides with anything on the Floor, Coin or
 * Prize layer.
 */
using UnityEngine;

public class DozerPrize : MonoBehaviour {
	void OnCollisionEnter(Collision collision){
		int layer = collision.gameObject.layer;
		if (layer == LayerMask.NameToLayer("Floor") ||
			layer == LayerMask.NameToLayer("Coin")  ||
            layer == LayerMask.NameToLayer("Prize")) 
        {
			gameObject.layer = LayerMask.NameToLayer("Prize");
		}
	}
}
