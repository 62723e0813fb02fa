using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the program without Unity: loads the scene named on the command line, runs its frames and prints what
    /// is on the screen.
    ///   dotnet run --project example -- MainNew [--script example/samples/account.txt]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : Scenes.MainMenu;
            string data = Path.Combine(Path.GetTempPath(), "range-example");
            EngineHost.Reset(data);
            Scenes.RegisterAll();
            // The sign-in server stand-in, on the port of the program's setting, with this machine's unit on record.
            using var server = SignInServer.Start(new Uri(WebService.BaseAddress).Port);
            server.AddUnit(Security.SecurityWrapperService.Instance.ESN);
            EngineHost.LoadScene(scene);
            EngineHost.RunSeconds(1f);
            Print("Scene " + scene);
            int script = Array.IndexOf(args, "--script");
            if (script > 0) Script.Run(args[script + 1]);
            foreach (var e in EngineHost.Exceptions) Console.Error.WriteLine(e);
            return EngineHost.Exceptions.Count == 0 ? 0 : 1;
        }

        public static void Print(string heading)
        {
            Console.WriteLine("== " + heading);
            foreach (var text in EngineHost.ScreenTexts()) Console.WriteLine(text);
        }
    }
}
