// Stand-in for the Unity engine's physics, the least that lets the scripts' hits happen: colliders as oriented
// boxes, raycasts, overlap spheres, rigidbodies moved by a swept ray, trigger and collision callbacks.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>A world offset or direction in the box's local, unscaled space.</summary>
        Vector3 ToLocal(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * world, scale = transform.lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        /// <summary>Where a ray enters the box, or -1.</summary>
        internal float Intersect(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 o = ToLocal(origin - transform.position), d = ToLocal(direction);
            Vector3 min = LocalCenter - LocalSize * 0.5f, max = LocalCenter + LocalSize * 0.5f;
            // tMin starts at 0, so a ray whose origin lies inside the box hits at distance 0;
            // Unity's raycasts don't detect colliders that contain the origin.
            float tMin = 0f, tMax = maxDistance;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1f;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        internal Vector3 ClosestPoint(Vector3 point)
        {
            Transform t = transform;
            Vector3 local = ToLocal(point - t.position);
            Vector3 min = LocalCenter - LocalSize * 0.5f, max = LocalCenter + LocalSize * 0.5f;
            local = new Vector3(Mathf.Clamp(local.x, min.x, max.x), Mathf.Clamp(local.y, min.y, max.y), Mathf.Clamp(local.z, min.z, max.z));
            return t.position + t.rotation * Vector3.Scale(local, t.lossyScale);
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// The capsule is tested as its box along local y, so a ray can hit corners the rounded
        /// ends lack; Unity tests the real capsule and honours its direction axis.
        /// </summary>
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
    }

    /// <summary>
    /// No mesh is kept, so this collides as a unit box on its transform; Unity uses the assigned
    /// mesh's shape.
    /// </summary>
    public sealed class MeshCollider : Collider { }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, freezeRotation;
        [System.NonSerialized] internal readonly HashSet<Collider> m_Contacts = new HashSet<Collider>();

        /// <summary>A force over one physics step on a body of unit mass.</summary>
        public void AddForce(Vector3 force) { velocity += force * Physics.FixedStep; }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            // With explosionRadius 0 a body away from the centre gets no force here; Unity applies
            // the full force at any distance when the radius is 0.
            if (away.magnitude > explosionRadius) return;
            AddForce(away.normalized * explosionForce * (1f - away.magnitude / explosionRadius));
        }
    }

    public sealed class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform
        {
            get
            {
                Rigidbody rb = collider == null ? null : collider.attachedRigidbody;
                return rb != null ? rb.transform : collider == null ? null : collider.transform;
            }
        }
    }

    public static class Physics
    {
        internal const float FixedStep = 0.02f;
        static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in s_Colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Intersect(ray.origin, ray.direction, maxDistance);
                if (d < 0f || (found && d >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in s_Colliders)
                if (c.Live && Vector3.Distance(c.ClosestPoint(position), position) <= radius) list.Add(c);
            return list.ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in s_Bodies.ToArray())
            {
                if (rb.m_Destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += Gravity * dt;
                Vector3 from = rb.transform.position, move = rb.velocity * dt;
                float length = move.magnitude;
                Collider own = null;
                foreach (Collider c in rb.GetComponentsInChildren<Collider>()) if (c.Live && c.attachedRigidbody == rb) { own = c; break; }
                if (own == null) { rb.transform.position = from + move; continue; }

                List<KeyValuePair<float, Collider>> hits = new List<KeyValuePair<float, Collider>>();
                foreach (Collider c in s_Colliders.ToArray())
                {
                    if (!c.Live || c.attachedRigidbody == rb) continue;
                    float d = length > 1e-6f ? c.Intersect(from, move / length, length) : c.Intersect(from, Vector3.up, 0f);
                    if (d >= 0f) hits.Add(new KeyValuePair<float, Collider>(d, c));
                }
                hits.Sort((a, b) => a.Key.CompareTo(b.Key));
                HashSet<Collider> touching = new HashSet<Collider>();
                Vector3 to = from + move;
                foreach (KeyValuePair<float, Collider> hit in hits)
                {
                    Collider other = hit.Value;
                    touching.Add(other);
                    bool entered = !rb.m_Contacts.Contains(other);
                    if (own.isTrigger || other.isTrigger)
                    {
                        if (!entered) continue;
                        // Only enter messages exist in this stub; Unity also sends OnTriggerStay
                        // and OnTriggerExit, and likewise OnCollisionStay and OnCollisionExit.
                        Engine.Deliver(rb.gameObject, "OnTriggerEnter", other);
                        if (other.gameObject != rb.gameObject) Engine.Deliver(other.gameObject, "OnTriggerEnter", own);
                        if (rb.m_Destroyed) break;
                        continue;
                    }
                    // A solid hit halts the body at the contact with zero velocity; Unity's solver
                    // lets it slide or bounce.
                    to = from + (length > 1e-6f ? move / length * hit.Key : Vector3.zero);
                    rb.velocity = Vector3.zero;
                    if (entered)
                    {
                        Engine.Deliver(rb.gameObject, "OnCollisionEnter", new Collision { collider = other });
                        Engine.Deliver(other.gameObject, "OnCollisionEnter", new Collision { collider = own });
                    }
                    break;
                }
                rb.m_Contacts.Clear();
                rb.m_Contacts.UnionWith(touching);
                if (!rb.m_Destroyed) rb.transform.position = to;
            }
        }
    }
}
