/*
 * A bonus trigger area that spawns recycled particles at a fixed point and multiplies the value of
 * any DozerItem that enters it.
 */
using UnityEngine;
using Lanretor.Recycler;

namespace CoinDozer
{
    public class BonusCollector : CollectArea<DozerItem>
    {
        public Transform particlesSpawnPoint;

        public int bonusFactor = 2;     // buff when go into the bonus area

        void OnTriggerEnter(Collider collider)
        {
            GameObject bonusParticles = ObjectRecycler.Spawn("bonus_particles");
            bonusParticles.transform.position = particlesSpawnPoint.position;

            // apply bonus to item
            DozerItem dozerItem = collider.GetComponent<DozerItem>();
            // With bonusFactor 2, a value of 5 becomes 10, and each further entry doubles it
            // again. Colliders without a DozerItem still spawn particles.
            if (dozerItem != null)
                dozerItem.value = dozerItem.value * bonusFactor;
        }
    }
}
