using UnityEngine;

namespace CoinDozer
{
    /// <summary>
    /// Slides the pusher back and forth along local Z between maxZ and minZ, driven by a sine wave.
    /// </summary>
    public class Pusher : MonoBehaviour, ILerpTime
    {
        // Min & max Z value where the pusher can go
        public float minZ;
        public float maxZ;

        // Pusher speed
        [Range(0f, 2f)] public float speed = 1f;

        // Start & end position
        private Vector3 vStart;
        private Vector3 vEnd;

        // Offset for checking the pusher can't go further than the table (otherwise it gets stuck)
        private float threshold = .001f;

        private float startTime;
        private float lerpTime;

        private Rigidbody theRigidBody;

        // Use this for initialization
        void Start()
        {
            // Get the start & end position
            vStart = new Vector3(transform.localPosition.x, transform.localPosition.y, maxZ);
            vEnd = new Vector3(transform.localPosition.x, transform.localPosition.y, minZ);

            // Ref. to the pusher's rigidbody
            theRigidBody = GetComponent<Rigidbody>();
        }

        // FixedUpdate is called once per fixed framerate frame
        void FixedUpdate()
        {
            // Calculate a lerp value using the sine function (cyclical values).
            lerpTime = startTime + Time.timeSinceLevelLoad;
            // This maps sin from the range -1 to 1 onto 0 to 1. At speed 1, a full cycle lasts 2π,
            // about 6.28 seconds.
            float lerp = (Mathf.Sin(lerpTime * speed) + 1f) / 2f;
            
            // Perform the lerp
            Vector3 pos = Vector3.Lerp(vStart, vEnd, lerp);

            // Prevent the pusher from going beyond the table
            // Found out that if z reaches that value, pusher would stop
            // becayse the physics didn't see it
            pos.z = Mathf.Max(vEnd.z + threshold, pos.z);

            // (http://docs.unity3d.com/ScriptReference/Rigidbody.MovePosition.html)
            // Conversion from local to world space (http://docs.unity3d.com/ScriptReference/Transform.TransformPoint.html)
            theRigidBody.MovePosition(transform.parent.TransformPoint(pos));
        }

        /// <summary>
        /// Lets callers shift the phase so that several movers stay in step.
        /// </summary>
        public void SetInitialTime(float initTime)
        {
            startTime = initTime;
        }

        public float GetLerpTime()
        {
            return lerpTime;
        }
    }
}
