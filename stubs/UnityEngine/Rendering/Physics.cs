// Stand-in for the Unity engine: colliders and ray casts. A ray hits a collider's world bounds (a sphere for
// sphere colliders); there is no simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private static readonly Dictionary<string, int> s_Named = new Dictionary<string, int>();
        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Project layers are not stored anywhere: a new name gets the next free user layer, and keeps it.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(s_Builtin, layerName);
            if (i >= 0) return i;
            if (!s_Named.TryGetValue(layerName, out var layer))
            {
                layer = 8 + s_Named.Count;
                if (layer > 31) return -1;
                s_Named[layerName] = layer;
            }
            return layer;
        }

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < s_Builtin.Length) return s_Builtin[layer];
            return s_Named.FirstOrDefault(p => p.Value == layer).Key ?? "";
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

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public virtual Bounds bounds => Physics.WorldBounds(transform, Vector3.zero, Vector3.one);
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        internal virtual bool Cast(Ray ray, out float distance) => bounds.IntersectRay(ray, out distance) || bounds.Contains(ray.origin) && (distance = 0f) == 0f;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Cast(ray, out var d) || d > maxDistance) return false;
            hitInfo = Physics.MakeHit(this, ray, d);
            return true;
        }
    }

    public class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        public override Bounds bounds => Physics.WorldBounds(transform, m_Center, m_Size);
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        private float WorldRadius { get { var s = transform.lossyScale; return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(m_Center), Vector3.one * 2f * WorldRadius);

        internal override bool Cast(Ray ray, out float distance)
        {
            var c = transform.TransformPoint(m_Center);
            float r = WorldRadius;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float q = oc.sqrMagnitude - r * r;
            distance = 0f;
            if (q <= 0f) return true;
            float disc = b * b - q;
            if (disc < 0f || b > 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }
        public int direction { get => m_Direction; set => m_Direction = value; }
        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * 2f * m_Radius;
                size[m_Direction] = Mathf.Max(m_Height, 2f * m_Radius);
                return Physics.WorldBounds(transform, m_Center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public bool convex { get; set; }
        public override Bounds bounds
        {
            get
            {
                var mesh = m_Mesh ?? GetComponent<MeshFilter>()?.sharedMesh;
                var local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return Physics.WorldBounds(transform, local.center, local.size);
            }
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += force / (mode == ForceMode.Impulse ? mass : 1f); }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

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

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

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
