/*
 * Handles a giant coin landing. A collision with the floor, a coin or a prize moves it onto the
 * Coin layer. A hard enough impact raises a drop event, spawns particles and pushes nearby dozer
 * coins outward.
 */
using UnityEngine;
using Lanretor.Recycler;

public class GiantCoin : MonoBehaviour {
	private Rigidbody rb;
	public float overlapRadius = 2f;
	public float explosionForce = 400f;
	public float velocityThreshold = 5f;
	public float fallHeight = 5f;

	protected void OnCollisionEnter(Collision collision){
		int layer = collision.gameObject.layer;

		// Once the coin is on the Coin layer, every later collision returns here and no further
		// impact effects fire.
		if (gameObject.layer == LayerMask.NameToLayer("Coin")) {
			return;
		}
		if (layer == LayerMask.NameToLayer("Floor") ||
			layer == LayerMask.NameToLayer("Coin")  ||
			layer == LayerMask.NameToLayer("Prize")) {

			gameObject.layer = LayerMask.NameToLayer("Coin");
		}
		Vector3 v = collision.relativeVelocity;
		// With the default threshold of 5, a relative speed of 6 triggers the effect and a speed
		// of 4 does not.
		if (v.magnitude > velocityThreshold) {
			EventManager.Instance.TriggerEvent(new OnDropGiantCoinEvent());
			GameObject particles = ObjectRecycler.Spawn("giant_coin_particles");
			particles.transform.position = transform.position;
			Collider[] colliders = Physics.OverlapSphere(transform.position, overlapRadius);
			foreach(Collider c in colliders) {
				// Only objects with a DozerCoin component get pushed; the upward modifier of 2
				// also lifts them.
				if (c.gameObject.GetComponent<DozerCoin>() != null) {
					Rigidbody body = c.GetComponent<Rigidbody>();
					body.AddExplosionForce(explosionForce, transform.position, overlapRadius, 2f);
				}
			}
		}
	}
		
}
