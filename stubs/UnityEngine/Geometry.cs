// Stand-in for the Unity engine (UnityEngine.Rect/Ray/Plane/RaycastHit/Physics/LayerMask/AnimationCurve): plain geometry; no physics simulation: casts test the active colliders' boxes and spheres.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Raycast normalizes the direction and returns false for a zero one. It keeps the nearest hit
    /// within maxDistance among enabled colliders on active objects whose layer is in the mask.
    /// LayerMask knows only its fixed name list and gives -1 for any other name. AnimationCurve
    /// interpolates linearly between keys and holds the end values, where Unity uses the keys'
    /// tangents.
    /// </summary>
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public bool GetSide(Vector3 point) => Vector3.Dot(normal, point) + distance > 0f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast, as Unity casts by default.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }

        /// <summary>The nearest enabled collider (triggers too, as Unity's default) of an active object on the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            direction = direction.normalized;
            if (direction == Vector3.zero) return false;
            foreach (var g in PlayerLoop.objects)
                if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                    foreach (var k in g.components)
                        if (k is Collider c && c.enabled && c.Cast(origin, direction, out float d) && d <= maxDistance && (hit.collider == null || d < hit.distance))
                            hit = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Raycast(start, end - start, out hit, (end - start).magnitude, DefaultRaycastLayers); }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Platform", "Chest", "NewUI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
