// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; what OnGUI draws in a frame is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public Color normalTextColor { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
    }

    public class GUILayoutOption { }

    public class GUIContent
    {
        public string text;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static void Label(Rect position, string text) => GUILayout.Record(text);
        public static void Label(Rect position, string text, GUIStyle style) => GUILayout.Record(text);
        public static bool Button(Rect position, string text) { GUILayout.Record(text); return false; }
        public static void Box(Rect position, string text) => GUILayout.Record(text);
    }

    public static class GUILayout
    {
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static readonly List<string> s_LastFrame = new List<string>();

        internal static void BeginFrame() => s_Drawn.Clear();
        internal static void EndFrame() { s_LastFrame.Clear(); s_LastFrame.AddRange(s_Drawn); }
        internal static void Record(string text) { if (!string.IsNullOrEmpty(text)) s_Drawn.Add(text); }

        public static void Label(string text, params GUILayoutOption[] options) => Record(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => Record(text);
        public static bool Button(string text, params GUILayoutOption[] options) { Record(text); return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { Record(text); return value; }
        public static string TextField(string text, params GUILayoutOption[] options) { Record(text); return text; }
        public static void Box(string text, params GUILayoutOption[] options) => Record(text);
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption();
    }
}
