using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays a challenge (ClosestToPin, LongDrive or Bullseye) in the range scene, in yards: the setup wizard's choices
    /// are made by its own buttons, switches, slider and toggles (--players N, --rounds 3|6, --distance YARDS,
    /// --difficulty 1|2|3, --hands LR/RR: the players' hands at each visit of the handedness page), for a stored hand
    /// (--lefty: a left-hander's, else a right-hander's); then the shots file goes through the shot emulator, one shot a
    /// turn in playing order. After each shot it prints who played it with which hand and what the pill shows; at the
    /// end the results screen.
    /// </summary>
    public static class ChallengePlay
    {
        public static void Play(CGameManager.GAME_RULES_TYPE challenge, string shotsFile, string[] args)
        {
            UnitsConverter.Instance.IsMetricsEnabled = false;
            int players = int.Parse(Option(args, "--players", "1"));
            if (players == 1) Practice.SignIn();
            PlayerPrefsX.SetBool("OfflineModeIsLefty", args.Contains("--lefty"));
            Scenes.LoadChallenge(challenge);
            Console.WriteLine("== Setup");
            foreach (var text in Texts(UnityEngine.Object.FindObjectOfType<UIOptions>())) Console.WriteLine(text);
            Scenes.ChooseChallengeSettings(players, int.Parse(Option(args, "--rounds", "3")) == 6,
                int.Parse(Option(args, "--distance", "0")), int.Parse(Option(args, "--difficulty", "1")),
                Option(args, "--hands", "").Split('/', StringSplitOptions.RemoveEmptyEntries));

            Program.TypeShotsFile(shotsFile);
            Program.EmulateShots();

            var game = CGameManager.instance;
            var rounds = UnityEngine.Object.FindObjectOfType<RoundsAndTurnsView>(true);
            var pill = game.UiHolder.transform.parent.GetComponentInChildren<PreAndPostShotPillView>(true);
            int shot = 0;
            game.OnShotEnded += () => Console.WriteLine("Shot " + ++shot + " by " + EngineHost.Get<Text>(rounds, "_playerNameTxt").text +
                                                        (CFlightDataStorage.instance.GetMostRecentFlight().isLefty ? " (left)" : " (right)") + ": " +
                                                        string.Join(" ", Texts(pill)));
            var results = UnityEngine.Object.FindObjectOfType<ChallengeLeaderboard>(true);
            if (!EngineHost.RunUntil(() => game.IsGameOver && results.IsActive, 600f))
            {
                Console.WriteLine("== The challenge has not ended on these shots");
                return;
            }
            Console.WriteLine("== Results");
            foreach (var text in Texts(results)) Console.WriteLine(text);
        }

        /// <summary>The texts shown under a view, in hierarchy order.</summary>
        public static string[] Texts(Component view)
            => view.GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.text).ToArray();

        /// <summary>The value after the option's name in the arguments, or the fallback.</summary>
        public static string Option(string[] args, string name, string fallback)
        {
            int i = Array.IndexOf(args, name);
            return i > 0 ? args[i + 1] : fallback;
        }
    }
}
