// Stand-in for the Unity engine (UnityEngine): plain 2D colliders, casts and trigger contacts; no rigid-body dynamics.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Project settings: the host names the layers through Engine.SetLayerName.
        internal static readonly string[] LayerNames = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            ResetLayers();
        }

        public int value { get => m_Mask; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName) =>
            string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(LayerNames, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }

        internal static void ResetLayers()
        {
            Array.Clear(LayerNames);
            LayerNames[0] = "Default";
            LayerNames[1] = "TransparentFX";
            LayerNames[2] = "Ignore Raycast";
            LayerNames[4] = "Water";
            LayerNames[5] = "UI";
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        // World AABB; z from the transform, no depth.
        public Bounds bounds
        {
            get
            {
                ColliderShape s = WorldShape();
                return new Bounds(new Vector3((s.min.x + s.max.x) * 0.5f, (s.min.y + s.max.y) * 0.5f, transform.position.z),
                    new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
            }
        }

        internal abstract ColliderShape WorldShape();
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override ColliderShape WorldShape()
        {
            float x = m_Size.x * 0.5f, y = m_Size.y * 0.5f;
            return new ColliderShape(transform,
                new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override ColliderShape WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return new ColliderShape(transform.position, m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
        }
    }

    // One path only.
    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] private Vector2[] m_Points =
            { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }

        internal override ColliderShape WorldShape() => new ColliderShape(transform, m_Points);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        // Pairs with a trigger that overlapped at the last Simulate.
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, 0f, direction, distance, layerMask);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, radius, direction, distance, layerMask);

        // Calls OnTriggerEnter2D on both objects of every trigger pair that starts to overlap.
        public static bool Simulate(float step)
        {
            // Unlike Unity, this ignores step and moves nothing. It tests only the current shapes
            // for overlap, pairs all layers regardless of the layer collision matrix, and needs no
            // Rigidbody2D, whereas Unity sends trigger messages only when one of the pair has one.
            var cols = new List<Collider2D>();
            var shapes = new List<ColliderShape>();
            foreach (Collider2D c in Colliders(-1))
            {
                cols.Add(c);
                shapes.Add(c.WorldShape());
            }
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject &&
                        shapes[i].Overlaps(shapes[j]))
                        now.Add((cols[i], cols[j]));

            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = new HashSet<(Collider2D, Collider2D)>(before.Comparer);
            foreach ((Collider2D a, Collider2D b) in now)
            {
                // A message earlier in this step may have switched either one off.
                if (!Usable(a) || !Usable(b))
                    continue;
                contacts.Add((a, b));
                if (before.Contains((a, b)))
                    continue;
                // Only OnTriggerEnter2D is sent. Unity also sends OnTriggerStay2D while a pair
                // touches and OnTriggerExit2D when it parts; here a parted pair just drops out of
                // contacts.
                Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                if (Usable(a) && Usable(b))
                    Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                else
                    contacts.Remove((a, b));
            }
            // Always true here, whereas Unity returns false when the simulation could not run.
            return true;
        }

        internal static void ResetContacts() => contacts.Clear();

        private static bool Usable(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Collider2D c in Engine.LiveComponents<Collider2D>())
                if (Usable(c) && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        // A ray is a cast with radius 0. Distance is how far the centre travels.
        private static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (Collider2D c in Colliders(layerMask))
            {
                ColliderShape s = c.WorldShape();
                float t;
                Vector2 point;
                if (s.Touches(origin, radius))
                {
                    t = 0f;
                    point = origin;
                }
                else
                    t = s.Cast(origin, radius, d, out point, out _);
                if (t >= 0f && t <= distance && ((object)hit.collider == null || t < hit.distance))
                    hit = new RaycastHit2D { collider = c, point = point, distance = t };
            }
            return hit;
        }

        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2) ||
                ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);

            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }

    // A collider's outline in world space: a polygon (corners in order, may be concave) or a circle.
    internal sealed class ColliderShape
    {
        internal readonly Vector2[] points;
        internal readonly Vector2 centre;
        internal readonly float radius;
        internal readonly Vector2 min, max;

        internal ColliderShape(Transform t, Vector2[] local)
        {
            points = new Vector2[local.Length];
            min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            max = -min;
            for (int i = 0; i < local.Length; i++)
            {
                Vector2 p = t.TransformPoint(local[i]);
                points[i] = p;
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
        }

        internal ColliderShape(Vector2 centre, float radius)
        {
            this.centre = centre;
            this.radius = radius;
            min = centre - new Vector2(radius, radius);
            max = centre + new Vector2(radius, radius);
        }

        // Does the disc at p with radius r touch or lie in the shape?
        internal bool Touches(Vector2 p, float r)
        {
            if (points == null)
                return (p - centre).sqrMagnitude <= (radius + r) * (radius + r);
            if (Inside(p))
                return true;
            for (int i = 0; i < points.Length; i++)
                if ((p - Closest(points[i], points[(i + 1) % points.Length], p)).sqrMagnitude <= r * r)
                    return true;
            return false;
        }

        internal bool Overlaps(ColliderShape o)
        {
            if (min.x > o.max.x || o.min.x > max.x || min.y > o.max.y || o.min.y > max.y)
                return false;
            if (points == null)
                return o.Touches(centre, radius);
            if (o.points == null)
                return Touches(o.centre, o.radius);
            for (int i = 0; i < points.Length; i++)
                for (int j = 0; j < o.points.Length; j++)
                    if (SegmentsMeet(points[i], points[(i + 1) % points.Length], o.points[j], o.points[(j + 1) % o.points.Length]))
                        return true;
            return Inside(o.points[0]) || o.Inside(points[0]);
        }

        // First distance along unit d at which a disc of radius r from o meets the shape (-1: never); the start
        // must be clear. Against a polygon: the edges pushed out by r toward the cast, and discs of r at the corners.
        internal float Cast(Vector2 o, float r, Vector2 d, out Vector2 point, out Vector2 normal)
        {
            float best = -1f;
            point = normal = Vector2.zero;
            if (points == null)
            {
                best = RayCircle(o, d, centre, radius + r);
                if (best >= 0f)
                {
                    normal = (o + d * best - centre).normalized;
                    point = centre + normal * radius;
                }
                return best;
            }
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Length];
                Vector2 n = new Vector2(a.y - b.y, b.x - a.x).normalized;
                if (Vector2.Dot(n, d) > 0f)
                    n = -n;
                float t = RaySegment(o, d, a + n * r, b + n * r);
                if (t >= 0f && (best < 0f || t < best))
                {
                    best = t;
                    normal = n;
                    point = o + d * t - n * r;
                }
                t = r > 0f ? RayCircle(o, d, a, r) : -1f;
                if (t >= 0f && (best < 0f || t < best))
                {
                    best = t;
                    normal = (o + d * t - a) / r;
                    point = a;
                }
            }
            return best;
        }

        private bool Inside(Vector2 q)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > q.y) != (points[j].y > q.y) &&
                    q.x < (points[j].x - points[i].x) * (q.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
                    inside = !inside;
            return inside;
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        private static Vector2 Closest(Vector2 a, Vector2 b, Vector2 q)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            return len2 > 0f ? a + ab * Mathf.Clamp01(Vector2.Dot(q - a, ab) / len2) : a;
        }

        private static bool SegmentsMeet(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            if (Mathf.Max(a.x, b.x) < Mathf.Min(c.x, d.x) || Mathf.Max(c.x, d.x) < Mathf.Min(a.x, b.x) ||
                Mathf.Max(a.y, b.y) < Mathf.Min(c.y, d.y) || Mathf.Max(c.y, d.y) < Mathf.Min(a.y, b.y))
                return false;
            return Cross(b - a, c - a) * Cross(b - a, d - a) <= 0f && Cross(d - c, a - c) * Cross(d - c, b - c) <= 0f;
        }

        private static float RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float den = Cross(d, e);
            if (den == 0f)
                return -1f;
            float t = Cross(a - o, e) / den, s = Cross(a - o, d) / den;
            return s >= 0f && s <= 1f ? t : -1f;
        }

        private static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
            return disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
        }
    }
}
