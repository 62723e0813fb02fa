// Stand-in for the Unity engine: scenes. Scenes are not files here: the host registers a builder per scene name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool loaded;
        internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.name;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && (m_Data.loaded || m_Data == Engine.s_ActiveScene);
        public int rootCount => m_Data?.roots.Count(r => !r.m_Destroyed) ?? 0;
        public int handle => m_Data?.GetHashCode() ?? 0;
        public string path => m_Data == null ? "" : "Assets/Scenes/" + m_Data.name + ".unity";
        public bool IsValid() => m_Data != null;
        public GameObject[] GetRootGameObjects() => m_Data?.roots.Where(r => !r.m_Destroyed).ToArray() ?? new GameObject[0];

        public static bool operator ==(Scene a, Scene b) => ReferenceEquals(a.m_Data, b.m_Data);
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object obj) => obj is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => Engine.s_SceneNames.Count;

        public static Scene GetActiveScene() => Engine.ActiveSceneInternal;
        public static Scene GetSceneAt(int index) => Engine.ActiveSceneInternal;
        public static Scene GetSceneByName(string name) => Engine.s_ActiveScene.name == name ? Engine.ActiveSceneInternal : default;
        public static bool SetActiveScene(Scene scene) => scene == GetActiveScene();

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Unity finishes a plain load at the end of the current frame; outside a frame it happens at once.
            var op = LoadSceneAsync(sceneName, mode);
            if (op == null) return;
            if (!Engine.s_InFrame) { op.m_Frames = 1; op.FinishIfReady(); }
            else op.m_Frames = 1;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !Engine.s_SceneBuilders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { m_SceneName = sceneName };
            Engine.s_PendingLoads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation { isDone = true, progress = 1f };

        private static string NameOf(int index) => index >= 0 && index < Engine.s_SceneNames.Count ? Engine.s_SceneNames[index] : null;

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => sceneLoaded?.Invoke(s, m);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
