/*
 * Gives a movable wall its sound, particles and collider switches; lowering it calls
 * MovableWall.Deactivate.
 */
using UnityEngine;

namespace CoinDozer {
	public class CoinWall : MonoBehaviour {
		public AudioSource audioSource;
		public Collider[] colliders;
		public ParticleSystem[] rippleParticles;
		public ParticleSystem[] streamParticles;
		public MovableWall wall;

		void Start() {
			// Replaces whatever was assigned in the inspector with the components on this same
			// object.
			audioSource = GetComponent<AudioSource>();
			wall = GetComponent<MovableWall>();
		}

		public void ToggleColliders() {
			foreach (Collider collider in colliders) {
				// Each collider flips on its own, so colliders that start out of step stay out of
				// step.
				collider.enabled = !collider.enabled;
			}
		}

		public void ToggleRippleParticles(int enable) {
			foreach (ParticleSystem p in rippleParticles) {
				// Takes an int rather than a bool: 1 plays the ripples, and any other value stops
				// them.
				if (enable == 1) {
					p.Play();
				} else {
					p.Stop();
				}
			}
		}

		// toggle on anim event
		public void ToggleStreamParticles() {
			foreach (ParticleSystem p in streamParticles) {
				if (p.isPlaying) {
					p.Stop ();
				} else {
					p.Play();
				}
			}
		}

		public void OnMoveWall() {
			Grid.soundManager.PlaySingle(audioSource, "cp_wall", 1f, false);
		}

		public void OnRaiseWall() {
			Grid.soundManager.PlaySingle(audioSource, "cp_wall_goes_up", 1f, false);
		}

		public void OnLowerWall() {
			wall.Deactivate();
		}
	}
}
