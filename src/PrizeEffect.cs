/*
 * On start, sets the animator flag for the prize effect and places recycled prize particles at the
 * spawn point; DidFinishAnimation destroys the effect object.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Recycler;

public class PrizeEffect : MonoBehaviour
{
    public Animator anim;
    public Transform prizeParticlesSpawnPoint;

    private GameObject particles;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; this one finishes one frame later.
    /// </summary>
    public IEnumerator Start ()
    {
        // start animation
        anim.SetBool("willShowPrizeEffect", true);

        // show particles
        particles = ObjectRecycler.Spawn("prize_particles");
        // The recycled object is moved each time it is spawned, so it does not keep its last
        // position.
        particles.transform.position = prizeParticlesSpawnPoint.position;

        yield return null;
    }

    private void DidFinishAnimation ()
    {
        Destroy(gameObject);
    }
}
