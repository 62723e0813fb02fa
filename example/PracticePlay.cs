using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The practice area on the range start: a user signs in (practice records only a signed-in user's shots), opens
    /// the settings from the HUD and applies fairways or greens through the panels' own buttons and toggles; the HUD
    /// with the HIT / MISS banner and the performance table are printed.
    /// </summary>
    public static class Practice
    {
        private static Transform Settings => CGameManager.instance.UiHolder.PracticeAreaSettingsView.transform;

        /// <summary>Creates an account on the sign-in server and signs in with it on the menu scene, as the account
        /// screens do.</summary>
        public static void SignIn()
        {
            EngineHost.LoadScene(Scenes.MainMenu);
            var fields = new Dictionary<string, string>
            {
                { "username", "pat@example.com" }, { "email", "pat@example.com" }, { "hashed_pw", LoginManager.ConvertPasswordToHash("secret1") },
                { "firstname", "Pat" }, { "lastname", "Lee" }, { "gender", "F" }, { "dexterity", "R" }
            };
            string failure = null;
            Action<LoginManager.AuthErrorCode, string> onFail = (code, message) => failure = message;
            LoginManager.CreateAccount(fields, () => LoginManager.AuthenticateUser("pat@example.com", "secret1", false, null, onFail), onFail);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!LoginManager.IsUserLoggedIn && failure == null && watch.Elapsed.TotalSeconds < 10)
            {
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
            Console.WriteLine("== Signed in: " + (LoginManager.IsUserLoggedIn ? LoginManager.UserData.UserName : "no, " + failure));
        }

        /// <summary>Fairways on a difficulty tab and variant (the toggles' field names), at a distance in the slider's
        /// units.</summary>
        public static void ChooseFairways(string tab, string variant, float distance)
        {
            Open("_mainContent/Fairways");
            var content = Settings.Find("_fairwaySettings/_settingsContent");
            Click(content.Find("Complexity/" + tab));
            Click(content.GetComponentsInChildren<Toggle>().First(t => t.name == variant).transform);
            content.Find("DistanceRow/distanceSlider").GetComponent<Slider>().value = distance;
            Click(content.Find("Apply"));
            PrintHud("Fairways applied");
        }

        /// <summary>A green by its name (e.g. "2 EASY") at a distance in the slider's units.</summary>
        public static void ChooseGreens(string green, float distance)
        {
            Open("_fairwaySettings/_settingsContent/Back");
            Click(Settings.Find("_mainContent/Greens"));
            EngineHost.RunFrame();
            Click(Settings.Find("_pgSettings/Greens/" + green));
            Settings.Find("_pgSettings/DistanceRow/_distanceSlider").GetComponent<Slider>().value = distance;
            Click(Settings.Find("_pgSettings/Apply"));
            PrintHud("Practice greens applied");
        }

        /// <summary>The fairways panel's performance tab: one row per game type, target, club and distance.</summary>
        public static void PrintPerformance()
        {
            Open("_pgSettings/Back");
            Click(Settings.Find("_mainContent/Fairways"));
            Click(Settings.Find("_fairwaySettings/Tabs/_performanceToggle"));
            var table = Settings.Find("_fairwaySettings/_performanceContent");
            Console.WriteLine("== Performance (" + Texts(table).First() + ")");
            foreach (Transform row in table.Find("Rows"))
                if (row.gameObject.activeSelf)
                    Console.WriteLine(string.Join(" | ", Texts(row)));
        }

        /// <summary>The HIT / MISS banner and the HUD's texts on one line.</summary>
        public static void PrintHud(string heading)
        {
            var ui = CGameManager.instance.UiHolder;
            Console.WriteLine("== " + heading + ": " + string.Join(" ", Texts(ui.HitMissView.transform).Concat(Texts(ui.PracticeAreaHudView.transform))));
        }

        private static IEnumerable<string> Texts(Transform root)
        {
            return root.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text);
        }

        private static void Open(string button)
        {
            Click(CGameManager.instance.UiHolder.PracticeAreaHudView.transform.Find("_settingsButton"));
            Click(Settings.Find(button));
            EngineHost.RunFrame();
        }

        private static void Click(Transform target)
        {
            if (target == null || !EngineHost.Click(target.gameObject))
                throw new InvalidOperationException("Not on the screen: " + target);
        }
    }
}
