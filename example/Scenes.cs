using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scenes, built in code as the stand-in's host does it (Unity's scene files are not part of the project).
    /// The tests reuse these builders.
    /// </summary>
    public static partial class Scenes
    {
        public const string MainMenu = "MainNew";

        public static void RegisterAll()
        {
            EngineHost.RegisterScene(MainMenu, BuildMainMenu);
            EngineHost.RegisterScene(Range, BuildRange);
        }

        /// <summary>The canvas every scene has; the program finds it by its tag.</summary>
        public static GameObject MainCanvas()
        {
            var canvas = EngineHost.SpawnJson(@"{ ""name"": ""MainCanvas"", ""tag"": ""MainCanvas"", ""rect"": true,
                ""sizeDelta"": [1920, 1080], ""components"": [ ""UnityEngine.Canvas"" ] }");
            return canvas;
        }

        private static void BuildMainMenu()
        {
            var canvas = MainCanvas();
            Overlays();
            // Hands the local database's history results back to the main thread.
            EngineHost.Spawn<UnityMainThreadDispatcher>();
            var version = EngineHost.Spawn<ShowVersion>("Version");
            version.buildPlus = Resources.Load<BuildPlusSO>("BuildPlus");
            AccountScreens(canvas.transform);
            Dashboard(canvas.transform);
            PastSessions(canvas.transform);
            StatsWindow(canvas.transform);
        }
    }
}
