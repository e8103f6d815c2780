/*
 * Plays a random sound from keys when a collision is fast enough, optionally filtered by layer and
 * optionally limited to the first qualifying hit. It uses a positional sound at audioPosition or
 * plays through an AudioSource with a speed-based volume.
 */
using UnityEngine;

public class CollisionAudio : MonoBehaviour
{
    public string[] keys;
    public AudioSource audioSource;
    
    public bool useCollisionMask;
    public LayerMask validLayerMask;

    public bool use3DPosition;
    public Transform audioPosition;

    public float threshold = 0.2f;

    public bool singleCollision;
    private bool hasCollided;

    void Start()
    {
        // If no AudioSource is assigned or found, 3D mode is forced, so the positional call is
        // used instead.
        if (audioSource == null) {
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null) {
                use3DPosition = true;
            }
        }

        // Positional sounds default to this object's own position.
        if (audioPosition == null) {
            audioPosition = transform;
        }
    }
        
    void OnCollisionEnter(Collision collision)
    {
        if (singleCollision && hasCollided) {
            return;
        }

        if (useCollisionMask) {
            // A layer passes only if its bit is already in the mask. Layer 3 gives 8; with valid
            // mask 8 the OR stays 8 and passes, with mask 6 it becomes 14 and is rejected.
            int mask = 1 << collision.collider.gameObject.layer;
            int additionalMask = mask | validLayerMask.value;
            if (additionalMask != validLayerMask.value) {
                return;
            }
        }
        

        var relativeVelocity = collision.relativeVelocity;
        if (relativeVelocity.magnitude > threshold) {
            // Only hits above threshold count toward singleCollision, so softer touches never use
            // up the single sound.
            hasCollided = true;
            // The first sound, indicates the intensity of the collision, which is based on the relative velocity of the two objects
            float vol = Mathf.Clamp(collision.relativeVelocity.magnitude/100, 0.0f, 1.0f);
            // vol is used only on the AudioSource path: a relative speed of 50 gives 0.5, and 100
            // or more gives 1.
            if (use3DPosition) {
                Grid.soundManager.PlaySingleAtPoint(keys[Random.Range(0, keys.Length)], audioPosition.position);
            } else {
                Grid.soundManager.PlaySingle(audioSource, keys[Random.Range(0, keys.Length)], vol, false);
            }
        }
    }
}
