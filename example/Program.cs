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
    ///   dotnet run --project example -- OLD_DrivingRange_Mountain_new --script example/samples/clubs.txt
    ///   dotnet run --project example -- OLD_DrivingRange_Mountain_new example/samples/closest.csv --mode ClosestToPin --distance 150
    ///   dotnet run --project example -- OLD_DrivingRange_Mountain_new example/samples/bagmapping.csv --mode BagMapping
    ///   dotnet run --project example -- MainNew --history example/samples/shots.csv
    /// The range signs a user in, plays the shots file through the shot emulator on the practice area's fairways and
    /// prints the dials and the practice HUD after each shot, plays it again on a practice green, prints the
    /// performance table, then the dials again in metres. A script plays instead of a shots file; with --mode it
    /// plays a challenge (see ChallengePlay), a bag mapping or a wedge matrix (see ImprovePlay). After the shots file
    /// the range shows the session's history and its exports; the menu's --history plays the file in three sessions of
    /// a new user and shows the past sessions and statistics.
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
            int script = Array.IndexOf(args, "--script");
            int mode = Array.IndexOf(args, "--mode");
            if (scene == Scenes.Range && mode > 0)
            {
                var rules = Enum.Parse<CGameManager.GAME_RULES_TYPE>(args[mode + 1]);
                if (rules != CGameManager.GAME_RULES_TYPE.BagMapping && rules != CGameManager.GAME_RULES_TYPE.WedgeMatrix)
                    ChallengePlay.Play(rules, args[1], args);
                else if (!ImprovePlay.Play(rules, args[1], args))
                    return 1;
            }
            else if (scene == Scenes.Range)
            {
                PlayRange(args.Length > 1 ? args[1] : null, script > 0 ? args[script + 1] : null);
            }
            else
            {
                EngineHost.LoadScene(scene);
                EngineHost.RunSeconds(1f);
                Print("Scene " + scene);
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

        /// <summary>In yards, signed in: the shots file is typed into the debug panel as the emulator's input, saved and
        /// played by its emulate button, on the practice area's fairways (each shot's dials and the HUD are printed once
        /// the ball is at rest), then again on a practice green (the HUD); then the performance table. A script plays
        /// instead of a shots file.</summary>
        private static void PlayRange(string shotsFile, string script)
        {
            UnitsConverter.Instance.IsMetricsEnabled = false;
            Practice.SignIn();
            Scenes.LoadRange();
            if (script != null)
            {
                Script.Run(script);
                return;
            }
            if (shotsFile == null)
            {
                PrintDials("Range");
                Practice.PrintHud("Practice area");
                return;
            }
            string output = TypeShotsFile(shotsFile);
            Practice.PrintHud("Practice area");
            Practice.ChooseFairways("_easyTabToggle", "_easy1Toggle", 200f);
            PlayShots(shot =>
            {
                PrintDials(shot);
                Practice.PrintHud("HUD");
            });
            Console.WriteLine("== Emulator output (" + output + ")");
            Console.Write(File.ReadAllText(output));

            Practice.ChooseGreens("2 EASY", 140f);
            PlayShots(shot => Practice.PrintHud(shot + ", " + DialText("practiceTotalYds") + ", " + DialText("practiceOffline")));
            Practice.PrintPerformance();

            UnitsConverter.Instance.IsMetricsEnabled = true;
            EngineHost.RunSeconds(1f);
            PrintDials("In metres, the selected shot");
            var marker = GameObject.Find("RangeMarkers").GetComponent<RangeMarkers>().marker100L.transform.position;
            Console.WriteLine("the 100 marker stands " + (marker.z - TFlightData.TeePosition.z).ToString("F2") + " m from the tee");
            HistoryExample.RangeHistory();
        }

        /// <summary>The shots file typed into the debug panel as the emulator's input, over its default, and saved; the
        /// panel keeps its default output path, which is returned.</summary>
        public static string TypeShotsFile(string shotsFile)
        {
            var panel = MonoSingleton<UIData>.Singleton.DebugPanelData.Ui;
            EngineHost.Click(panel.ShowButton);
            EngineHost.TypeText(panel.EmulatorUiInput, new string('\b', panel.EmulatorUiInput.text.Length) + Path.GetFullPath(shotsFile));
            EngineHost.Click(panel.SaveEmulatorButton);
            return panel.EmulatorUiOutput.text;
        }

        /// <summary>The debug panel's emulate button: the emulator plays its input file.</summary>
        public static void EmulateShots()
        {
            EngineHost.Click(MonoSingleton<UIData>.Singleton.DebugPanelData.Ui.EmulateShotsEventListener);
        }

        /// <summary>Plays the emulator's input file by the debug panel's emulate button; after each shot at rest, tells
        /// which shot it was.</summary>
        private static void PlayShots(Action<string> afterEachShot)
        {
            EmulateShots();
            bool ended = false;
            Action onEnded = () => ended = true;
            CGameManager.instance.OnShotEnded += onEnded;
            while (EngineHost.RunUntil(() => ended, 30f))
            {
                ended = false;
                afterEachShot("Shot " + EngineHost.Get<Text>(CGameManager.instance.UiHolder.NumericDisplays, "_shotNumber").text);
            }
            CGameManager.instance.OnShotEnded -= onEnded;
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
