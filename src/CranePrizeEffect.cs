/*
 * Starts its animation with willShowPrizeEffect and spawns particles at the spawn point; the
 * animation's DidFinishAnimation call destroys the effect.
 */
using UnityEngine;
using System.Collections;

public class CranePrizeEffect : MonoBehaviour {
	public Animator anim;
	public Transform prizeParticlesSpawnPoint;
	public GameObject prefab;

	GameObject particles;

	public IEnumerator Start () {
		anim.SetBool("willShowPrizeEffect", true);
		particles = GameObject.Instantiate(prefab);
		particles.transform.position = prizeParticlesSpawnPoint.position;
		yield return null;
	}

	// animation
	void DidFinishAnimation() {
		GameObject.Destroy(gameObject);
	}
}
