// Stand-in for the Unity engine: Application. Paths are set by the host; opened URLs are recorded, not opened.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_PersistentDataPath;
        internal static readonly List<string> s_OpenedUrls = new List<string>();

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data");
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static bool isPlaying => true;
        public static bool isEditor => false;

        public static void OpenURL(string url) => s_OpenedUrls.Add(url);
    }
}
