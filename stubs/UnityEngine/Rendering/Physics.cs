// Stand-in for the Unity engine: colliders and ray casts. A ray hits a collider's world bounds; there is no
// simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private static readonly Dictionary<string, int> s_Named = new Dictionary<string, int>();

        // Project layers are not stored anywhere: a new name gets the next free user layer, and keeps it.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(s_Builtin, layerName);
            if (i >= 0) return i;
            // A name that is neither built-in nor seen before gets the next layer from 8 up, for
            // example 8 and then 9. Unity returns -1 for any name the project does not define.
            if (!s_Named.TryGetValue(layerName, out var layer))
            {
                layer = 8 + s_Named.Count;
                if (layer > 31) return -1;
                s_Named[layerName] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public virtual Bounds bounds => Physics.WorldBounds(transform, Vector3.zero, Vector3.one);

        /// <summary>
        /// A ray that starts inside the bounds counts as a hit at distance 0 here. Unity's
        /// Physics.Raycast does not report colliders that contain the ray's origin.
        /// </summary>
        internal virtual bool Cast(Ray ray, out float distance) => bounds.IntersectRay(ray, out distance) || bounds.Contains(ray.origin) && (distance = 0f) == 0f;
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 size { get => m_Size; set => m_Size = value; }
        /// <summary>
        /// Rays meet the axis-aligned world box around the rotated box, so a rotated BoxCollider
        /// can be hit where Unity's oriented box is not.
        /// </summary>
        public override Bounds bounds => Physics.WorldBounds(transform, m_Center, m_Size);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var e = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }

        internal static RaycastHit MakeHit(Collider c, Ray ray, float d)
        {
            var p = ray.GetPoint(d);
            var b = c.bounds;
            // The face that was hit picks the normal, and the texture coordinate across that face.
            var rel = new Vector3(Frac(p.x, b.min.x, b.size.x), Frac(p.y, b.min.y, b.size.y), Frac(p.z, b.min.z, b.size.z));
            var dir = ray.direction;
            int axis = Mathf.Abs(dir.y) >= Mathf.Abs(dir.x) && Mathf.Abs(dir.y) >= Mathf.Abs(dir.z) ? 1 : Mathf.Abs(dir.x) >= Mathf.Abs(dir.z) ? 0 : 2;
            var normal = Vector3.zero;
            normal[axis] = dir[axis] > 0 ? -1f : 1f;
            var uv = axis == 1 ? new Vector2(rel.x, rel.z) : axis == 0 ? new Vector2(rel.z, rel.y) : new Vector2(rel.x, rel.y);
            return new RaycastHit { point = p, distance = d, collider = c, normal = normal, textureCoord = uv };
        }

        private static float Frac(float v, float min, float size) => size <= 0f ? 0.5f : Mathf.Clamp01((v - min) / size);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Cast(ray, out var d) && d <= maxDistance) list.Add(MakeHit(c, ray, d));
            }
            return list.OrderBy(h => h.distance).ToArray();
        }
    }
}
