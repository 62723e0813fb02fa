/*
 * Plays range shots through the device's test-shot call, then checks the session history table and
 * graph, CSV and PDF export, the past-sessions browser with its performance and leaderboard pages,
 * and the statistics screen. Hit sets the current club and waits until the game is ready again, so
 * every shot is stored before the next step. Click runs two frames so views rebuild before they
 * are read. Past-session tests sign a user in, play whole sessions with PlaySessions and return to
 * the main menu, where OpenPastSessions waits for the loader before anything is checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Data;
using DalviRelWrapper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The session shot history (JOBS #23), its export (#24), past sessions (#25) and the statistics (#26).</summary>
    public class HistoryTests : EngineTest
    {
        public override void Dispose()
        {
            LoginManager.SetSignedInUser(null);
            SynchronizationManager.Reset();
            base.Dispose();
        }

        /// <summary>A test shot with this club, played until the game waits for the next one.</summary>
        private static TFlightData Hit(string club, float speed, float direction = 0f, float sideSpin = 0f)
        {
            // Sets the club name on the club manager directly, bypassing the selection popup.
            EngineHost.Set(CGameManager.instance.UiHolder.ClubPopUpManager, "CurrentClubName", club);
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            // Launch angle 14 and backspin 3000 are fixed; only speed, direction and side spin
            // vary between shots.
            device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = speed, launchAngle = 14f, horizontalAngle = direction },
                new RIPESpinParamsType { backSpin = 3000f, sideSpin = sideSpin }, new RIPEFlightParamsType());
            // The game is only ready again once the shot has been handled, so its flight is then
            // the most recent one.
            Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot));
            return CFlightDataStorage.instance.GetMostRecentFlight();
        }

        private static void Click(Component target)
        {
            Assert.True(EngineHost.Click(target.gameObject));
            // Two frames let the clicked view rebuild before its children are read.
            EngineHost.RunFrames(2);
        }

        private static ShotHistoryView OpenRangeHistory()
        {
            Click(GameObject.Find("MainCanvas/HistoryButton").transform);
            // Found by type after the click, once the button has shown the history view.
            return Object.FindObjectOfType<ShotHistoryView>();
        }

        /// <summary>
        /// GetComponentsInChildren skips inactive children by default, so collapsed rows drop out
        /// of this list.
        /// </summary>
        private static ShotHistoryRowView[] Rows(ShotHistoryView view) => view.GetComponentsInChildren<ShotHistoryRowView>();

        /// <summary>
        /// Returns every Text under the row in hierarchy order, so cell positions such as 6 for
        /// carry are fixed by the row's layout.
        /// </summary>
        private static string[] Cells(ShotHistoryRowView row) => row.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

        private static string Label(Component view, string field) => EngineHost.Get<Text>(view, field).text;

        [Fact]
        public void HistoryGroupsTheSessionByClubWithAveragesAndDispersion()
        {
            Example.Scenes.LoadRange();
            // Three driver shots with different speeds, directions and side spins, then one iron
            // shot, make two club groups.
            var drivers = new[] { Hit("Driver", 150f, 0f, 300f), Hit("Driver", 160f, 2f), Hit("Driver", 140f, -3f, -600f) };
            var iron = Hit("7 Iron", 120f);
            var view = OpenRangeHistory();

            Assert.StartsWith("PRACTICE: ", Label(view, "_historyHeaderLabel"));
            var headers = view.GetComponentsInChildren<ShotHistoryHeaderView>();
            // The expected dispersion is built from the same three shots with the same class. The
            // header must show its carry and total values to one decimal, in yards.
            var dispersion = new ShotsDispersionData();
            foreach (var shot in drivers) dispersion.AddShot(shot);
            Assert.Equal(new[] { "Driver", "", $"DISPERSION: {dispersion.ShotCarryDispersion:F1} / {dispersion.ShotTotalDispersion:F1} yd" },
                new[] { "_clubNameLabel", "_swingTypeLabel", "_dispersionLabel" }.Select(f => Label(headers[0], f)));
            // A club with a single shot shows "--" for dispersion.
            Assert.Equal(new[] { "7 Iron", "--" }, new[] { "_clubNameLabel", "_dispersionLabel" }.Select(f => Label(headers[1], f)));

            var clubs = view.GetComponentsInChildren<ShotHistoryClubView>();
            var driverRows = clubs[0].GetComponentsInChildren<ShotHistoryRowView>();
            // Each group numbers its shots from 1 and ends with an AVG row.
            Assert.Equal(new[] { "1", "2", "3", "AVG" }, driverRows.Select(r => r.ShotNumber));
            Assert.Equal(drivers, driverRows.Take(3).Select(r => r.FlightData));
            // A row's total is the rounded carry plus the rounded roll.
            Assert.Equal((Mathf.RoundToInt(drivers[1].carry) + Mathf.RoundToInt(drivers[1].roll)).ToString(), driverRows[1].TotalDistance);
            var carries = drivers.Select(d => Mathf.RoundToInt(d.carry)).ToArray();
            // The AVG carry is the integer mean of the rounded carries. For example, 151, 164 and
            // 139 sum to 454, and 454 / 3 gives 151.
            Assert.Equal((carries.Sum() / 3).ToString(), Cells(driverRows[3])[6]);
            Assert.Equal(new[] { "1", "AVG" }, clubs[1].GetComponentsInChildren<ShotHistoryRowView>().Select(r => r.ShotNumber));
            // One tracer colour per club: the driver's shots share theirs, the iron has another.
            Assert.All(drivers, d => Assert.Equal(drivers[0].flightColor, d.flightColor));
            Assert.NotEqual(drivers[0].flightColor, iron.flightColor);
            // An expanded group offers to collapse to its average.
            Assert.Equal("SHOW AVERAGE ONLY", Label(headers[0], "_collapseButtonLabel"));

            // A new session empties the history: afterwards, one driver shot gives a single row
            // plus its average.
            Click(view.transform.Find("_newSessionButton"));
            Hit("Driver", 150f);
            Assert.Equal(new[] { "1", "AVG" }, Rows(OpenRangeHistory()).Select(r => r.ShotNumber));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ClubHeaderSelectsAndCollapsesItsRowsAndTheTableShowsClubColumns()
        {
            Example.Scenes.LoadRange();
            Hit("Driver", 150f);
            Hit("Driver", 140f);
            var view = OpenRangeHistory();
            var header = view.GetComponentInChildren<ShotHistoryHeaderView>();
            var rows = Rows(view);

            // Select-all selects the group's shot rows but not its AVG row.
            Click(header.transform.Find("_selectAllButtonLabel"));
            Assert.Equal(new[] { true, true, false }, rows.Select(r => r.IsSelected));
            Assert.Equal("DESELECT ALL", Label(header, "_selectAllButtonLabel"));
            // Collapsing hides the shot rows, leaving only AVG, and clears the selection. The rows
            // array still holds the hidden rows, so all three can be checked.
            Click(header.transform.Find("_collapseButtonLabel"));
            Assert.Equal(new[] { "AVG" }, Rows(view).Select(r => r.ShotNumber));
            Assert.Equal(new[] { false, false, false }, rows.Select(r => r.IsSelected));
            Assert.Equal(new[] { "SHOW DETAILS", "SELECT ALL" }, new[] { "_collapseButtonLabel", "_selectAllButtonLabel" }.Select(f => Label(header, f)));
            // After collapsing, select-all selects the AVG row, the only row shown.
            Click(header.transform.Find("_selectAllButtonLabel"));
            Assert.True(rows[2].IsSelected);

            // Switching on club columns adds four cells to each row, from 14 to 18, and shows the
            // FACE column in the second header group.
            Assert.Equal(14, Cells(rows[2]).Length);
            Click(view.transform.Find("_tableView/ClubColumns"));
            Assert.Equal(18, Cells(rows[2]).Length);
            Assert.True(view.transform.Find("_tableView/_headerScroll/Header/Group2/FACE").gameObject.activeSelf);
        }

        [Fact]
        public void SelectingARowDrawsItsCurveAndTheAverageItsEllipse()
        {
            Example.Scenes.LoadRange();
            var shots = new[] { Hit("Driver", 150f), Hit("Driver", 160f, 3f), Hit("Driver", 140f, -3f) };
            var view = OpenRangeHistory();
            var rows = Rows(view);

            // Row 1 is the second driver shot and row 3 is the AVG row. The tab toggle then
            // switches from the table to the graph.
            Click(rows[1]);
            Click(rows[3]);
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));

            var graph = EngineHost.Get<ShotHistoryGraphView>(view, "_graphView");
            Assert.True(graph.gameObject.activeInHierarchy);
            // Curves without flight data are skipped. The first two drawn are the selected shot's
            // trajectory and the average.
            var curves = graph.GetComponentsInChildren<GraphCurve>().Where(c => c.FlightData != null).ToArray();
            Assert.Equal(4, curves.Length);
            Assert.Same(shots[1].trajectory, curves[0].FlightData);
            // The expected average is built with the same method and 100 points, so its last point
            // must match exactly.
            var average = TFlightData.CalculateAverageTrajectory(shots.ToList(), 100).TotalTrajectory;
            Assert.Equal(average.Last().location, curves[1].FlightData.Last().location);
            Assert.All(curves, c => Assert.True(c.GetComponent<LineRenderer>().positionCount > 0));
            // The legend lists the club, the shot number with its total, and AVG with the average
            // total; empty texts are left out.
            Assert.Equal(new[] { "Driver", "2", rows[1].TotalDistance + " yd", "AVG", rows[3].TotalDistance + " yd" },
                graph.GetComponentsInChildren<SelectedShotsView>().Single().GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
            // Only the average gets a dispersion ellipse.
            Assert.Single(graph.GetComponentsInChildren<Image>(), i => i.enabled && i.name.StartsWith("_ellipseImagePrefab"));

            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));
            Click(rows[1]);
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));
            // Deselecting the shot halves the drawn curves, from four to two.
            Assert.Equal(2, graph.GetComponentsInChildren<GraphCurve>().Count(c => c.FlightData != null));

            // In metres the average's ellipse sits at its distance in metres over the graph's 350.
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));
            // Units are switched while the table is shown, so the graph is rebuilt in metres when
            // shown again.
            UnitsConverter.Instance.IsMetricsEnabled = true;
            Click(EngineHost.Get<Toggle>(view, "_tableTabToggle"));
            var dispersion = new ShotsDispersionData();
            foreach (var shot in shots) dispersion.AddShot(shot);
            var ellipse = graph.GetComponentsInChildren<Image>().Single(i => i.enabled && i.name.StartsWith("_ellipseImagePrefab"));
            // Reads the ellipse's centre from the material's stored properties by name.
            var center = (Vector4)EngineHost.Get<System.Collections.Generic.Dictionary<string, object>>(ellipse.material, "m_Props")["_EllipseCenter"];
            // The centre's x is the dispersion centre's y, which is the distance, converted to
            // metres and divided by 350, checked to three decimals.
            Assert.Equal(UnitsConverter.Instance.GetDistance(dispersion.EllipseTotalCenterPoint.y) / 350f, center.x, 3);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ShotsWithoutAClubNameAreGroupedAndSelectedByClubType()
        {
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            var history = Object.FindObjectOfType<ShotHistoryView>();
            var activity = new HistoryActivityData(1)
            {
                ShotsData = Enumerable.Range(0, 3).Select(i => new TFlightData { esnShotId = i, clubName = "NO_DATA", clubTypeID = "7I",
                    carry = 150f + i, totalPosX = 3f * i, totalPosY = 160f + 5f * i }).ToList()
            };
            history.ShowHistory(activity);
            EngineHost.RunFrames(2);

            // With the club name missing, the group is headed by the type id.
            Assert.Equal("7I", Label(history.GetComponentInChildren<ShotHistoryHeaderView>(), "_clubNameLabel"));
            // The last row is AVG. Selecting it draws the average's curves and a single ellipse.
            Click(Rows(history).Last());
            Click(EngineHost.Get<Toggle>(history, "_tableTabToggle"));
            var graph = EngineHost.Get<ShotHistoryGraphView>(history, "_graphView");
            Assert.Equal(2, graph.GetComponentsInChildren<GraphCurve>().Count(c => c.FlightData != null));
            Assert.Single(graph.GetComponentsInChildren<Image>(), i => i.enabled && i.name.StartsWith("_ellipseImagePrefab"));
        }

        [Fact]
        public void DeletingAShotRemovesItAndRebuildsTheTable()
        {
            Example.Scenes.LoadRange();
            var shots = new[] { Hit("Driver", 150f), Hit("Driver", 160f), Hit("Driver", 140f) };
            var view = OpenRangeHistory();

            // The second Delete button belongs to the second shot.
            Click(view.GetComponentsInChildren<Button>().Where(b => b.name == "Delete").ElementAt(1));

            Assert.Equal(new[] { shots[0], shots[2] }, CFlightDataStorage.instance.GetFlights());
            var rows = Rows(view);
            // The remaining rows are renumbered, so the third shot becomes shot 2.
            Assert.Equal(new[] { "1", "2", "AVG" }, rows.Select(r => r.ShotNumber));
            Assert.Same(shots[2], rows[1].FlightData);
            // The AVG carry is recomputed over the two shots left, using integer division.
            Assert.Equal(((Mathf.RoundToInt(shots[0].carry) + Mathf.RoundToInt(shots[2].carry)) / 2).ToString(), Cells(rows[2])[6]);
            // AVG rows have no Delete button, so two shots leave two buttons.
            Assert.Equal(2, view.GetComponentsInChildren<Button>().Count(b => b.name == "Delete"));
        }

        [Fact]
        public void CsvAndPdfFilesHoldTheTable()
        {
            Example.Scenes.LoadRange();
            var driver = Hit("Driver", 150f);
            Hit("7 Iron", 120f);
            var view = OpenRangeHistory();
            var export = EngineHost.Get<ShotsHistoryExportView>(view, "_exportView");
            // Each export opens the dialog, switches to CSV when asked and types the notes. It
            // then exports and waits two seconds; the dialog closes, and the file's path comes
            // from the last URL the host opened.
            string Export(bool csv, string notes)
            {
                Click(EngineHost.Get<Button>(view, "_exportButton"));
                if (csv)
                    Click(EngineHost.Get<Slider>(export, "_exportTypeToggle"));
                Assert.True(EngineHost.TypeText(EngineHost.Get<InputField>(export, "_notesInput"), notes));
                Click(export.transform.Find("Export"));
                EngineHost.RunSeconds(2f);
                Assert.False(export.gameObject.activeSelf);
                return new Uri(EngineHost.OpenedUrls.Last()).LocalPath;
            }

            string pdf = Export(false, "");
            // No user is signed in, so the player name field reads UNREGISTERED.
            Assert.Equal("UNREGISTERED", EngineHost.Get<InputField>(export, "_playerNameInput").text);
            Assert.StartsWith(DataPath, pdf);
            // PDF page content holds text as bracketed string operands, so the club name is
            // searched for as "(7 Iron)".
            var page = Encoding.Latin1.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1));
            Assert.Contains("(7 Iron)", page);
            // Speed is written as a whole number in the current speed unit.
            Assert.Contains("(" + UnitsConverter.Instance.GetSpeed(driver.totalSpeedMPH).ToString("F0") + ")", page);

            // The notes hold a comma and quotes, so the CSV quoting is exercised.
            string csv = Export(true, "wind, \"left\"");
            var lines = File.ReadAllLines(csv);
            Assert.Equal(".csv", Path.GetExtension(csv));
            Assert.StartsWith("PRACTICE,", lines[0]);
            // The third line groups the columns under BALL, FLIGHT and CLUB.
            Assert.Equal(",,BALL,,,,,FLIGHT,,,,,,,CLUB,", lines[2]);
            Assert.Equal("Driver,--", lines[5]);
            // The first shot's line starts with its number and holds the ball values that Hit set:
            // 150, 14.0 and 3000.
            Assert.StartsWith("1,R,150,14.0,3000,0,0.0,", lines[6]);
            Assert.Equal("7 Iron,--", lines[8]);
            // The notes are upper-cased and quoted: the whole field is wrapped in quotes and each
            // inner quote is doubled, so wind, "left" becomes "WIND, ""LEFT""".
            Assert.Equal("NOTES,\"WIND, \"\"LEFT\"\"\"", lines.Last());
            // The chosen export type is remembered in PlayerPrefs, as 1 for CSV.
            Assert.Equal(1f, PlayerPrefs.GetFloat("IsCsvEnabled"));
        }

        /// <summary>Signs the user in and plays a range session of this many shots for each count.</summary>
        private static void PlaySessions(params int[] shotsPerSession)
        {
            // All sessions belong to user 7, and all their shots are driver shots at speeds from
            // 130 upward in steps of 10.
            LoginManager.SetSignedInUser(new User(7) { FirstName = "Ann", LastName = "Lee" });
            foreach (var count in shotsPerSession)
            {
                // Loading the range again starts a new session for each count.
                Example.Scenes.LoadRange();
                for (int i = 0; i < count; i++) Hit("Driver", 130f + 10f * i);
            }
            // Play ends on the main menu, which holds the past-sessions and statistics views.
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            EngineHost.RunFrames(2);
        }

        private static SessionHistoryView OpenPastSessions()
        {
            // The view is looked up before the click. The wait lasts until its loader is hidden,
            // which marks the end of loading.
            var view = Object.FindObjectOfType<SessionHistoryView>();
            Click(GameObject.Find("MainCanvas/PastSessionsButton").transform);
            Assert.True(WaitFor(() => !EngineHost.Get<GameObject>(view, "_loader").activeSelf));
            return view;
        }

        [Fact]
        public void TheBrowserPagesTheUsersSessionsAndOpensOne()
        {
            // Three sessions of 1, 2 and 1 shots make two pages, newest first. The first page
            // holds the last session and the two-shot session.
            PlaySessions(1, 2, 1);
            var view = OpenPastSessions();

            Assert.Equal("PAGE 1 OF 2", Label(view, "_pageLabel"));
            Assert.Equal(new[] { "1", "2" }, view.GetComponentsInChildren<SessionHistoryItem>().Select(i => Label(i, "_shots")));
            // The first page cannot go back.
            Assert.False(EngineHost.Get<Button>(view, "_prevPageButton").interactable);
            Click(EngineHost.Get<Button>(view, "_nextPageButton"));
            Assert.Equal("PAGE 2 OF 2", Label(view, "_pageLabel"));
            var oldest = view.GetComponentsInChildren<SessionHistoryItem>().Single();
            // The oldest session lasted under two minutes, so it shows 1 MIN, with one shot and
            // one club.
            Assert.Equal(new[] { "1 MIN", "1", "1" }, new[] { "_duration", "_shots", "_clubs" }.Select(f => Label(oldest, f)));
            Assert.True(oldest.transform.Find("_pgIsNotAvailable").gameObject.activeSelf);

            // Opening a session plays the history view's Show state and fills the table from the
            // stored shots.
            Click(oldest);
            var history = EngineHost.Get<ShotHistoryView>(view, "_shotHistoryView");
            Assert.Equal("Show", history.GetComponent<Animator>().CurrentState);
            Assert.Equal(new[] { "1", "AVG" }, Rows(history).Select(r => r.ShotNumber));
            // The first cell holds the shot's speed, 130 from PlaySessions.
            Assert.Equal("130", Cells(Rows(history)[0])[0]);
            // A past session offers no new-session button.
            Assert.False(EngineHost.Get<GameObject>(history, "_newSessionButton").activeSelf);
            Assert.Empty(EngineHost.Exceptions);

            // A database file that cannot be read: the loader goes and the table stays empty.
            File.WriteAllText(Path.Combine(DataPath, "LocalDatabase.db"), "not a database");
            // Switching tabs reloads from the unreadable file. The loader must still go away, and
            // the list stays empty on a single page.
            Click(EngineHost.Get<Toggle>(view, "_challengesToggle"));
            Assert.True(WaitFor(() => !EngineHost.Get<GameObject>(view, "_loader").activeSelf));
            Assert.Equal("PAGE 1 OF 1", Label(view, "_pageLabel"));
        }

        [Fact]
        public void APracticeRowOpensItsPerformanceAndAChallengeRowItsLeaderboard()
        {
            LoginManager.SetSignedInUser(new User(7) { FirstName = "Ann", LastName = "Lee" });
            Example.Scenes.LoadRange();
            // A fairways practice run at 200 yards on the first easy target, with one driver shot,
            // comes before a three-shot closest-to-pin challenge.
            Example.Practice.ChooseFairways("_easyTabToggle", "_easy1Toggle", 200f);
            Hit("Driver", 140f);
            Example.Scenes.LoadChallenge(CGameManager.GAME_RULES_TYPE.ClosestToPin);
            Example.Scenes.ChooseChallengeSettings(1, false, 150, 1);
            for (int i = 0; i < 3; i++)
            {
                Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
                device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = 100f + 4f * i, launchAngle = 17f },
                    new RIPESpinParamsType { backSpin = 6500f }, new RIPEFlightParamsType());
                // A shot may end the challenge, so the wait also ends on game over.
                Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot || CGameManager.instance.IsGameOver));
            }
            // One more second lets the game finish before the scene is left.
            EngineHost.RunSeconds(1f);
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            EngineHost.RunFrames(2);
            var view = OpenPastSessions();

            // The practice session is last in the list, and its PracticeArea button opens the
            // performance view.
            Click(view.GetComponentsInChildren<SessionHistoryItem>().Last().transform.Find("PracticeArea"));
            var performance = EngineHost.Get<PerformanceView>(view, "_paPerformance");
            Assert.True(performance.gameObject.activeInHierarchy);
            // The row's first five texts give the game, target, club, distance and shot count.
            Assert.Equal(new[] { "FAIRWAYS", "1 EASY", "Driver", "200 yd", "1" },
                performance.GetComponentInChildren<PerformanceItemView>().GetComponentsInChildren<Text>().Take(5).Select(t => t.text));

            Click(EngineHost.Get<Toggle>(view, "_challengesToggle"));
            Assert.True(WaitFor(() => view.GetComponentsInChildren<SessionHistoryItem>().Any()));
            // The single challenge opens its leaderboard, with one item per shot.
            Click(view.GetComponentsInChildren<SessionHistoryItem>().Single().transform.Find("CLOSESTTOPIN"));
            var leaderboard = Object.FindObjectOfType<ChallengeLeaderboard>();
            Assert.Equal(3, leaderboard.GetComponentsInChildren<ShotItemView>().Length);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ASkillsAssessmentRowOpensItsResults()
        {
            LoginManager.SetSignedInUser(new User(7));
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            // No range is loaded. Storage and the game manager are spawned in the menu so
            // StoreShot can save under skills-assessment rules.
            EngineHost.Spawn<CFlightDataStorage>();
            var game = EngineHost.Spawn<CGameManager>();
            game.currentGameType = CGameManager.GAME_RULES_TYPE.SkillsAssessment;
            // The target is opened as a sub-activity with the greens game type, in the same
            // escaped form used elsewhere.
            var target = SessionAndActivityManager.Instance.CreateSubActivity();
            target.TypeId = Activity.PracticeTypeId;
            target.SubTypeId = (int)PracticeAreaFieldType.Easy1;
            target.DistanceToTarget = 100;
            target.AdditionalData = "{\\\"GameType\\\":\\\"PracticeGreens\\\"}";
            foreach (var hit in new[] { 1, 0, 1, 1 })
            {
                game.StoreShot(new TFlightData { clubName = "PW", carry = 100f, dateOfHit = DateTime.Now });
                // Hits 1, 0, 1 and 1 are saved per shot, so the result reads 3 of 4, 75%.
                SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity().ChallengeScoreDetail = hit;
                DatabaseManager.Update(SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity());
            }
            SessionAndActivityManager.Instance.CloseSubActivity();

            var view = OpenPastSessions();
            // Skills-assessment sessions are listed under the game-improvement tab.
            Click(EngineHost.Get<Toggle>(view, "_gameImprovementToggle"));
            Assert.True(WaitFor(() => view.GetComponentsInChildren<SessionHistoryItem>().Any()));
            Assert.Equal("SKILLS PERFORMANCE", Label(view, "_rightHeader"));
            Click(view.GetComponentsInChildren<SessionHistoryItem>().Single().transform.Find("SKILLSASSESSMENT"));

            var results = EngineHost.Get<SkillAssessmentPerformanceView>(view, "_saPerformance");
            Assert.True(results.gameObject.activeSelf);
            Assert.Equal(new[] { "Easy1  PW  100 yd  HITS 3/4  75%" }, results.GetComponentsInChildren<Text>().Select(t => t.text));
        }

        [Fact]
        public void StatisticsCountThePlayedSessionsPerWeekAndMonth()
        {
            // Plays two one-shot practice sessions.
            PlaySessions(1, 1);
            var stats = Object.FindObjectOfType<UIStatsManager>();
            Click(GameObject.Find("MainCanvas/StatsButton").transform);

            // Both counters show two sessions, since every session played was practice.
            Assert.Equal("2", stats.practiceLabel[0].text);
            Assert.Equal("2", stats.overallLabels[0].text);
            var line = stats.graph.GetComponent<LineRenderer>();
            // The weekly view has one point per week shown, and the first point's height scales
            // with the count of two.
            Assert.Equal(UIStatsManager.numWeeksToShow, line.positionCount);
            Assert.Equal(2 * 862f / 50, line.GetPosition(0).y, 2);
            // Moving the slider to 1 switches to months, with the same height for the two
            // sessions.
            stats._sliderStatsView.value = 1f;
            Assert.Equal(UIStatsManager.numMonthsToDisplay, line.positionCount);
            Assert.Equal(2 * 862f / 50, line.GetPosition(0).y, 2);
            Click(stats.challengeToggle);
            // The challenge series has no sessions, so its first point sits at 0.
            Assert.Equal(0f, line.GetPosition(0).y);
        }

        [Fact]
        public void EachSwingOfAClubIsItsOwnGroupLabelledBySwing()
        {
            Example.Scenes.LoadRange();
            var shots = new[] { Hit("Sand Wedge", 60f), Hit("Sand Wedge", 70f), Hit("Sand Wedge", 80f) };
            // Swing lengths are set on the stored flights after the shots but before the history
            // is opened, so the grouping picks them up.
            shots[0].swingLength = (int)SwingTypes.Half;
            shots[1].swingLength = (int)SwingTypes.ThreeQuarters;

            var view = OpenRangeHistory();

            // Labels are sorted, so group order does not matter; the full swing has an empty
            // label.
            var labels = view.GetComponentsInChildren<ShotHistoryHeaderView>().Select(h => Label(h, "_swingTypeLabel")).OrderBy(l => l);
            Assert.Equal(new[] { "", "(1/2 SWING)", "(3/4 SWING)" }, labels);
        }

        [Fact]
        public void DurationsReadInMinutesHoursAndDays()
        {
            // A lone spawned item with a fixed start, so only the length changes between checks.
            var item = EngineHost.Spawn<SessionHistoryItem>();
            var start = new DateTime(2026, 3, 1, 9, 0, 0);
            string Duration(TimeSpan length)
            {
                var activity = new HistoryActivityData(1);
                activity.SetTime(start, start + length);
                item.UpdateItem(activity, 1);
                return Label(item, "_duration");
            }

            // Anything under two minutes reads as 1 MIN: 30 seconds is lifted to one minute, and
            // 119 seconds rounds down to one.
            Assert.Equal("1 MIN", Duration(TimeSpan.FromSeconds(30)));
            Assert.Equal("1 MIN", Duration(TimeSpan.FromSeconds(119)));
            // Up to 60 minutes the length stays in minutes; 65 minutes switches to hours and
            // minutes, as 1:05.
            Assert.Equal("60 MIN", Duration(TimeSpan.FromMinutes(60)));
            Assert.Equal("1:05 HRS", Duration(TimeSpan.FromMinutes(65)));
            // Hours go up to 24:00. 1500 minutes, which is 25 hours, becomes 1 day and 1:00.
            Assert.Equal("24:00 HRS", Duration(TimeSpan.FromMinutes(1440)));
            Assert.Equal("1 DAYS / 1:00 HRS", Duration(TimeSpan.FromMinutes(1500)));
        }

        [Fact]
        public void ASignedOutUserSeesNoSessions()
        {
            PlaySessions(1);
            // The session was saved for user 7, so signing out before opening the browser shows
            // none.
            LoginManager.SetSignedInUser(null);
            var view = OpenPastSessions();

            Assert.Equal("PAGE 1 OF 1", Label(view, "_pageLabel"));
            Assert.Empty(view.GetComponentsInChildren<SessionHistoryItem>());
            Assert.False(EngineHost.Get<Button>(view, "_nextPageButton").interactable);
        }
    }
}
