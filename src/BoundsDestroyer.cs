/*
 * Destroys every object that enters its trigger, then tells an optional delegate which object was
 * removed.
 */
using UnityEngine;

public class BoundsDestroyer : MonoBehaviour
{
    public IBoundsDestroyer boundsDestroyerDelegate;

	private void OnTriggerEnter (Collider other)
    {
        Destroy(other.gameObject);
        if (boundsDestroyerDelegate != null) {
            boundsDestroyerDelegate.OnDestroyItem(other.gameObject);
        }
    }
}
