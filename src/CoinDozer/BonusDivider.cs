/*
 * Handlers for the bonus divider: a wall sound, lowering the wall, and flipping the colliders and
 * the bonus collector group between enabled and disabled.
 */
using UnityEngine;

namespace CoinDozer
{
    public class BonusDivider : MonoBehaviour
    {
        public AudioSource audioSource;
        public Collider [] colliders;

        public GameObject bonusCollectors;
        public MovableWall wall;

        void Start()
        {
            // Start replaces the audioSource and wall assigned in the inspector with components
            // taken from this object.
            audioSource = GetComponent<AudioSource>();
            wall = GetComponent<MovableWall>();
        }

        public void OnMoveWall()
        {
            Grid.soundManager.PlaySingle(audioSource, "cp_wall");
        }

        public void OnLowerWall()
        {
            wall.Deactivate();
        }

        public void ToggleColliders()
        {
            // Each collider is inverted on its own, so colliders that start in mixed states stay
            // mixed.
            foreach (Collider collider in colliders)
                collider.enabled = !collider.enabled;
        }

        public void ToggleBonusCollectors()
        {
            bonusCollectors.SetActive(!bonusCollectors.activeSelf);
        }
    }
}
