// Stand-in for Unity's physics, plain and only as far as the scripts need it: colliders as boxes
// and spheres, raycasts, overlap spheres, trigger and collision messages, and rigidbodies that fall
// and come to rest on static solid colliders. Written for this project's scripts; not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        bool _enabled = true;
        public bool isTrigger;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        internal bool Usable { get { return _enabled && !destroyed && go.activeInHierarchy && !go.IsPrefab; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Usable || !Intersect(ray, out float d, out Vector3 n) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
            return true;
        }

        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            return Box(bounds, ray, out distance, out normal);
        }

        internal virtual bool Touches(Vector3 center, float radius)
        {
            Bounds b = bounds;
            Vector3 p = new Vector3(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y), Mathf.Clamp(center.z, b.min.z, b.max.z));
            return (p - center).sqrMagnitude <= radius * radius;
        }

        internal static bool Box(Bounds b, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            if (b.Contains(ray.origin)) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            distance = tmin;
            float s = d[axis] > 0 ? -1 : 1;
            normal = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // The box stays axis-aligned, with its size scaled by lossyScale, so raycasts and
            // overlaps treat a rotated box as unrotated. Unity tests the rotated box.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); }
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * 2 * WorldRadius); } }

        internal override bool Touches(Vector3 c, float r)
        {
            float d = WorldRadius + r;
            return (WorldCenter - c).sqrMagnitude <= d * d;
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            if (c <= 0) return false;
            float disc = b * b - c;
            if (disc < 0 || b > 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            normal = (ray.GetPoint(distance) - WorldCenter).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // In this stub, velocity changes at once, and Force and Acceleration are scaled by a
            // single fixedDeltaTime. Unity accumulates forces and applies them during the next
            // physics step, so velocity reads unchanged until then.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>
        /// The position is set immediately in this stub. Unity moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        static IEnumerable<Collider> All(int layerMask = ~0)
        {
            return Host.SceneComponents().OfType<Collider>().Where(c => c.Usable && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var hits = RaycastAll(ray, maxDistance, layerMask);
            if (hits.Length == 0) return false;
            hitInfo = hits[0];
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in All(layerMask))
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All().Where(c => c.Touches(position, radius)).ToArray();
        }

        internal static void Simulate(float dt)
        {
            var colliders = All().ToList();
            foreach (var rb in Host.SceneComponents().OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy && !r.isKinematic).ToList())
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, Gravity * dt, 0);
                rb.transform.position += rb.velocity * dt;
                Ground(rb, colliders);
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if ((ra == null && rbb == null) || ra == rbb) continue;
                    if (a.bounds.Intersects(b.bounds) && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, true);
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Contact(pair, false);
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return b.Touches(sa.bounds.center, sa.bounds.extents.x);
            if (b is SphereCollider sb) return a.Touches(sb.bounds.center, sb.bounds.extents.x);
            return true;
        }

        static void Ground(Rigidbody rb, List<Collider> colliders)
        {
            var own = rb.GetComponents<Collider>().Where(c => c.Usable && !c.isTrigger).ToList();
            if (own.Count == 0) return;
            Bounds body = own[0].bounds;
            foreach (var c in own) body.Encapsulate(c.bounds);
            foreach (var s in colliders)
            {
                if (s.isTrigger || s.attachedRigidbody != null) continue;
                Bounds g = s.bounds;
                if (body.min.x > g.max.x || body.max.x < g.min.x || body.min.z > g.max.z || body.max.z < g.min.z) continue;
                float top = g.max.y;
                if (body.min.y < top && body.center.y >= top - 0.5f * body.extents.y && rb.velocity.y <= 0)
                {
                    rb.transform.position += new Vector3(0, top - body.min.y, 0);
                    rb.velocity = Vector3.zero;
                    body = new Bounds(body.center + new Vector3(0, top - body.min.y, 0), body.size);
                }
            }
        }

        static void Contact((Collider a, Collider b) pair, bool enter)
        {
            Collider a = pair.a, b = pair.b;
            if (a.destroyed || b.destroyed) return;
            // This stub sends only trigger enter and exit and collision enter. It sends no
            // OnTriggerStay, OnCollisionStay or OnCollisionExit, which Unity does, and it pushes
            // no solid colliders apart except for the resting done in Ground.
            if (a.isTrigger || b.isTrigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                Send(a, message, b);
                Send(b, message, a);
            }
            else if (enter)
            {
                Send(a, "OnCollisionEnter", new Collision { collider = b });
                Send(b, "OnCollisionEnter", new Collision { collider = a });
            }
        }

        static void Send(Collider target, string message, object arg)
        {
            if (target.destroyed || !target.gameObject.activeInHierarchy) return;
            foreach (var mb in target.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled && !mb.destroyed) Messages.Send(mb, message, arg);
        }
    }
}
