// Stand-in for the Unity engine's physics (no simulation): bodies and colliders keep their values
// and record the forces put on them. Contacts come from the start's trigger and collide commands;
// a ray through a screen point hits the collider that the start's aim names; a ray from a point
// hits the enabled colliders' bounds that it crosses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        /// <summary>The forces put on the body, in order.</summary>
        public readonly List<Vector3> forces = new List<Vector3>();
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Only Impulse and VelocityChange change velocity here, at once; Force and Acceleration
        /// are just recorded, since no physics step runs. For example, an impulse of (0,10,0) on
        /// mass 2 adds (0,5,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { forces.Add(force); if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += mode == ForceMode.Impulse ? force / mass : force; }
        /// <summary>
        /// Empty here: no torque is recorded or applied, while Unity changes the angular velocity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        /// <summary>
        /// radius and upwardsModifier are ignored and the full force is applied at any distance,
        /// while Unity scales it down with distance and gives nothing beyond the radius.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) { AddForce((transform.position - position).normalized * force, mode); }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = Vector3.one;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }
    public class BoxCollider : Collider { public Vector3 center; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class MeshCollider : Collider { public bool convex; }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; }

    public struct ContactPoint { public Vector3 point, normal; }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Prize", "Coin", "ClawArm" };
        public static int NameToLayer(string name) { return names.IndexOf(name); }
        public static int GetMask(params string[] layers) { return layers.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>The collider a ray hits: the one the start's press names, when its layer is in the mask.</summary>
        public static Collider pressed;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default(RaycastHit);
            if (pressed == null || !pressed.enabled || !pressed.gameObject.activeInHierarchy || (layerMask & 1 << pressed.gameObject.layer) == 0) return false;
            hit.collider = pressed; hit.point = pressed.transform.position; hit.distance = Vector3.Distance(ray.origin, hit.point);
            return true;
        }
        /// <summary>True when the ray crosses an enabled collider's bounds within the distance, other than one it starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Object.FindObjectsOfType<Collider>().Any(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0
                && !c.bounds.Contains(origin) && Crosses(c.bounds, origin, direction.normalized, maxDistance));
        }

        static bool Crosses(Bounds b, Vector3 origin, Vector3 direction, float maxDistance)
        {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far;
        }
        /// <summary>
        /// radius is ignored; this is the screen-ray test above.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) { return Raycast(ray, out hit, maxDistance, layerMask); }
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Only the collider's position is tested, not its extent, unlike Unity.
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }
}
