using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts the program without Unity: loads the scene named on the command line, runs its frames and prints what
    /// is on the screen.
    ///   dotnet run --project example -- MainNew [--script example/samples/account.txt]
    ///   dotnet run --project example -- OLD_DrivingRange_Mountain_new example/samples/shots.csv
    ///   dotnet run --project example -- MainNew --history example/samples/shots.csv
    /// The range plays the shots file through the shot emulator and prints the dials after each shot, then again in
    /// metres, then the session's history and its exports. The menu's --history plays it in three sessions of a new
    /// user and shows the past sessions and statistics.
    /// </summary>
    public static class Program
    {
        /// <summary>The practice dials printed after each shot, with a name for those the scene labels apart.</summary>
        private static readonly (string dial, string label)[] Dials =
        {
            ("ballSpeed", null), ("launchAngle", null), ("sideAngle", null), ("backSpin", null), ("sideSpin", null),
            ("_shotHeight", "HEIGHT"), ("_shotDescentAngle", "DESCENT ANGLE"), ("practiceOffline", null),
            ("secondaryDistanceDisplay", null), ("practiceTotalYds", null), ("avgTotal", null)
        };

        /// <summary>The dials that tell left from right by which of their two fills shows.</summary>
        private static readonly string[] SidedDials = { "sideAngle", "sideSpin", "practiceOffline" };

        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : Scenes.MainMenu;
            string data = Path.Combine(Path.GetTempPath(), "range-example");
            EngineHost.Reset(data);
            Scenes.RegisterAll();
            // The sign-in server stand-in, on the port of the program's setting, with this machine's unit on record.
            using var server = SignInServer.Start(new Uri(WebService.BaseAddress).Port);
            server.AddUnit(Security.SecurityWrapperService.Instance.ESN);
            if (scene == Scenes.Range)
            {
                PlayRange(args.Length > 1 ? args[1] : null);
            }
            else
            {
                EngineHost.LoadScene(scene);
                EngineHost.RunSeconds(1f);
                Print("Scene " + scene);
                int script = Array.IndexOf(args, "--script");
                if (script > 0) Script.Run(args[script + 1]);
                int history = Array.IndexOf(args, "--history");
                if (history > 0) HistoryExample.PastSessions(args[history + 1]);
            }
            foreach (var e in EngineHost.Exceptions) Console.Error.WriteLine(e);
            return EngineHost.Exceptions.Count == 0 ? 0 : 1;
        }

        public static void Print(string heading)
        {
            Console.WriteLine("== " + heading);
            foreach (var text in EngineHost.ScreenTexts()) Console.WriteLine(text);
        }

        /// <summary>In yards: the shots file goes in as the debug panel's emulator input and is played as its emulate
        /// button does; each shot's dials are printed once the ball is at rest.</summary>
        private static void PlayRange(string shotsFile)
        {
            UnitsConverter.Instance.IsMetricsEnabled = false;
            Scenes.LoadRange();
            if (shotsFile == null)
            {
                PrintDials("Range");
                return;
            }
            string output = Path.Combine(EngineHost.PersistentDataPath, "ShotsToEmulateOutput.csv");
            PlayerPrefs.SetString("EmulatorInput", Path.GetFullPath(shotsFile));
            PlayerPrefs.SetString("EmulatorOutput", output);
            ShotsEmulatorController.EmulateShots();

            bool ended = false;
            CGameManager.instance.OnShotEnded += () => ended = true;
            while (EngineHost.RunUntil(() => ended, 30f))
            {
                ended = false;
                PrintDials("Shot " + EngineHost.Get<Text>(CGameManager.instance.UiHolder.NumericDisplays, "_shotNumber").text);
            }
            Console.WriteLine("== Emulator output (" + output + ")");
            Console.Write(File.ReadAllText(output));

            UnitsConverter.Instance.IsMetricsEnabled = true;
            EngineHost.RunSeconds(1f);
            PrintDials("In metres, the selected shot");
            var marker = GameObject.Find("RangeMarkers").GetComponent<RangeMarkers>().marker100L.transform.position;
            Console.WriteLine("the 100 marker stands " + (marker.z - TFlightData.TeePosition.z).ToString("F2") + " m from the tee");
            HistoryExample.RangeHistory();
        }

        private static void PrintDials(string heading)
        {
            Console.WriteLine("== " + heading);
            foreach (var (dial, label) in Dials)
                Console.WriteLine(DialText(dial, label));
        }

        /// <summary>What a practice dial (by its field name) shows: its title (or the label beside it), its value and
        /// unit, and for a sided dial "left" or "right" by which of its fills shows.</summary>
        public static string DialText(string name, string label = null)
        {
            var dial = EngineHost.Get<NumericData>(CGameManager.instance.UiHolder.NumericDisplays, name);
            string title = label ?? Regex.Replace(dial.GetTitle(), "<[^>]*>", "");
            string value = EngineHost.Get<Text>(dial, "dataAmount").text;
            string text = title + ": " + value;
            var unit = EngineHost.Get<Text>(dial, "degreeLabel");
            if (unit.gameObject.activeInHierarchy && unit.text != "") text += " " + unit.text;
            float left = EngineHost.Get<Image>(dial, "filledSpriteL").fillAmount, right = EngineHost.Get<Image>(dial, "filledSpriteR").fillAmount;
            if (SidedDials.Contains(name) && value != "CENTER" && left != right) text += left > right ? " left" : " right";
            return text;
        }
    }
}
