// Stand-in for the Unity engine: GameObject (active state, tags, layers, components, finding).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        internal Scene m_Scene;        // set on roots; children read their root's
        internal bool m_IsAsset;       // a prefab loaded from Resources: never part of a scene
        internal int m_Building;       // > 0 while the stand-in builds or clones it: life cycle waits

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        internal GameObject(string name, bool asAsset, Type[] components, bool rect = false)
        {
            this.name = name;
            m_IsAsset = asAsset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asAsset)
            {
                Engine.AddRoot(this, Engine.ActiveSceneInternal);
                if (Engine.BuildDepth > 0) { m_Building++; Engine.TrackBuilt(this); }
            }
            if (components != null)
                foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is accepted here, while Unity allows only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is stored, and null or empty becomes "Untagged"; Unity instead
            // throws for a tag not defined in its tag manager.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public Scene scene => m_Transform.root.gameObject.m_Scene;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (var t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                    if (t.m_GameObject.m_IsAsset) return false;
                }
                return true;
            }
        }

        internal bool IsBuilding
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.m_Building > 0) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive == isActive || IsBuilding) return;
            if (isActive) Engine.ActivateHierarchy(this);
            else Engine.DeactivateHierarchy(this);
        }

        // ---- components ----------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name + " to " + name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform)) { EnsureRectTransform(); return m_Transform; }
                return m_Transform;
            }
            foreach (var req in componentType.GetCustomAttributes<RequireComponent>(true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (rt == null) continue;
                    if (rt == typeof(RectTransform)) { EnsureRectTransform(); continue; }
                    if (GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
                }
            // There is no check for DisallowMultipleComponent, so a second copy of such a
            // component is always added, whereas Unity refuses and logs an error.
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        internal void EnsureRectTransform()
        {
            if (m_Transform is RectTransform) return;
            var old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyFrom(old);
            m_Transform = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (var go in Engine.Descendants(this, true))
            {
                if (!includeInactive && !go.activeInHierarchy && !go.IsBuilding) continue;
                var c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var go in Engine.Descendants(this, true))
            {
                if (!includeInactive && !go.activeInHierarchy && !go.IsBuilding) continue;
                list.AddRange(go.GetComponents(type));
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        /// <summary>
        /// Every object up the parent chain is searched, active or not, while Unity's default
        /// overload skips inactive objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                var c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ------------------------------------------------------------------------

        // ---- finding -------------------------------------------------------------------------

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var path = name.TrimStart('/').Split('/');
            foreach (var root in Engine.AllRoots())
            {
                if (path.Length == 1 && !rooted)
                {
                    foreach (var go in Engine.Descendants(root, true))
                        if (go.name == name && go.activeInHierarchy) return go;
                }
                else if (root.name == path[0])
                {
                    var t = path.Length == 1 ? root.transform : root.transform.Find(string.Join("/", path.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var root in Engine.AllRoots())
                foreach (var go in Engine.Descendants(root, true))
                    if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
