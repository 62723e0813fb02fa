// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; what OnGUI draws in a frame is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static readonly List<string> s_LastFrame = new List<string>();

        internal static void BeginFrame() => s_Drawn.Clear();
        internal static void EndFrame() { s_LastFrame.Clear(); s_LastFrame.AddRange(s_Drawn); }
        internal static void Record(string text) { if (!string.IsNullOrEmpty(text)) s_Drawn.Add(text); }

        public static void Label(string text) => Record(text);
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
    }
}
