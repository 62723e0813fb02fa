using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays a bag mapping or a wedge matrix (--mode BagMapping|WedgeMatrix) in the range scene, in yards, signed in:
    /// the setup is made through its own controls (--clubs "7 Iron,Pitching Wedge", --shots N, --best N, --lefty, for
    /// bag mapping --gap and --tolerance in yards, for the wedge matrix --total), then the shots file goes through the
    /// shot emulator. After each shot it prints the point panel and the shot's carry and total; each popup between
    /// clubs (or swings) is printed and its PROCEED clicked; at the end the results: each club's card for bag mapping,
    /// the matrix and the exported PDF's path for the wedge matrix.
    /// </summary>
    public static class ImprovePlay
    {
        /// <summary>False when the game has not ended on the shots file.</summary>
        public static bool Play(CGameManager.GAME_RULES_TYPE mode, string shotsFile, string[] args)
        {
            UnitsConverter.Instance.IsMetricsEnabled = false;
            Practice.SignIn();
            Scenes.LoadImprovement(mode);
            Print("Setup", UnityEngine.Object.FindObjectOfType<GameImprovementSetupView>());
            bool isBagMapping = mode == CGameManager.GAME_RULES_TYPE.BagMapping;
            var clubs = ChallengePlay.Option(args, "--clubs", isBagMapping ? "7 Iron,Pitching Wedge" : "Gap Wedge,Sand Wedge").Split(',');
            int shots = int.Parse(ChallengePlay.Option(args, "--shots", isBagMapping ? "5" : "3"));
            int best = int.Parse(ChallengePlay.Option(args, "--best", isBagMapping ? "3" : "2"));
            Scenes.ChooseImprovementSetup(clubs, shots, best, args.Contains("--lefty"), setup =>
            {
                if (isBagMapping)
                {
                    setup.Find("Gap").GetComponent<Slider>().value = float.Parse(ChallengePlay.Option(args, "--gap", "12"));
                    setup.Find("Tolerance").GetComponent<Slider>().value = float.Parse(ChallengePlay.Option(args, "--tolerance", "3"));
                }
                else if (setup.Find("Total").GetComponent<Toggle>().isOn != args.Contains("--total"))
                    EngineHost.Click(setup.Find("Total"));
            });

            Program.TypeShotsFile(shotsFile);
            Program.EmulateShots();
            var game = CGameManager.instance;
            bool ended = false;
            TFlightData flight = null;
            game.OnShotEnded += () =>
            {
                ended = true;
                flight = CFlightDataStorage.instance.GetMostRecentFlight();
            };
            Func<MonoBehaviour> popup = () => isBagMapping
                ? UnityEngine.Object.FindObjectOfType<BagMappingNextPointPopupView>()
                : (MonoBehaviour)UnityEngine.Object.FindObjectOfType<WedgeMatrixNextPointPopupView>();
            int shot = 0;
            while (!game.IsGameOver)
            {
                if (!EngineHost.RunUntil(() => ended || popup() != null || game.IsGameOver, 120f))
                {
                    Console.WriteLine("== The game has not ended on these shots");
                    return false;
                }
                if (ended)
                {
                    ended = false;
                    EngineHost.RunFrames(2);
                    Console.WriteLine($"Shot {++shot}: {string.Join(" | ", ChallengePlay.Texts(InfoView()))} | carry {flight.carry:F1}, total {flight.carry + flight.roll:F1} yd");
                }
                else if (popup() != null)
                {
                    Print("Popup", popup());
                    EngineHost.Click(popup().transform.Find("Proceed"));
                    EngineHost.RunFrame();
                }
            }
            EngineHost.RunFrames(2);
            if (isBagMapping) PrintBagMapping(); else PrintWedgeMatrix();
            return true;
        }

        private static Component InfoView() => UnityEngine.Object.FindObjectOfType<BagMappingPointInfoView>();

        /// <summary>The summary, the club list, then each club's card as its entry in the list shows it.</summary>
        private static void PrintBagMapping()
        {
            var results = UnityEngine.Object.FindObjectOfType<BagMappingResultsView>();
            var clubs = results.GetComponentsInChildren<BagMappingResultsClubView>().Where(c => c.GetComponent<Toggle>().interactable).ToArray();
            Print("Results", results.transform.Cast<Transform>().Where(t => t.name != "Card").ToArray());
            foreach (var club in clubs)
            {
                EngineHost.Click(club);
                var card = results.transform.Find("Card");
                Print("Card", card.Cast<Transform>().Where(t => t.name != "Graph" && t.name != "Table" && !t.GetComponent<BagMappingResultsShotView>()).ToArray());
                Console.WriteLine("shots: " + string.Join("; ", card.GetComponentsInChildren<BagMappingResultsShotView>().Select(row => string.Join(" ", ChallengePlay.Texts(row)))));
            }
        }

        /// <summary>The matrix and its bars; then the export, whose file the system's viewer is asked to open.</summary>
        private static void PrintWedgeMatrix()
        {
            var results = UnityEngine.Object.FindObjectOfType<WedgeMatrixResultsView>();
            Print("Results", results.transform.Find("Header"), results.transform.Find("Total"));
            foreach (Transform row in results.transform.Find("Table"))
                if (row.gameObject.activeSelf) Console.WriteLine(string.Join(" | ", ChallengePlay.Texts(row)));
            foreach (Transform bars in results.transform.Find("Graph"))
                if (bars.gameObject.activeSelf)
                    Console.WriteLine("bars " + string.Join(", ", bars.GetComponentsInChildren<Component>().Select(c =>
                        c is Slider s ? s.name + " " + s.value.ToString("F0") + "/" + s.maxValue.ToString("F0") : c is Text t ? t.text : null).Where(x => x != null)));
            int opened = EngineHost.OpenedUrls.Count;
            EngineHost.Click(results.transform.Find("Export"));
            EngineHost.RunUntil(() => EngineHost.OpenedUrls.Count > opened, 10f);
            string pdf = EngineHost.OpenedUrls.Count > opened ? new Uri(EngineHost.OpenedUrls.Last()).LocalPath : null;
            Console.WriteLine("== PDF " + (pdf == null ? "not written" : pdf + " (" + new FileInfo(pdf).Length + " bytes)"));
        }

        private static void Print(string heading, params Component[] views)
        {
            Console.WriteLine("== " + heading);
            foreach (var view in views) foreach (var text in ChallengePlay.Texts(view)) Console.WriteLine(text);
        }
    }
}
