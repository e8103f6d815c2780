using UnityEngine;

namespace CoinDozer
{
    /// <summary>
    /// Rocks the swiper about Z between -angle and +angle, following the same sine timing as the
    /// Pusher.
    /// </summary>
    public class Swiper : MonoBehaviour, ILerpTime
    {
        // Swiper change speed
        [Range(0f, 2f)] public float speed = .75f;

        // Max & min angles
        public float angle = 25f;

        // Start & end positions
        private Quaternion qStart;
        private Quaternion qEnd;

        private float startTime;
        private float lerpTime;

        // Use this for initialization
        void Start()
        {
            // Get the start & end positions
            qStart = Quaternion.AngleAxis(-angle, Vector3.forward);
            // This sets world rotation, so any rotation of the parent is overridden.
            qEnd = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        void FixedUpdate()
        {
            // Calculate a lerp value using the sine function (cyclical values).
            lerpTime = startTime + Time.timeSinceLevelLoad;
            // A value of 0.5, reached when sin is 0, gives the upright middle pose.
            float lerp = (Mathf.Sin(lerpTime * speed) + 1f) / 2f;
            
            // Perform the lerp to determine the swiper's rotation
            transform.rotation = Quaternion.Lerp(qStart, qEnd, lerp);
        }

        public void SetInitialTime (float initTime)
        {
            startTime = initTime;
        }

        public float GetLerpTime ()
        {
            return lerpTime;
        }
    }
}
