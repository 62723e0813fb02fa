// Stand-in for the Unity engine: the engine's inner state (scenes, roots, life cycle, frame loop, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<(Object obj, float at)> s_DestroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<GameObject> s_Built = new List<GameObject>();
        internal static int BuildDepth;

        internal static SceneData s_ActiveScene = new SceneData("Untitled", -1);
        internal static readonly SceneData s_DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
        internal static bool s_InFrame;

        internal static Scene ActiveSceneInternal => new Scene(s_ActiveScene);

        internal static void Reset()
        {
            foreach (var root in AllRoots().ToList()) DestroyNow(root);
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Built.Clear();
            BuildDepth = 0;
            Builder.ResetScopes();
            s_PendingLoads.Clear();
            s_ActiveScene = new SceneData("Untitled", -1);
            s_DontDestroyScene.roots.Clear();
            CoroutineScheduler.Clear();
            InvokeScheduler.Clear();
            s_InFrame = false;
        }

        // ---- roots and hierarchy -------------------------------------------------------------

        internal static void AddRoot(GameObject go, Scene scene)
        {
            var data = scene.m_Data ?? s_ActiveScene;
            go.m_Scene = new Scene(data);
            if (!data.roots.Contains(go)) data.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => go.m_Scene.m_Data?.roots.Remove(go);

        internal static List<GameObject> RootList(GameObject go) => go.m_Transform.m_Parent == null ? go.m_Scene.m_Data?.roots : null;

        internal static IEnumerable<GameObject> AllRoots()
        {
            foreach (var r in s_ActiveScene.roots.ToList()) if (!r.m_Destroyed) yield return r;
            foreach (var r in s_DontDestroyScene.roots.ToList()) if (!r.m_Destroyed) yield return r;
        }

        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeSelf)
        {
            if (includeSelf) yield return go;
            foreach (var child in go.m_Transform.m_Children.ToList())
                foreach (var d in Descendants(child.m_GameObject, true))
                    yield return d;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            // A child object is left in place with no message here, while Unity logs a warning
            // that DontDestroyOnLoad only works for root GameObjects.
            if (root.m_Transform.m_Parent != null) return;
            RemoveRoot(root);
            AddRoot(root, new Scene(s_DontDestroyScene));
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var root in AllRoots())
                foreach (var go in Descendants(root, true))
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) yield return go;
                    foreach (var c in go.m_Components.ToList())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
        }

        // ---- building (scene objects, prefabs, clones): the life cycle waits until the end ----

        internal static void BeginBuild() => BuildDepth++;

        internal static void TrackBuilt(GameObject go) => s_Built.Add(go);

        internal static void EndBuild()
        {
            if (--BuildDepth > 0) return;
            var built = s_Built.ToList();
            s_Built.Clear();
            foreach (var go in built) go.m_Building--;
            var set = new HashSet<GameObject>(built);
            foreach (var go in built)
            {
                if (go.m_Destroyed) continue;
                var p = go.m_Transform.m_Parent;
                if (p != null && set.Contains(p.m_GameObject)) continue;
                if (go.activeInHierarchy) ActivateHierarchy(go);
            }
        }

        // ---- life cycle ----------------------------------------------------------------------

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            s_Behaviours.Add(b);
            var go = c.m_GameObject;
            if (!go.IsBuilding && go.activeInHierarchy) Activate(b);
        }

        internal static void Activate(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                CallMessage(b, "Awake", null);
            }
            if (b.m_Destroyed || !b.m_Enabled || b.m_OnEnableCalled || !b.m_GameObject.activeInHierarchy) return;
            b.m_OnEnableCalled = true;
            CallMessage(b, "OnEnable", null);
        }

        internal static void Deactivate(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            CallMessage(b, "OnDisable", null);
        }

        internal static void ActivateHierarchy(GameObject root)
        {
            foreach (var go in Descendants(root, true).ToList())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToList())
                    if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy) Activate(b);
            }
        }

        internal static void DeactivateHierarchy(GameObject root)
        {
            foreach (var go in Descendants(root, true).ToList())
                foreach (var c in go.m_Components.ToList())
                {
                    if (!(c is Behaviour b)) continue;
                    Deactivate(b);
                    if (b is MonoBehaviour mb) StopScheduled(mb);
                }
        }

        internal static void OnParentChanged(GameObject go, bool wasActive)
        {
            if (go.IsBuilding) return;
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive) ActivateHierarchy(go);
            else if (!isActive && wasActive) DeactivateHierarchy(go);
        }

        private static void StopScheduled(MonoBehaviour mb)
        {
            CoroutineScheduler.StopAll(mb);
            InvokeScheduler.Cancel(mb, null);
        }

        // ---- messages ------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static void CallMessage(Object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg != null) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return;
            try
            {
                var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
        }

        internal static void ReportException(Exception e)
        {
            Debug.LogException(e);
        }

        // ---- destruction ---------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add((obj, Time.time + Mathf.Max(0f, delay)));
        }

        internal static void ProcessDestroyQueue()
        {
            var due = s_DestroyQueue.Where(d => d.at <= Time.time).ToList();
            s_DestroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: DestroyGameObject(t.m_GameObject); break;
                case Component c: DestroyComponent(c); break;
                // Other objects, such as a ScriptableObject, are only flagged here, with no
                // OnDisable or OnDestroy sent, while Unity sends both to a ScriptableObject it
                // destroys.
                default: obj.m_Destroyed = true; break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Deactivate(b);
                if (b.m_Awoken) CallMessage(b, "OnDestroy", null);
                if (b is MonoBehaviour mb) StopScheduled(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var all = Descendants(go, true).ToList();
            if (go.activeInHierarchy) DeactivateHierarchy(go);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToList())
                {
                    if (c is Behaviour b)
                    {
                        if (b is MonoBehaviour mb) StopScheduled(mb);
                        if (b.m_Awoken && !b.m_Destroyed) CallMessage(b, "OnDestroy", null);
                    }
                }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else RemoveRoot(go);
        }

        // ---- scenes --------------------------------------------------------------------------

        internal static void LoadSceneNow(string name)
        {
            if (!s_SceneBuilders.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var old = new Scene(s_ActiveScene);
            foreach (var root in s_ActiveScene.roots.ToList()) DestroyNow(root);
            s_DestroyQueue.RemoveAll(d => Object.IsNull(d.obj));
            s_ActiveScene.loaded = false;
            SceneManager.RaiseUnloaded(old);
            s_ActiveScene = new SceneData(name, s_SceneNames.IndexOf(name)) { loaded = true };
            Time.s_LevelLoadTime = Time.time;
            SceneManager.RaiseActiveChanged(old, new Scene(s_ActiveScene));
            try { using (Builder.OpenScope()) builder(); }
            catch (Exception e) { ReportException(e); }
            SceneManager.RaiseLoaded(new Scene(s_ActiveScene), LoadSceneMode.Single);
        }

        // ---- the frame -----------------------------------------------------------------------

        internal static void RunFrame(float dt)
        {
            s_InFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();

                foreach (var b in s_Behaviours.ToList())
                    if (!b.m_Started && b.isActiveAndEnabled)
                    {
                        b.m_Started = true;
                        CallMessage(b, "Start", null);
                    }

                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    CoroutineScheduler.Resume(CoroutineScheduler.Phase.FixedUpdate);
                }

                Broadcast("Update");
                CoroutineScheduler.Resume(CoroutineScheduler.Phase.Update);
                InvokeScheduler.Run();
                foreach (var op in s_PendingLoads.ToList()) op.Step();
                Broadcast("LateUpdate");

                GUILayout.BeginFrame();
                // OnGUI runs once per frame here, while Unity calls it at least twice per frame,
                // for the layout and repaint events, and again for each input event.
                Broadcast("OnGUI");
                GUILayout.EndFrame();

                CoroutineScheduler.Resume(CoroutineScheduler.Phase.EndOfFrame);
                ProcessDestroyQueue();
                foreach (var op in s_PendingLoads.ToList()) op.FinishIfReady();
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                Input.EndFrame();
            }
            finally { s_InFrame = false; }
        }

        private static void Broadcast(string message)
        {
            foreach (var b in s_Behaviours.ToList())
            {
                if (!b.m_Started || !b.isActiveAndEnabled) continue;
                if (FindMethod(b.GetType(), message, 0) == null) continue;
                CallMessage(b, message, null);
            }
        }
    }
}
