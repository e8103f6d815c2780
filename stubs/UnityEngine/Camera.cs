// Stand-in for the Unity engine's camera (no renderer): Camera.main is the active camera tagged
// MainCamera; screen points map straight to world x and y.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position); }
        float Half { get { return orthographicSize; } }
        /// <summary>The screen spans 2 x orthographicSize world units high, at the point's depth.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3((p.x / Screen.width - 0.5f) * 2 * Half * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 2 * Half, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 l = transform.InverseTransformPoint(p); return new Vector3((l.x / (2 * Half * Screen.width / Screen.height) + 0.5f) * Screen.width, (l.y / (2 * Half) + 0.5f) * Screen.height, l.z); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }
}
