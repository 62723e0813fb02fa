/*
 * Drives the history features end to end as a user would: it clicks on-screen objects, found by
 * path or through the views' fields, and prints to the console what each view shows. RangeHistory
 * works on the range scene's history panel; PastSessions creates and signs in a user, plays a
 * shots file in three range sessions, then reads the menu's session browser and statistics window.
 * Every interaction goes through Click, which stops the run when the target cannot be clicked and
 * then runs two frames so the UI can update, while Wait covers work that finishes on other
 * threads. The Print methods only read text and graph positions back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The history jobs as a user plays them: the range's history of the session just played (table, graph, delete,
    /// CSV and PDF export), and in the menu the signed-in user's past sessions and statistics.
    /// </summary>
    public static class HistoryExample
    {
        /// <summary>Opens the range's history on the session played, selects rows for the graph, deletes a shot and
        /// exports the table as PDF and CSV (in yards).</summary>
        public static void RangeHistory()
        {
            // Imperial units, so the table and the export show yards.
            UnitsConverter.Instance.IsMetricsEnabled = false;
            Click(GameObject.Find("MainCanvas/HistoryButton"));
            var view = Object.FindObjectOfType<ShotHistoryView>();
            PrintHistory(view, "History of the session");

            // GetComponentsInChildren skips inactive objects, so the hidden row template is not
            // among these rows.
            var rows = view.GetComponentsInChildren<ShotHistoryRowView>();
            // Clicking a row toggles its selection; the last and first rows are the ones the graph
            // below draws.
            Click(rows.Last());
            Click(rows.First());
            // Turning the tab toggle off switches to the graph; the second click turns it back on
            // and returns to the table.
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));
            PrintGraph(view, "Graph of the average and shot 1");
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));

            // The hidden delete template is skipped, so index 1 is the second visible Delete
            // button, the one for shot 2.
            Click(view.GetComponentsInChildren<Button>().Where(b => b.name == "Delete").ElementAt(1));
            PrintHistory(view, "History after deleting shot 2");

            // The first pass exports PDF, the second CSV.
            foreach (var csv in new[] { false, true })
            {
                Click(EngineHost.Get<Button>(view, "_exportButton"));
                var export = EngineHost.Get<ShotsHistoryExportView>(view, "_exportView");
                var type = EngineHost.Get<Slider>(export, "_exportTypeToggle");
                // The slider reads CSV at 1 and PDF below it; the test parses as (value >= 1) !=
                // csv, so the slider is clicked only when its side differs from the pass: on the
                // PDF pass with value 0 nothing is clicked.
                if (type.value >= 1 != csv)
                    Click(type);
                // Notes are typed only for the PDF.
                if (!csv)
                    EngineHost.TypeText(EngineHost.Get<InputField>(export, "_notesInput"), "windy, range balls");
                Click(export.transform.Find("Export"));
                EngineHost.RunSeconds(2f);
                // The run finds the export through the last URL the host saw opened, a file URI
                // whose LocalPath is the exported file on disk.
                string path = new Uri(EngineHost.OpenedUrls.Last()).LocalPath;
                Console.WriteLine("== Exported " + (csv ? "CSV" : "PDF") + ": " + path + " (" + new FileInfo(path).Length + " bytes)");
                // Prints the first seven CSV lines, "...", then the last line; the file is read
                // twice to do so.
                if (csv)
                    foreach (var line in File.ReadLines(path).Take(7).Append("...").Append(File.ReadLines(path).Last()))
                        Console.WriteLine(line);
            }
            Click(view.transform.Find("Close"));
        }

        /// <summary>
        /// Signs a new user in on the menu's sign-in screen, plays the shots file in three range sessions, then pages the
        /// user's past sessions, opens the oldest one and shows the statistics by week and by month.
        /// </summary>
        public static void PastSessions(string shotsFile)
        {
            const string user = "sam@example.com", password = "secret1";
            UnitsConverter.Instance.IsMetricsEnabled = false;
            // A fresh local database, so that the run shows only the sessions it plays.
            File.Delete(Path.Combine(EngineHost.PersistentDataPath, "LocalDatabase.db"));
            // CreateAccount reports success through the callback, so the flag is polled with Wait;
            // if it never turns true, Wait gives up and the sign-in below runs anyway.
            bool created = false;
            LoginManager.CreateAccount(new Dictionary<string, string> { { "username", user }, { "hashed_pw", LoginManager.ConvertPasswordToHash(password) },
                { "email", user }, { "gender", "M" }, { "firstname", "Sam" }, { "lastname", "Reed" }, { "dexterity", "R" } }, () => created = true, null);
            Wait(() => created);
            // The plain password is typed here, while the account was created with its hash from
            // ConvertPasswordToHash.
            EngineHost.TypeText(GameObject.Find("MainCanvas/Account/LoginScreen/_usernameInput").GetComponent<InputField>(), user);
            EngineHost.TypeText(GameObject.Find("MainCanvas/Account/LoginScreen/_passwordInput").GetComponent<InputField>(), password);
            Click(GameObject.Find("MainCanvas/Account/LoginScreen/SignIn"));
            Wait(() => LoginManager.IsUserLoggedIn);
            Console.WriteLine("== Signed in as " + LoginManager.UserData.FirstName + " " + LoginManager.UserData.LastName);

            // Three sessions give the browser more sessions than its two rows hold, so the
            // next-page step has something to show.
            for (int i = 0; i < 3; i++)
            {
                Scenes.LoadRange();
                string output = Program.TypeShotsFile(shotsFile);
                Program.EmulateShots();
                // Waits, for at most 120 seconds, until the file that TypeShotsFile returned holds
                // more lines than the shots file itself.
                EngineHost.RunUntil(() => File.ReadAllLines(output).Length > File.ReadAllLines(shotsFile).Length, 120f);
                EngineHost.RunFrames(2);
                // Back to the menu before the next session, and after the last one, where the
                // browser and statistics live.
                EngineHost.LoadScene(Scenes.MainMenu);
                EngineHost.RunFrames(2);
            }

            var sessions = Object.FindObjectOfType<SessionHistoryView>();
            Click(GameObject.Find("MainCanvas/PastSessionsButton"));
            PrintSessions(sessions, "Past sessions");
            // With two session rows and three sessions, the next page holds the remaining session,
            // which the run treats as the oldest.
            Click(EngineHost.Get<Button>(sessions, "_nextPageButton"));
            PrintSessions(sessions, "Next page");
            Click(sessions.GetComponentsInChildren<SessionHistoryItem>().First());
            var history = EngineHost.Get<ShotHistoryView>(sessions, "_shotHistoryView");
            PrintHistory(history, "The oldest session");
            Click(history.transform.Find("Close"));
            Click(EngineHost.Get<Toggle>(sessions, "_challengesToggle"));
            PrintSessions(sessions, "Challenges");

            var stats = Object.FindObjectOfType<UIStatsManager>();
            Click(GameObject.Find("MainCanvas/StatsButton"));
            PrintStats(stats, "Statistics by week");
            // Setting the value raises the slider's onValueChanged, which the statistics window
            // answers by redrawing for months (1) instead of weeks (0).
            stats._sliderStatsView.value = 1f;
            PrintStats(stats, "Statistics by month");
        }

        /// <summary>The history's header and, per club, its header (club, swing, dispersion) and rows: shot number and
        /// the columns shown.</summary>
        public static void PrintHistory(ShotHistoryView view, string heading)
        {
            Console.WriteLine("== " + heading + ": " + EngineHost.Get<Text>(view, "_historyHeaderLabel").text);
            var table = EngineHost.Get<ShotHistoryTableView>(view, "_tableView");
            // Header cells show their own object names, so this prints the column order.
            Console.WriteLine("columns: " + string.Join(" ", table.transform.Find("_headerScroll/Header").GetComponentsInChildren<Text>().Select(t => t.text)));
            var headers = table.GetComponentsInChildren<ShotHistoryHeaderView>();
            var clubs = table.GetComponentsInChildren<ShotHistoryClubView>();
            // Club headers and club blocks are paired by index, so both arrays must list the clubs
            // in the same order and number.
            for (int i = 0; i < clubs.Length; i++)
            {
                // Empty labels are dropped, so a club without a swing type or dispersion prints
                // fewer fields.
                Console.WriteLine(string.Join("  ", new[] { "_clubNameLabel", "_swingTypeLabel", "_dispersionLabel" }.Select(f => EngineHost.Get<Text>(headers[i], f).text).Where(t => t != "")));
                foreach (var row in clubs[i].GetComponentsInChildren<ShotHistoryRowView>())
                    Console.WriteLine("  " + row.ShotNumber + ": " + string.Join(" ", row.GetComponentsInChildren<Text>().Select(t => t.text)));
            }
        }

        /// <summary>The selected shots listed per club, the curves drawn and the dispersion ellipses shown.</summary>
        private static void PrintGraph(ShotHistoryView view, string heading)
        {
            Console.WriteLine("== " + heading);
            var graph = EngineHost.Get<ShotHistoryGraphView>(view, "_graphView");
            foreach (var club in graph.GetComponentsInChildren<SelectedShotsView>())
                Console.WriteLine(string.Join("  ", club.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "")));
            var curves = graph.GetComponentsInChildren<LineRenderer>();
            // One entry per curve, each its last point rounded to whole units.
            Console.WriteLine(curves.Length + " curves, ending " + string.Join(", ", curves.Select(c => c.GetPosition(c.positionCount - 1).ToString("F0"))));
            // The template image is disabled, so only enabled images whose names begin with its
            // name are counted.
            Console.WriteLine(graph.GetComponentsInChildren<Image>().Count(i => i.enabled && i.name.StartsWith("_ellipseImagePrefab")) + " dispersion ellipse(s)");
        }

        private static void PrintSessions(SessionHistoryView view, string heading)
        {
            // Waits until the loader is hidden, which marks the page as filled.
            Wait(() => !EngineHost.Get<GameObject>(view, "_loader").activeSelf);
            Console.WriteLine("== " + heading + ": " + EngineHost.Get<Text>(view, "_rightHeader").text + ", " + EngineHost.Get<Text>(view, "_pageLabel").text);
            foreach (var item in view.GetComponentsInChildren<SessionHistoryItem>())
            {
                var columns = new[] { "_date", "_duration", "_shots", "_clubs" }.Select(f => EngineHost.Get<Text>(item, f)).ToList();
                // Except removes the four column Texts, so what remains are the icon labels, with
                // empty ones dropped.
                Console.WriteLine("  " + string.Join(" | ", columns.Select(t => t.text)) + " (date, duration, shots, clubs); icons: " +
                                  string.Join(", ", item.GetComponentsInChildren<Text>().Except(columns).Select(t => t.text).Where(t => t != "")));
            }
        }

        /// <summary>The counts and hours per kind, then each period's label with the count the graph plots.</summary>
        private static void PrintStats(UIStatsManager stats, string heading)
        {
            Console.WriteLine("== " + heading);
            foreach (var (kind, labels) in new[] { ("practice", stats.practiceLabel), ("challenges", stats.challengeLabels), ("overall", stats.overallLabels) })
                Console.WriteLine(kind + ": " + labels[0].text + " sessions, " + labels[1].text + " hours");
            var line = stats.graph.GetComponent<LineRenderer>();
            // Turns a graph height into a session count through the second y-axis label: with that
            // label reading "2", this is 862 / 20 = 43.1, so a point at y 86.2 prints 2. int.Parse
            // throws if the label is not a whole number.
            float perSession = 862f / (int.Parse(stats.YAxisLabels[1].text) * 10);
            // The index i counts only active period panels, so the n-th shown panel is matched
            // with the line's n-th point.
            Console.WriteLine(string.Join(", ", stats.DateInfoPanels.Where(p => p.activeSelf).Select((p, i) =>
                p.GetComponentInChildren<Text>().text + ": " + Mathf.RoundToInt(line.GetPosition(i).y / perSession))));
        }

        private static void Click(Component target)
        {
            Click(target.gameObject);
        }

        private static void Click(GameObject target)
        {
            // A target that the host cannot click stops the run, naming the object.
            if (!EngineHost.Click(target))
                throw new InvalidOperationException("Not on the screen: " + target.name);
            // Two frames let listeners and layout catch up before the next read.
            EngineHost.RunFrames(2);
        }

        /// <summary>Runs frames while the sign-in server or the database answers on other threads.</summary>
        private static void Wait(Func<bool> condition)
        {
            // At most 1000 frames with a 5 ms sleep each, so a condition that never holds costs
            // over five seconds and then returns without an error.
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
        }
    }
}
