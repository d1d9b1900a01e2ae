// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, SphereCollider): shapes as values; trigger enter/exit from overlapping world boxes; where a ray enters a shape.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>World-space axis-aligned box: center and size/radius times lossyScale.</summary>
        bool Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c, h;
            s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            if (this is BoxCollider b) { c = b.center; h = Vector3.Scale(b.size, s) * 0.5f; }
            else if (this is SphereCollider sp) { c = sp.center; float r = sp.radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); h = new Vector3(r, r, r); }
            else { min = max = Vector3.zero; return false; }
            h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
            c = transform.TransformPoint(c);
            min = c - h;
            max = c + h;
            return true;
        }

        /// <summary>
        /// How far along the ray (unit direction) it enters this box or sphere, with the transform's position,
        /// rotation and scale; a ray that starts inside misses, as in Unity.
        /// </summary>
        internal bool Cast(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            if (this is SphereCollider sp)
            {
                Vector3 s = transform.lossyScale, m = origin - transform.TransformPoint(sp.center);
                float r = sp.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                float b = Vector3.Dot(m, direction), c = m.sqrMagnitude - r * r;
                if (c <= 0f || b > 0f || b * b < c) return false;
                distance = -b - Mathf.Sqrt(b * b - c);
                return true;
            }
            if (!(this is BoxCollider box)) return false;
            // In the box's own space the ray keeps its parameter, so the entry there is the distance in the world.
            Vector3 o = transform.InverseTransformPoint(origin), v = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(v[i]) < 1e-6f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float a = (min[i] - o[i]) / v[i], z = (max[i] - o[i]) / v[i];
                near = Mathf.Max(near, Mathf.Min(a, z));
                far = Mathf.Min(far, Mathf.Max(a, z));
            }
            distance = near;
            return near > 0f && near <= far;
        }

        /// <summary>One fixed step: OnTriggerEnter/OnTriggerExit for pairs (one a trigger) that came to overlap or stopped.</summary>
        internal static void CheckTriggers()
        {
            var all = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (var g in PlayerLoop.objects)
                if (g.activeInHierarchy)
                    foreach (var k in g.components)
                        if (k is Collider c && c.enabled && c.Box(out var min, out var max)) all.Add((c, min, max));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var (a, b) = (all[i], all[j]);
                    if ((a.c.isTrigger || b.c.isTrigger) && a.c.gameObject != b.c.gameObject
                        && a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z)
                        now.Add((a.c, b.c));
                }
            var before = touching;
            touching = now;
            foreach (var p in now) if (!before.Contains(p)) Notify(p, "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy)
                    Notify(p, "OnTriggerExit");
        }

        static void Notify((Collider, Collider) p, string message)
        {
            foreach (var c in p.Item1.gameObject.components.ToArray()) if (c is MonoBehaviour b) PlayerLoop.Send(b, message, p.Item2);
            foreach (var c in p.Item2.gameObject.components.ToArray()) if (c is MonoBehaviour b) PlayerLoop.Send(b, message, p.Item1);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
}
