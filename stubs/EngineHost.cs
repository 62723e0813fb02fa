// Stand-in for the Unity engine: the host's side. The example program and the tests play the engine's part through
// it: register scene builders, load scenes, run frames, press keys, build scene objects, read the screen's texts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static partial class EngineHost
{
    public const float FrameTime = 1f / 60f;

    /// <summary>Destroys everything and starts again from an empty scene, time zero, a fresh log, a fresh device and sensor.</summary>
    public static void Reset(string persistentDataPath = null)
    {
        Engine.Reset();
        SceneManager.ClearEvents();
        Engine.s_SceneBuilders.Clear();
        Engine.s_SceneNames.Clear();
        Time.Reset();
        Input.Reset();
        Resources.Clear();
        Debug.s_Exceptions.Clear();
        Application.s_OpenedUrls.Clear();
        GUILayout.s_Drawn.Clear();
        GUILayout.s_LastFrame.Clear();
        if (persistentDataPath != null) PersistentDataPath = persistentDataPath;
        PlayerPrefs.Forget();
        UnityEngine.Random.InitState(0);
        Security.SecurityWrapperService.Instance.Reset();
        BLEInterface.Reset();
        UnityMainThreadDispatcher.Clear();
    }

    public static string PersistentDataPath
    {
        get => Application.persistentDataPath;
        set { Application.s_PersistentDataPath = value; PlayerPrefs.Forget(); }
    }

    public static IReadOnlyList<Exception> Exceptions => Debug.s_Exceptions;
    public static IReadOnlyList<string> OpenedUrls => Application.s_OpenedUrls;

    // ---- scenes ----------------------------------------------------------------------------

    public static void RegisterScene(string name, Action build)
    {
        if (!Engine.s_SceneNames.Contains(name)) Engine.s_SceneNames.Add(name);
        Engine.s_SceneBuilders[name] = build;
    }

    /// <summary>Loads a registered scene at once, as if the frame had ended.</summary>
    public static void LoadScene(string name)
    {
        if (!Engine.s_SceneBuilders.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
        Engine.LoadSceneNow(name);
    }

    public static string ActiveSceneName => SceneManager.GetActiveScene().name;

    // ---- time ------------------------------------------------------------------------------

    public static void RunFrame(float dt = FrameTime) => Engine.RunFrame(dt);

    public static void RunFrames(int count, float dt = FrameTime)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame(dt);
    }

    public static void RunSeconds(float seconds, float dt = FrameTime)
    {
        float end = Time.time + seconds;
        while (Time.time < end - 1e-5f) Engine.RunFrame(dt);
    }

    /// <summary>Runs frames until the condition holds; false if it still does not after maxSeconds of game time.</summary>
    public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float dt = FrameTime)
    {
        float end = Time.time + maxSeconds;
        while (!condition())
        {
            if (Time.time >= end) return false;
            Engine.RunFrame(dt);
        }
        return true;
    }

    public static void PressKey(KeyCode key) => Input.Press(key);

    // ---- scene objects ---------------------------------------------------------------------

    /// <summary>Builds a scene object with these components, filling the serialized fields as a scene would.</summary>
    public static GameObject Spawn(string name, Transform parent, params Type[] components) => Builder.BuildSceneObject(name, parent, components);

    public static T Spawn<T>(string name = null, Transform parent = null) where T : Component
        => Spawn(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();

    /// <summary>Builds a scene object from a JSON description (the format of the .prefab files under Resources).</summary>
    public static GameObject SpawnJson(string json, Transform parent = null) => Builder.BuildSceneObject(json, parent);

    public static void Set(object target, string member, object value)
    {
        Builder.SetFromHost(target, member, value);
        if (value == null) Builder.KeepNull(target, member);
    }

    public static T Get<T>(object target, string member) => (T)Builder.GetFromHost(target, member);

    // ---- input on the screen ---------------------------------------------------------------

    /// <summary>Clicks an object as a pointer would (enter, down, up, click, exit through the event system): the click
    /// handler on it or its nearest parent runs if it is active. True if a click handler ran.</summary>
    public static bool Click(GameObject go) => PointerClick(go);

    public static bool Click(Component c) => c != null && Click(c.gameObject);

    /// <summary>The texts on the screen, in hierarchy order: active, enabled, not faded-out text components and what
    /// OnGUI drew.</summary>
    public static List<string> ScreenTexts()
    {
        var texts = new List<string>();
        foreach (var root in Engine.AllRoots())
            foreach (var go in Engine.Descendants(root, true))
            {
                if (!go.activeInHierarchy || Hidden(go)) continue;
                foreach (var c in go.m_Components)
                    if (c is UnityEngine.UI.Text t && TextShown(t)) texts.Add(t.text);
            }
        texts.AddRange(GUILayout.s_LastFrame);
        return texts;
    }

    private static bool Hidden(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            var g = t.gameObject.GetComponent<CanvasGroup>();
            if (g != null && g.enabled && g.alpha <= 0f) return true;
        }
        return false;
    }
}
