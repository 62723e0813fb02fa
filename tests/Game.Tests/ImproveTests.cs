/*
 * Drives the bag mapping and wedge matrix improvement games end to end through the engine host.
 * Each test loads a scene, chooses a setup, feeds test shots through Hit and clicks the
 * between-point popups with OnPopup, then reads the texts of the result views and the stored
 * flights. Hit and OnPopup both wait until the game settles, so every assertion after them sees a
 * game that is ready for a shot, paused on a popup or over. Dispose clears the signed-in user and
 * closes the activity, so a test that signs in leaves nothing behind. Two tests build setups and a
 * results view directly, without playing, to check gap judging and trimming on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Rules = CGameManager.GAME_RULES_TYPE;

namespace Game.Tests
{
    /// <summary>Bag mapping (JOBS #21) and the wedge matrix with its PDF (#22): setup, the point and shot loop with its
    /// popups, trimming, redo, the saved setup, the signed-in player's activity and the results.</summary>
    public class ImproveTests : EngineTest
    {
        /// <summary>
        /// Shorthand for the game manager singleton; every test reads shot readiness, game over and
        /// the UI holder through it.
        /// </summary>
        private static CGameManager Game => CGameManager.instance;

        /// <summary>
        /// Whichever between-point popup is on screen, bag mapping first and then wedge matrix; it
        /// is null when neither exists, which is the state Hit and OnPopup wait on. The cast gives
        /// both operands of ?? the type MonoBehaviour.
        /// </summary>
        private static MonoBehaviour Popup => (MonoBehaviour)Object.FindObjectOfType<BagMappingNextPointPopupView>()
                                              ?? Object.FindObjectOfType<WedgeMatrixNextPointPopupView>();

        /// <summary>
        /// The point info panel is found again on every read, so the texts reflect the current
        /// frame, for example the club and shot counters.
        /// </summary>
        private static string[] Info => ChallengePlay.Texts(Object.FindObjectOfType<BagMappingPointInfoView>());

        /// <summary>A test shot from the launch monitor, played until the game awaits the next one, shows its popup or is
        /// over.</summary>
        private static TFlightData Hit(float speed, float launchAngle, float direction, float backSpin, float sideSpin = 0f)
        {
            // The requested speed, angles and spins become one test shot on the device; the flight
            // parameters are left at their defaults.
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            device.MakeTestShot(new DalviRelWrapper.RIPESpeedParamsType { totalSpeed = speed, launchAngle = launchAngle, horizontalAngle = direction },
                new DalviRelWrapper.RIPESpinParamsType { backSpin = backSpin, sideSpin = sideSpin }, new DalviRelWrapper.RIPEFlightParamsType());
            // Read right after the shot and before the engine runs, so tests can later look for
            // this same flight among the stored ones or check that it was removed.
            var flight = CFlightDataStorage.instance.GetMostRecentFlight();
            // The three stop conditions cover a shot in the middle of a point, the last shot of a
            // point and the last shot of the game. The test fails if none of them comes about
            // within the host's run limit.
            Assert.True(EngineHost.RunUntil(() => Game.IsReadyForShot || Popup != null || Game.IsGameOver));
            return flight;
        }

        /// <summary>Clicks a button of the popup between points.</summary>
        private static void OnPopup(string button)
        {
            // Waits first, because a popup can appear a few frames after the shot that ends a
            // point.
            Assert.True(EngineHost.RunUntil(() => Popup != null));
            Assert.True(EngineHost.Click(Popup.transform.Find(button)));
            // After the click, the game either waits for a shot or shows another popup, for
            // example after a redo.
            Assert.True(EngineHost.RunUntil(() => Game.IsReadyForShot || Popup != null));
        }

        /// <summary>
        /// Sets the intended gap to 15 and the tolerance to 4 inside the setup callback, values the
        /// saved setup and activity tests expect. It then proceeds past the first popup, so the
        /// caller can hit at once.
        /// </summary>
        private static void BagMapping(string[] clubs, int shots, int best, bool lefty = false)
        {
            Scenes.LoadImprovement(Rules.BagMapping);
            Scenes.ChooseImprovementSetup(clubs, shots, best, lefty, setup =>
            {
                setup.Find("Gap").GetComponent<Slider>().value = 15;
                setup.Find("Tolerance").GetComponent<Slider>().value = 4;
            });
            OnPopup("Proceed");
        }

        private static string Text(Transform root, string path) => root.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// A plain average of the chosen value; Enumerable.Average throws on an empty sequence, so
        /// callers always pass kept shots.
        /// </summary>
        private static float Yards(IEnumerable<TFlightData> flights, Func<TFlightData, float> value) => flights.Average(value);

        /// <summary>
        /// Signs out and closes the activity before the base cleanup, so the next test starts with
        /// no user and no open activity.
        /// </summary>
        public override void Dispose()
        {
            LoginManager.SetSignedInUser(null);
            SessionAndActivityManager.Instance.CloseActivity();
            base.Dispose();
        }

        [Fact]
        public void BagMappingKeepsEachClubsBestShotsAndMapsTheGapBetweenThem()
        {
            // Four shots per club, three kept. The third shot of each club, slower or aimed 4 or
            // 12 degrees off, is the outlier the game should drop.
            BagMapping(new[] { "7 Iron", "Pitching Wedge" }, 4, 3);
            Assert.Equal(new[] { "CLUB 1 OF 2: 7 Iron", "SHOT 1 OF 4" }, Info);
            var iron = new[] { Hit(118f, 17f, 0f, 6800f, 200f), Hit(120f, 16f, 1f, 7000f, -150f), Hit(100f, 19f, -4f, 6400f), Hit(119f, 17f, 1f, 6900f, 100f) };
            // The fourth iron shot ends the point, so the popup announces the second club.
            Assert.Contains("NEXT UP: CLUB 2 OF 2", ChallengePlay.Texts(Popup));
            OnPopup("Proceed");
            Assert.Equal("Pitching Wedge", Game.GetCurrentClubName());
            var wedge = new[] { Hit(98f, 24f, 0f, 8800f), Hit(100f, 23f, -1f, 9000f, 200f), Hit(99f, 24f, 12f, 8900f), Hit(101f, 23f, 1f, 9100f) };

            Assert.True(Game.IsGameOver);
            var kept = CFlightDataStorage.instance.GetFlights();
            // Kept flights stay in play order, three iron shots and then three wedge shots, which
            // is why Take(3) and Skip(3) below split them by club.
            Assert.Equal(iron.Concat(wedge).Where(f => f != iron[2] && f != wedge[2]), kept);
            var results = Object.FindObjectOfType<BagMappingResultsView>().transform;
            float ironCarry = Yards(kept.Take(3), f => f.carry), wedgeCarry = Yards(kept.Skip(3), f => f.carry);
            // The club list runs from the shortest average carry to the longest, shown in whole
            // yards, while gaps are shown to one decimal.
            Assert.Equal(new[] { "Pitching Wedge", wedgeCarry.ToString("F0") + " yd", "7 Iron", ironCarry.ToString("F0") + " yd" },
                results.GetComponentsInChildren<BagMappingResultsClubView>().SelectMany(ChallengePlay.Texts));
            Assert.Equal((ironCarry - wedgeCarry).ToString("F1") + " yd", Text(results, "AvgGap/Value"));
            Assert.Equal("Pitching Wedge - 7 Iron: " + (ironCarry - wedgeCarry).ToString("F1") + " yd", Text(results, "ClosestGap/Value"));
            // The card opens on the first club of the setup, here the 7 Iron, and its gap to the
            // previous club is the gap to the shorter wedge.
            var card = results.Find("Card");
            Assert.Equal("CLUB 1 OF 2 : 7 Iron", Text(card, "Info"));
            Assert.Equal(ironCarry.ToString("F0"), Text(card, "Avg/Value"));
            Assert.Equal((ironCarry - wedgeCarry).ToString("F1"), Text(card, "GapPrev/Value"));
            // Shot rows other than the AVG row match the three best shots kept.
            Assert.Equal(3, card.GetComponentsInChildren<BagMappingResultsShotView>().Count(row => row.ShotNumber.text != "AVG"));

            // The Total toggle switches the distances to carry plus roll; the first club view, the
            // wedge, then shows its total.
            EngineHost.Click(results.Find("Total"));
            float wedgeTotal = Yards(kept.Skip(3), f => f.carry + f.roll);
            Assert.Equal(wedgeTotal.ToString("F0") + " yd", ChallengePlay.Texts(results.GetComponentInChildren<BagMappingResultsClubView>())[1]);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void WedgeMatrixAveragesEachSwingAndExportsThePdf()
        {
            Scenes.LoadImprovement(Rules.WedgeMatrix);
            // One club, three shots per swing and two kept.
            Scenes.ChooseImprovementSetup(new[] { "Sand Wedge" }, 3, 2, false);
            Assert.Contains("NEXT UP: CLUB 1 - SWING 1", ChallengePlay.Texts(Popup));
            var swings = new List<TFlightData[]>();
            // One speed per swing length. In each swing the third shot, 6 slower and aimed 9
            // degrees off, is the outlier to drop.
            foreach (var speed in new[] { 42f, 56f, 70f, 84f })
            {
                OnPopup("Proceed");
                // Checked once, on the second swing, to see the HUD name the swing length.
                if (speed == 56f) Assert.Equal(new[] { "CLUB 1 OF 1", "1/2 SWING" }, ChallengePlay.Texts(Game.UiHolder.WedgeMatrixHudView));
                swings.Add(new[] { Hit(speed, 30f, 0f, speed * 100f), Hit(speed + 2f, 29f, 1f, speed * 100f), Hit(speed - 6f, 30f, 9f, speed * 100f) });
            }

            Assert.True(Game.IsGameOver);
            // Each swing's shots are tagged 0 to 3 in the order the swings were played.
            Assert.Equal(new[] { 0, 1, 2, 3 }, swings.Select(s => s[0].swingLength));
            // Once the game is over, the store holds only the two kept shots of the last swing.
            Assert.Equal(swings[3].Take(2), CFlightDataStorage.instance.GetFlights());
            var results = Object.FindObjectOfType<WedgeMatrixResultsView>().transform;
            // Each cell is the mean carry of the two shots kept for a swing, in whole yards.
            var cells = swings.Select(s => Yards(s.Take(2), f => f.carry).ToString("F0")).ToArray();
            Assert.Equal(new[] { "Sand Wedge" }.Concat(cells), ChallengePlay.Texts(results.Find("Table/Row0")));
            // With a single club, only the first table row stays active.
            Assert.False(results.Find("Table/Row1").gameObject.activeSelf);

            EngineHost.Click(results.Find("Export"));
            // The export ends by opening the written PDF, so the test waits up to 5 seconds for a
            // URL and reads the file at its local path.
            Assert.True(EngineHost.RunUntil(() => EngineHost.OpenedUrls.Count > 0, 5f));
            var pdf = new iTextSharp.text.pdf.PdfReader(new Uri(EngineHost.OpenedUrls.Last()).LocalPath);
            Assert.Equal("Sand Wedge", pdf.AcroFields.GetField("ClubName0"));
            // Cell fields are named by swing and then club index; for example, Cell30 holds swing
            // 3 of club 0.
            Assert.Equal(cells, Enumerable.Range(0, 4).Select(j => pdf.AcroFields.GetField("Cell" + j + "0")));
            Assert.True(pdf.NumberOfPages > 1);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void GapsAreJudgedAgainstTheIntendedGapAndItsTolerance()
        {
            Scenes.LoadRange();
            // Three shots at carry minus 1, carry and carry plus 1, so each club averages exactly
            // the given carry.
            BagMappingPointSetup Club(string name, float carry)
            {
                var point = new BagMappingPointSetup { ClubName = name };
                foreach (var offset in new[] { -1f, 0f, 1f })
                    point.AddShot(new BagMappingShotData(new TFlightData { carry = carry + offset }, new Vector2(offset, carry + offset), new Vector2(offset, carry + offset)));
                return point;
            }
            // Worked numbers: averages of 120, 132 and 150 give gaps of 12 (wedge to 9 Iron) and
            // 18 (9 Iron to 8 Iron), averaging 15. With an intended gap of 12 and a tolerance of
            // 2, 12 is OK and 18 lies 6 outside.
            var data = new BagMappingGameData(new List<BagMappingPointSetup> { Club("9 Iron", 132f), Club("8 Iron", 150f), Club("Pitching Wedge", 120f) }, 12f, 2f, DateTime.Now);
            var view = BagMappingResultsView.Create();
            view.Init(data);
            view.Show(true);

            var results = view.transform;
            Assert.Equal("Pitching Wedge - 9 Iron: 12.0 yd", Text(results, "ClosestGap/Value"));
            Assert.Equal("9 Iron - 8 Iron: 18.0 yd", Text(results, "WidestGap/Value"));
            Assert.Equal("15.0 yd", Text(results, "AvgGap/Value"));
            var card = results.Find("Card");
            // The card opens on the 9 Iron, the first club given, which sits between the other two
            // and so has both gaps.
            Assert.Equal(new[] { "GAP TO NEXT CLUB", "18.0", "yd", "OUTSIDE TOLERANCE", "GAP TO PREVIOUS CLUB", "12.0", "yd", "OK" },
                ChallengePlay.Texts(card.Find("GapNext")).Concat(ChallengePlay.Texts(card.Find("GapPrev"))));
            // The first club view is the shortest club, the wedge: its gap to the next club is 12,
            // and it has no previous club, so that gap reads N/A.
            EngineHost.Click(results.GetComponentsInChildren<BagMappingResultsClubView>()[0]);
            Assert.Equal(new[] { "GAP TO NEXT CLUB", "12.0", "yd", "OK", "GAP TO PREVIOUS CLUB", "N/A" },
                ChallengePlay.Texts(card.Find("GapNext")).Concat(ChallengePlay.Texts(card.Find("GapPrev"))));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TrimmingDropsTheShotThatLandedFarthestFromTheGroup()
        {
            var bag = new BagMappingPointSetup();
            var positions = new[] { new Vector2(0f, 150f), new Vector2(2f, 152f), new Vector2(9f, 151f), new Vector2(-1f, 147f) };
            foreach (var position in positions)
                bag.AddShot(new BagMappingShotData(new TFlightData { carry = position.y }, position, position));
            // The third shot's sideways position of 9 is far outside the others' spread of -1 to
            // 2, while its carry sits inside theirs, so it is the one trimmed.
            Assert.Equal(positions[2], bag.GetRemotenessShot().CarryBallPosition);

            var wedge = new WedgeMatrixPointSetup();
            // Shots are added after one NextSwing, and the check on SwingTypes.OneQuarter below
            // expects none of them there.
            wedge.NextSwing();
            // The second shot carries 52 against 60 and 61, which makes it the remote one even
            // though its offline is small.
            var shots = new[] { new TFlightData { carry = 60f }, new TFlightData { carry = 52f, offline = 1f }, new TFlightData { carry = 61f, offline = -2f } };
            foreach (var shot in shots) wedge.AddShot(shot);
            Assert.Same(shots[1], wedge.GetRemotenessShot());
            Assert.Empty(wedge.GetShots(SwingTypes.OneQuarter));
        }

        [Fact]
        public void RedoShotRedoPointAndDeleteReplayTheirShots()
        {
            // Three shots with three kept, so nothing is trimmed and the counters map directly to
            // shots.
            BagMapping(new[] { "Driver", "3 Wood" }, 3, 3);
            var first = new[] { Hit(150f, 12f, 0f, 2500f), Hit(152f, 12f, 0f, 2500f), Hit(149f, 12f, 0f, 2600f) };
            // RedoShot removes the last flight from the store and puts the counter back to shot 3.
            OnPopup("RedoShot");
            Assert.DoesNotContain(first[2], CFlightDataStorage.instance.GetFlights());
            Assert.Equal(new[] { "CLUB 1 OF 2: Driver", "SHOT 3 OF 3" }, Info.Take(2));
            Hit(151f, 12f, 0f, 2500f);
            // RedoPoint clears every shot of the current club and restarts its count.
            OnPopup("RedoPoint");
            Assert.Empty(CFlightDataStorage.instance.GetFlights());
            Assert.Equal(new[] { "CLUB 1 OF 2: Driver", "SHOT 1 OF 3" }, Info.Take(2));
            foreach (var speed in new[] { 150f, 151f, 152f }) Hit(speed, 12f, 0f, 2500f);
            OnPopup("Proceed");

            var wood = Hit(140f, 13f, 0f, 3000f);
            // After a shot in the middle of a point, the info panel also offers delete and replay.
            Assert.Equal(new[] { "CLUB 2 OF 2: 3 Wood", "SHOT 1 OF 3", "DELETE SHOT", "REPLAY SHOT" }, Info);
            Assert.True(EngineHost.Click(Object.FindObjectOfType<BagMappingPointInfoView>().transform.Find("Delete")));
            Assert.DoesNotContain(wood, CFlightDataStorage.instance.GetFlights());
            Assert.Equal(new[] { "CLUB 2 OF 2: 3 Wood", "SHOT 1 OF 3" }, Info);
            foreach (var speed in new[] { 140f, 141f, 142f }) Hit(speed, 13f, 0f, 3000f);
            Assert.True(Game.IsGameOver);
            // Three driver shots and three wood shots, with all of them kept.
            Assert.Equal(6, CFlightDataStorage.instance.ShotsCount);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheSetupIsSavedAndReadBackAndTheHandNeedsTheLicence()
        {
            BagMapping(new[] { "5 Iron", "7 Iron", "9 Iron" }, 4, 2, lefty: true);
            // Left-handed was chosen in the setup, yet the game settings stay right-handed.
            Assert.False(Game.UiHolder.GameSettings.IsHandnessLefty);

            // Reloading the game shows the setup saved from the last run, with the left-handed
            // toggle off.
            Scenes.LoadImprovement(Rules.BagMapping);
            var setup = Object.FindObjectOfType<BagMappingSetupView>().transform;
            Assert.Equal(new[] { "BAG MAPPING SETUP", "CLUBS", "3", "5 Iron", "7 Iron", "9 Iron", "SHOTS PER CLUB", "4", "BEST SHOTS KEPT", "2",
                "INTENDED GAP (YDS)", "15", "GAP TOLERANCE (YDS)", "4", "LEFT HANDED", "START" }, ChallengePlay.Texts(setup));
            Assert.False(setup.Find("Lefty").GetComponent<Toggle>().isOn);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheSetupReopenedInTheGameChangesOnlyTheClubsNotPlayedYet()
        {
            BagMapping(new[] { "Driver", "3 Wood" }, 2, 2);
            Hit(150f, 12f, 0f, 2500f);
            // Opening the setup from the HUD during play turns the start button into APPLY and
            // locks the played club slot and the shot count.
            Assert.True(EngineHost.Click(Game.UiHolder.BagMappingHudView.transform.Find("Settings")));
            var setup = Object.FindObjectOfType<BagMappingSetupView>().transform;
            Assert.Equal("APPLY", Text(setup, "Start"));
            Assert.False(setup.Find("Clubs/Slot1").GetComponent<Dropdown>().interactable);
            Assert.False(setup.Find("Shots").GetComponent<Slider>().interactable);
            // Only the club not yet played can change; the point under way stays on the Driver.
            Assert.True(EngineHost.SelectOption(setup.Find("Clubs/Slot2").GetComponent<Dropdown>(), "5 Wood"));
            Scenes.ClickOn(setup, "Start");

            Assert.False(setup.gameObject.activeSelf);
            Assert.Equal("CLUB 1 OF 2: Driver", Info[0]);
            Hit(151f, 12f, 0f, 2500f);
            // The popup that announces the next club names the replacement.
            Assert.Contains("5 Wood", ChallengePlay.Texts(Popup));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ASignedInSessionIsStoredAndReadBackAsItsResults()
        {
            LoginManager.SetSignedInUser(new User(7));
            BagMapping(new[] { "7 Iron", "Pitching Wedge" }, 3, 2);
            foreach (var speed in new[] { 118f, 120f, 100f }) Hit(speed, 17f, 0f, 6800f);
            OnPopup("Proceed");
            foreach (var speed in new[] { 98f, 100f, 99f }) Hit(speed, 24f, speed == 99f ? 12f : 0f, 8800f);
            Assert.True(Game.IsGameOver);

            var activity = SessionAndActivityManager.Instance.CurrentActivity;
            // The gap settings are stored as escaped JSON with string values.
            Assert.Equal("{\\\"IntendedGap\\\":\\\"15\\\",\\\"GapTolerance\\\":\\\"4\\\"}", activity.AdditionalData);
            // History is looked up by the activity's id and start time.
            var history = DatabaseManager.GetHistoryBagMapping(activity.Id, activity.StartTime);
            Assert.Equal(new[] { "7 Iron", "Pitching Wedge" }, history.Points.Select(p => p.ClubName));
            Assert.Equal(new[] { 2, 2 }, history.Points.Select(p => p.Shots.Count));
            Assert.Equal((15f, 4f), (history.IntendedGap, history.GapTolerance));
            var kept = CFlightDataStorage.instance.GetFlights();
            // Stored carries are compared within 0.01 yards rather than exactly.
            Assert.Equal(kept.Select(f => f.carry), history.Points.SelectMany(p => p.Shots).Select(s => s.ShotFlightData.carry), new Comparer());
            var shown = ChallengePlay.Texts(Object.FindObjectOfType<BagMappingResultsView>().transform.Find("AvgGap"));

            EngineHost.LoadScene(Scenes.MainMenu);
            EngineHost.RunFrames(2);
            var view = Object.FindObjectOfType<SessionHistoryView>();
            EngineHost.Click(GameObject.Find("MainCanvas/PastSessionsButton"));
            // The history view shows a loader while sessions load; the test waits until it hides
            // before switching to the improvement list.
            Assert.True(WaitFor(() => !EngineHost.Get<GameObject>(view, "_loader").activeSelf));
            EngineHost.Click(EngineHost.Get<Toggle>(view, "_gameImprovementToggle"));
            Assert.True(WaitFor(() => view.GetComponentsInChildren<SessionHistoryItem>().Any()));
            EngineHost.Click(view.GetComponentInChildren<SessionHistoryItem>().transform.Find("BAGMAPPING"));
            var results = view.GetComponentInChildren<BagMappingResultsView>();
            Assert.Equal(shown, ChallengePlay.Texts(results.transform.Find("AvgGap")));
            // One interactable club view for each played club.
            Assert.Equal(2, results.GetComponentsInChildren<BagMappingResultsClubView>().Count(c => c.GetComponent<Toggle>().interactable));
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>Stored distances are kept to a hundredth of a yard.</summary>
        private class Comparer : IEqualityComparer<float>
        {
            /// <summary>
            /// Distances within a hundredth count as equal; the constant hash lets any two values
            /// reach this check.
            /// </summary>
            public bool Equals(float a, float b) => Math.Abs(a - b) < 0.01f;
            public int GetHashCode(float value) => 0;
        }

        [Fact]
        public void TheExitPanelRepeatsTheSameSetupOrStartsANewOne()
        {
            BagMapping(new[] { "Driver" }, 1, 1);
            Hit(150f, 12f, 0f, 2500f);
            Assert.True(Game.IsGameOver);
            var results = Object.FindObjectOfType<BagMappingResultsView>();
            // A single club has no gap, so the average gap reads 0.0.
            Assert.Equal("0.0 yd", Text(results.transform, "AvgGap/Value"));
            Assert.True(EngineHost.Click(results.transform.Find("Close")));
            var exit = Game.UiHolder.GameExitPanel;
            Assert.Equal(new[] { "NEW BAG MAPPING", "REPEAT BAG MAPPING", "EXIT" }, ChallengePlay.Texts(exit));

            // Repeating keeps the setup, empties the flight store, hides the results and starts
            // again at the first club's popup.
            Assert.True(EngineHost.Click(exit.transform.Find("_repeatGameButton")));
            Assert.True(EngineHost.RunUntil(() => Popup != null));
            Assert.Contains("NEXT UP: CLUB 1 OF 1", ChallengePlay.Texts(Popup));
            Assert.False(results.gameObject.activeSelf);
            Assert.Equal(0, CFlightDataStorage.instance.ShotsCount);
            OnPopup("Proceed");
            Hit(151f, 12f, 0f, 2500f);
            // The same results view is shown again rather than a new one.
            Assert.True(Game.IsGameOver && results.gameObject.activeSelf);

            EngineHost.Click(results.transform.Find("Close"));
            // A new game goes back to the setup screen instead of replaying.
            EngineHost.Click(exit.transform.Find("_newGameButton"));
            EngineHost.RunFrames(3);
            Assert.Contains("BAG MAPPING SETUP", EngineHost.ScreenTexts());
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
