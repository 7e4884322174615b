// Stand-in for Unity's physics as the scripts use it: 3D box colliders hit by camera rays
// (buttons), 2D box and circle colliders tested at a point or a circle, Rigidbody2D falling under
// gravity, and trigger enter/exit messages between overlapping 2D colliders.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Distance along the ray to the box, or -1.</summary>
        internal float Intersect(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f };
            float[] hi = { center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return -1f; continue; }
                float a = (lo[i] - oo[i]) / dd[i], b = (hi[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(a, b));
                tmax = Math.Min(tmax, Math.Max(a, b));
            }
            if (tmax < Math.Max(tmin, 0f)) return -1f;
            // A ray that starts inside the box reports a hit at distance 0 here. Unity's
            // Physics.Raycast does not hit colliders that contain the ray's origin.
            return Math.Max(tmin, 0f);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            // Only BoxColliders can be hit here. Unity's raycast also tests every other 3D
            // collider type.
            foreach (Component c in Engine.All<BoxCollider>())
            {
                BoxCollider box = (BoxCollider)c;
                if (!box.Live || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float d = box.Intersect(ray);
                if (d >= 0f && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = box, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>A world-space circle or oriented box in the xy plane.</summary>
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 center, axisX, axisY;
        public float radius, halfX, halfY;

        public bool Contains(Vector2 p)
        {
            Vector2 d = p - center;
            if (circle) return d.sqrMagnitude <= radius * radius;
            return Math.Abs(Vector2.Dot(d, axisX)) <= halfX && Math.Abs(Vector2.Dot(d, axisY)) <= halfY;
        }
        Vector2 Closest(Vector2 p)
        {
            Vector2 d = p - center;
            float x = Mathf.Clamp(Vector2.Dot(d, axisX), -halfX, halfX), y = Mathf.Clamp(Vector2.Dot(d, axisY), -halfY, halfY);
            return center + axisX * x + axisY * y;
        }
        float Extent(Vector2 axis) { return halfX * Math.Abs(Vector2.Dot(axisX, axis)) + halfY * Math.Abs(Vector2.Dot(axisY, axis)); }

        public bool Overlaps(Shape2D o)
        {
            if (circle && o.circle) return (center - o.center).magnitude <= radius + o.radius;
            if (circle) return o.Overlaps(this);
            if (o.circle) return (Closest(o.center) - o.center).magnitude <= o.radius;
            foreach (Vector2 axis in new[] { axisX, axisY, o.axisX, o.axisY })
            {
                float dist = Math.Abs(Vector2.Dot(o.center - center, axis));
                if (dist > Extent(axis) + o.Extent(axis)) return false;
            }
            return true;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal bool Live
        {
            get
            {
                if (!enabled || m_Destroyed || !gameObject.activeInHierarchy) return false;
                Rigidbody2D rb = attachedRigidbody;
                return rb == null || rb.simulated;
            }
        }
        internal abstract Shape2D WorldShape();
        public bool OverlapPoint(Vector2 point) { return WorldShape().Contains(point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Quaternion r = transform.rotation;
            return new Shape2D
            {
                center = transform.TransformPoint(offset),
                axisX = ((Vector2)(r * Vector3.right)).normalized,
                axisY = ((Vector2)(r * Vector3.up)).normalized,
                halfX = Math.Abs(size.x * s.x) / 2f,
                halfY = Math.Abs(size.y * s.y) / 2f,
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D { circle = true, center = transform.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly Dictionary<(int, int), (Collider2D, Collider2D)> s_Pairs = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Live(int layerMask)
        {
            foreach (Component c in Engine.All<Collider2D>())
            {
                Collider2D col = (Collider2D)c;
                if (col.Live && (layerMask & (1 << col.gameObject.layer)) != 0) yield return col;
            }
        }

        /// <summary>
        /// The scripts cast with a zero direction, as a point test: the collider under the origin,
        /// the one nearest the camera first.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (direction != Vector2.zero) throw new NotSupportedException("stand-in: only point casts (zero direction)");
            Collider2D best = null;
            foreach (Collider2D col in Live(layerMask))
                if (col.OverlapPoint(origin) && (best == null || col.transform.position.z < best.transform.position.z)) best = col;
            return new RaycastHit2D { collider = best, point = origin };
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            Shape2D circle = new Shape2D { circle = true, center = point, radius = radius };
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D col in Live(layerMask)) if (col.WorldShape().Overlaps(circle)) list.Add(col);
            return list.ToArray();
        }

        internal static void Reset() { s_Pairs.Clear(); }

        /// <summary>Moves falling bodies, then sends trigger enter/exit for pairs that began or ended overlapping.</summary>
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.All<Rigidbody2D>())
            {
                Rigidbody2D rb = (Rigidbody2D)c;
                // Kinematic and static bodies are skipped, so a kinematic body's velocity never
                // moves it. Unity moves kinematic bodies by their velocity.
                if (rb.m_Destroyed || !rb.simulated || rb.bodyType != RigidbodyType2D.Dynamic || !rb.gameObject.activeInHierarchy) continue;
                rb.velocity += gravity * rb.gravityScale * dt;
                // Position is integrated with no collision response, so a falling body passes
                // through non-trigger colliders. Unity would stop it on them.
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            List<Collider2D> cols = new List<Collider2D>(Live(~0));
            Shape2D[] shapes = cols.ConvertAll(col => col.WorldShape()).ToArray();
            Rigidbody2D[] bodies = cols.ConvertAll(col => col.attachedRigidbody).ToArray();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    Collider2D a = cols[i], b = cols[j];
                    if (a.m_InstanceID > b.m_InstanceID) { Collider2D t = a; a = b; b = t; }
                    now[(a.m_InstanceID, b.m_InstanceID)] = (a, b);
                }
            var old = new Dictionary<(int, int), (Collider2D, Collider2D)>(s_Pairs);
            s_Pairs.Clear();
            foreach (var kv in now) s_Pairs[kv.Key] = kv.Value;
            foreach (var kv in now)
                if (!old.ContainsKey(kv.Key)) { Send(kv.Value.Item1, kv.Value.Item2, "OnTriggerEnter2D"); Send(kv.Value.Item2, kv.Value.Item1, "OnTriggerEnter2D"); }
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key)) { Send(kv.Value.Item1, kv.Value.Item2, "OnTriggerExit2D"); Send(kv.Value.Item2, kv.Value.Item1, "OnTriggerExit2D"); }
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.m_Destroyed) return;
            GameObject go = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            Engine.TriggerMessage(go, message, other);
            if (rb != null && rb.gameObject != go) Engine.TriggerMessage(rb.gameObject, message, other);
        }
    }
}
