/*
 * Plays the challenge modes through the engine: the setup wizard, closest to pin, long drive,
 * target rings, turn order, and results stored for a signed-in player across repeats. It also
 * checks the score card's ranking directly. Hit injects a test shot through the security wrapper
 * service, runs the engine until the game wants the next shot or is over with results shown, and
 * returns the latest flight from CFlightDataStorage. Expected tile texts are derived from those
 * flights (ground distance to the pin, or carry plus roll) and compared with the results screen's
 * ShotItemView and RankItemView texts. Dispose signs out and closes the session activity before
 * base cleanup.
 */
using System.Collections.Generic;
using System.Linq;
using DalviRelWrapper;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Rules = CGameManager.GAME_RULES_TYPE;

namespace Game.Tests
{
    /// <summary>The challenges: setup wizard (JOBS #16), closest to pin (#17), long drive (#18), target practice (#19)
    /// and the results with the exit panel's new, repeat and exit (#20).</summary>
    public class ChallengeTests : EngineTest
    {
        private static CGameManager Game => CGameManager.instance;

        /// <summary>
        /// Passing true includes inactive objects, so the results view can be found even while it
        /// is hidden.
        /// </summary>
        private static ChallengeLeaderboard Results => Object.FindObjectOfType<ChallengeLeaderboard>(true);

        /// <summary>A test shot from the launch monitor, played until the game awaits the next one or is over.</summary>
        private static TFlightData Hit(float speed, float launchAngle, float direction, float backSpin, float sideSpin = 0f)
        {
            // MakeTestShot is called through the IDalviRelSW interface.
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = speed, launchAngle = launchAngle, horizontalAngle = direction },
                new RIPESpinParamsType { backSpin = backSpin, sideSpin = sideSpin }, new RIPEFlightParamsType());
            // Game over alone isn't enough: the results view must also be active before the tile
            // helpers can read it.
            Assert.True(EngineHost.RunUntil(() => Game.IsReadyForShot || Game.IsGameOver && Results.IsActive));
            return CFlightDataStorage.instance.GetMostRecentFlight();
        }

        /// <summary>The score of each round's tile on the results screen (with the TOTAL tile for points).</summary>
        private static string[] Tiles()
            => Results.GetComponentsInChildren<ShotItemView>().Select(t => EngineHost.Get<Text>(t, "_shotScoreTxt").text).ToArray();

        /// <summary>
        /// Returns the shot numbers of the tiles whose best-shot highlight is on.
        /// </summary>
        private static string[] BestTiles()
            => Results.GetComponentsInChildren<ShotItemView>().Where(t => EngineHost.Get<GameObject>(t, "_bestShotHighlightGo").activeSelf)
                .Select(t => EngineHost.Get<Text>(t, "_shotNumberTxt").text).ToArray();

        /// <summary>
        /// index + 1 skips the first RankItemView, which is not a ranked row: two results produce
        /// three views.
        /// </summary>
        private static string[] RankRow(int index)
            => ChallengePlay.Texts(Results.GetComponentsInChildren<RankItemView>()[index + 1]);

        private static float YardsFromPin(TFlightData flight)
        {
            // Only x and z count, so height doesn't matter, and metres are converted to yards. For
            // example, a ball resting 10 m from the pin is about 10.94 yards away.
            Vector3 rest = flight.trajectory.Last().location, pin = Object.FindObjectOfType<PinManager>().transform.position;
            return new Vector2(rest.x - pin.x, rest.z - pin.z).magnitude * 1.09361f;
        }

        /// <summary>How far the camera is from the ball as each shot's watch ends.</summary>
        private static List<float> CameraToBallAtEachShotEnd()
        {
            var distances = new List<float>();
            // The handler stays subscribed for the rest of the game, so the list grows by one
            // distance each time a shot ends.
            Game.OnShotEnded += () => distances.Add(Vector3.Distance(Camera.main.transform.position, CSimulationManager.instance.ball.transform.position));
            return distances;
        }

        private static void CloseResultsAndChoose(string button)
        {
            // Closing the results opens the exit panel, whose child button then chooses what
            // happens next. Two frames let that choice take effect.
            Assert.True(EngineHost.Click(EngineHost.Get<Button>(Results, "_closeBtn")));
            Assert.True(Game.UiHolder.GameExitPanel.IsActive);
            Assert.True(EngineHost.Click(Game.UiHolder.GameExitPanel.transform.Find(button)));
            EngineHost.RunFrames(2);
        }

        public override void Dispose()
        {
            LoginManager.SetSignedInUser(null);
            SessionAndActivityManager.Instance.CloseActivity();
            base.Dispose();
        }

        [Fact]
        public void WizardChoicesReachTheGame()
        {
            // A stored left-hander, switched to right after a visit of the handedness page.
            PlayerPrefsX.SetBool("OfflineModeIsLefty", true);
            Scenes.LoadChallenge(Rules.ClosestToPin);
            var wizard = Object.FindObjectOfType<UIOptions>().transform.Find("Anchors");
            Assert.Contains("CLOSEST TO PIN", ChallengePlay.Texts(wizard));
            // With three players chosen, only the first three handedness rows are shown.
            Scenes.ClickOn(wizard, "PlayerSelect/MultiPlayer");
            Scenes.ClickOn(wizard, "Buttons/Next");
            Assert.True(wizard.Find("NumberOfPlayers").gameObject.activeSelf);
            Scenes.ClickOn(wizard, "NumberOfPlayers/3");
            Scenes.ClickOn(wizard, "Buttons/Next");
            Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(1, 6).Select(i => wizard.Find("Handedness/Player" + i).gameObject.activeSelf));
            // Going on to the settings page and back again returns to handedness before the
            // switches are used.
            Scenes.ClickOn(wizard, "Buttons/Next");
            Scenes.ClickOn(wizard, "Buttons/Back");
            EngineHost.Click(wizard.Find("Handedness/Player1/Switch"));
            EngineHost.Click(wizard.Find("Handedness/Player2/Switch"));
            Scenes.ClickOn(wizard, "Buttons/Next");
            var settings = wizard.Find("ClosestToPinMP");
            EngineHost.Click(settings.Find("Rounds"));
            settings.Find("Distance").GetComponent<DistanceSlider>().value = 120;
            Scenes.ClickOn(wizard, "Buttons/Start");
            Assert.True(EngineHost.RunUntil(() => Game.IsReadyForShot));

            Assert.False(wizard.gameObject.activeSelf);
            // The wizard's distance of 120 yards must become the tee-to-pin distance in metres
            // (120 × 0.9144), checked to 2 decimal places.
            Assert.Equal(120f * 0.9144f, Vector3.Distance(CSimulationManager.instance.tee.position, Object.FindObjectOfType<PinManager>().transform.position), 2);
            Assert.Equal(new[] { "Player1", "Player2", "Player3" }, CGameScoreCard.instance.RankedPlayers.Select(p => p.playerName));
            Assert.Equal(18u, CGameScoreCard.instance.entries);
            Assert.False(Game.UiHolder.GameSettings.IsHandnessLefty);
            Hit(80f, 17f, 0f, 6500f);
            EngineHost.RunFrames(5);
            // After the first shot the next player is up, and the handedness setting follows that
            // player.
            Assert.True(Game.UiHolder.GameSettings.IsHandnessLefty);
            Assert.Contains("Player2", EngineHost.ScreenTexts());
            Assert.Contains("Round 1", EngineHost.ScreenTexts());
            // The announcement fades in while the next-up timer counts, then out; a new one during the fade-out stays.
            var announcement = NextPlayerPopUp.instance.transform.GetChild(0).GetComponent<CanvasGroup>();
            // After 0.75 s the announcement has fully faded in, and it must fade within 3 s.
            EngineHost.RunSeconds(0.75f);
            Assert.True(announcement.alpha > 0.9f);
            Assert.True(EngineHost.RunUntil(() => announcement.alpha < 0.9f, 3f));
            // A new announcement started while the old one fades out must be fully visible one
            // second later.
            NextPlayerPopUp.instance.SetPlayerFade("Round 2", "Player1");
            EngineHost.RunSeconds(1f);
            Assert.True(announcement.gameObject.activeSelf && announcement.alpha > 0.9f);

            // Repeat restarts with Player1 up, and the handedness goes back to right.
            Game.RequestExitGame(Game.UiHolder.GameExitPanel);
            Assert.True(EngineHost.Click(Game.UiHolder.GameExitPanel.transform.Find("_repeatGameButton")));
            EngineHost.RunFrames(3);
            Assert.True(Game.IsReadyForShot);
            Assert.Equal("Player1", EngineHost.Get<Text>(Object.FindObjectOfType<RoundsAndTurnsView>(), "_playerNameTxt").text);
            Assert.False(Game.UiHolder.GameSettings.IsHandnessLefty);

            // Practice has only the player-select page: its start starts the game.
            Scenes.LoadRange();
            var practice = UIOptions.Create();
            practice.InitialSetUp();
            EngineHost.RunFrame();
            Scenes.ClickOn(practice.transform.Find("Anchors"), "PlayerSelect/SinglePlayer");
            Scenes.ClickOn(practice.transform.Find("Anchors"), "Buttons/Start");
            // The practice game must become ready to start within one second.
            Assert.True(EngineHost.RunUntil(() => practice.isReadyForGameStart, 1f));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ClosestToPinScoresEachRoundInFeetAndInchesFromThePin()
        {
            PlayerPrefsX.SetBool("OfflineModeIsLefty", true);
            Scenes.LoadChallenge(Rules.ClosestToPin);
            // One player on a 150-yard hole; the results title shows that distance.
            Scenes.ChooseChallengeSettings(1, false, 150, 1);
            // The stored left-hander plays left.
            Assert.True(Game.UiHolder.GameSettings.IsHandnessLefty);
            var camera = CameraToBallAtEachShotEnd();
            var flights = new[] { Hit(100f, 17f, 0f, 6500f), Hit(101f, 17f, 2f, 6500f, 150f), Hit(104f, 17f, -1f, 6500f, -100f) };

            Assert.True(Game.IsGameOver);
            // Yards are converted to whole inches by truncation, and each tile shows feet and
            // inches. For example, 2.5 yd gives 90 in, shown as 7'6".
            var inches = flights.Select(f => (int)(YardsFromPin(f) * 36f)).ToArray();
            Assert.Equal(inches.Select(i => i / 12 + "'" + i % 12 + "\""), Tiles());
            // The best tile is the shot with the fewest inches, numbered from 1.
            Assert.Equal(new[] { "SHOT " + (System.Array.IndexOf(inches, inches.Min()) + 1) }, BestTiles());
            Assert.Contains("FINAL RESULTS - 150 yd", ChallengePlay.Texts(Results));
            // The camera must be 5 to 15 units from the ball each time a shot's watch ends.
            Assert.All(camera, d => Assert.InRange(d, 5f, 15f));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void LongDriveScoresCarryAndRollInsideTheFairwayAndOutsideIsOutOfBounds()
        {
            Scenes.LoadChallenge(Rules.LongDrive);
            Scenes.ChooseChallengeSettings(1, false, 0, 2);
            var camera = CameraToBallAtEachShotEnd();
            var straight = Hit(150f, 12f, 0f, 2500f);
            var fade = Hit(150f, 12f, 3f, 2500f, 300f);
            var wide = Hit(150f, 12f, 8f, 2500f, 600f);

            // Offline is converted to metres: the faded shot lands 20 to 30 m off the line and the
            // wide one 40 to 200 m off it, outside the fairway.
            Assert.InRange(fade.offline * 0.9144f, 20f, 30f);
            Assert.InRange(wide.offline * 0.9144f, 40f, 200f);
            // Carry and roll are rounded separately before adding. For example, 240.6 + 20.6 gives
            // 241 + 21 = 262, not 261.
            int Total(TFlightData f) => Mathf.RoundToInt(f.carry) + Mathf.RoundToInt(f.roll);
            Assert.Equal(new[] { Total(straight).ToString(), Total(fade).ToString(), "OB" }, Tiles());
            // The straight shot is the longest in the fairway, so it is the only best tile.
            Assert.Equal(new[] { "SHOT 1" }, BestTiles());
            Assert.True(Object.FindObjectOfType<LongDriveMarkupView>().transform.Find("75").gameObject.activeSelf);
            Assert.All(camera, d => Assert.InRange(d, 5f, 20f));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TargetRingsScoreHundredFiftyTwentyFiveOrNothing()
        {
            Scenes.LoadChallenge(Rules.Bullseye);
            Scenes.ChooseChallengeSettings(1, true, 120, 1);
            var flights = new[] { Hit(86f, 22f, 0f, 8000f), Hit(80f, 22f, 5f, 8000f), Hit(99f, 22f, 0f, 8000f), Hit(110f, 22f, 0f, 8000f),
                Hit(87f, 22f, 1f, 8000f), Hit(84f, 22f, -6f, 8000f) };

            var yards = flights.Select(YardsFromPin).ToArray();
            // Shot distances are checked against rings that are fractions of 30 yards, using the
            // factors shown. Anything beyond 30 yards scores nothing.
            Assert.All(new[] { 0, 4 }, i => Assert.True(yards[i] < 30f * 0.337524f));
            Assert.All(new[] { 1, 5 }, i => Assert.InRange(yards[i], 30f * 0.337524f, 30f * 0.668431f));
            Assert.InRange(yards[2], 30f * 0.668431f, 30f);
            Assert.True(yards[3] > 30f);
            // Each ring's points, followed by the TOTAL tile: 100 + 50 + 25 + 0 + 100 + 50 = 325.
            Assert.Equal(new[] { "100", "50", "25", "0", "100", "50", "325" }, Tiles());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TurnsAlternateRoundByRoundAndTheLongestDriverWins()
        {
            Scenes.LoadChallenge(Rules.LongDrive);
            Scenes.ChooseChallengeSettings(2, false, 0, 1);
            var rounds = Object.FindObjectOfType<RoundsAndTurnsView>();
            var turns = new List<string>();
            var speeds = new[] { 140f, 150f, 145f, 160f, 135f, 150f };
            foreach (var speed in speeds)
            {
                // Two frames let the view show the player who is up now before it is read.
                EngineHost.RunFrames(2);
                turns.Add(EngineHost.Get<Text>(rounds, "_playerNameTxt").text + " " + EngineHost.Get<Text>(rounds, "_shotNumberTxt").text);
                Assert.False(Game.IsGameOver);
                Hit(speed, 12f, 0f, 2500f);
            }

            // Players alternate within each round, and the shot number advances only after both
            // have played.
            Assert.Equal(new[] { "Player1 SHOT 1", "Player2 SHOT 1", "Player1 SHOT 2", "Player2 SHOT 2", "Player1 SHOT 3", "Player2 SHOT 3" }, turns);
            Assert.True(Game.IsGameOver);
            // Player2's drives (150, 160, 150) beat Player1's (140, 145, 135) shot for shot, so
            // Player2 ranks first.
            Assert.Contains("WINNER PLAYER2", ChallengePlay.Texts(Results));
            Assert.Equal("Player2", RankRow(0)[2]);
            Assert.Equal("Player1", RankRow(1)[2]);
            // Each player's ball marker shows that player's number.
            Assert.Equal(new[] { "1", "2" }, Object.FindObjectsOfType<BallMarkerUGUI>().Select(m => EngineHost.Get<Text>(m, "_numberText").text).OrderBy(n => n));

            CloseResultsAndChoose("_exitButton");
            EngineHost.RunFrames(2);
            Assert.Equal(Scenes.MainMenu, EngineHost.ActiveSceneName);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ASignedInPlayersScoresAreStoredAndRankedAgainstTheRepeatedChallenge()
        {
            // A signed-in user lets the game store each run's best score under Id 7.
            LoginManager.SetSignedInUser(new User(7) { FirstName = "Ann", LastName = "Lee" });
            Scenes.LoadChallenge(Rules.ClosestToPin);
            Scenes.ChooseChallengeSettings(1, false, 150, 1);
            var first = new[] { Hit(110f, 17f, 0f, 6500f), Hit(100f, 17f, 0f, 6500f), Hit(104f, 17f, 0f, 6500f) }.Min(YardsFromPin);
            string firstBest = CGameScoreCard.GetFormattedScore(first, CGameScoreCard.POINTS_TYPE.INCHES);
            // Column 3 of a rank row is the best score, formatted in inches.
            Assert.Equal(firstBest, RankRow(0)[3]);

            CloseResultsAndChoose("_repeatGameButton");
            Assert.False(Game.IsGameOver);
            Assert.False(Results.IsActive);
            var second = new[] { Hit(95f, 17f, 0f, 6500f), Hit(106f, 17f, 0f, 6500f), Hit(96f, 17f, 0f, 6500f) }.Min(YardsFromPin);
            string secondBest = CGameScoreCard.GetFormattedScore(second, CGameScoreCard.POINTS_TYPE.INCHES);

            var today = System.DateTime.Now;
            string date = today.Month + "/" + today.Day + "/" + today.Year;
            // The repeat's best is farther from the pin, so the first run ranks first.
            Assert.True(second > first);
            Assert.Equal(new[] { "1", date, "150 yd", firstBest }, RankRow(0));
            // The current run's row carries "YOUR BEST" even though it ranks second. Dates are
            // month/day/year without padding.
            Assert.Equal(new[] { "2", date, "150 yd", secondBest, "YOUR BEST" }, RankRow(1));
            Assert.Equal(3, Results.GetComponentsInChildren<RankItemView>().Length);

            CloseResultsAndChoose("_newGameButton");
            Assert.Equal(Scenes.Range, EngineHost.ActiveSceneName);
            // New game loads the range scene with the wizard back on its player-select page.
            Assert.True(Object.FindObjectOfType<UIOptions>().transform.Find("Anchors/PlayerSelect").gameObject.activeInHierarchy);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheScoreCardRanksClosestFirstLongestFirstOrByTotalPoints()
        {
            var players = new List<PLAYER> { new PLAYER { playerName = "A" }, new PLAYER { playerName = "B" }, new PLAYER { playerName = "C" } };
            var card = new CGameScoreCard();
            string[] Places(System.Func<uint, string> name) => new uint[] { 1, 2, 3 }.Select(name).ToArray();

            // Scores are added by round, player index and value. Ascending order puts the closest
            // first.
            card.SetUp(2, players, CGameScoreCard.POINTS_TYPE.INCHES, 150f);
            card.AddTrackSheetScore(0, 0u, 3f);
            card.AddTrackSheetScore(0, 1u, 1.5f);
            card.AddTrackSheetScore(1, 0u, 0.5f);
            card.CreateFinalResultsByScore(CGameScoreCard.SORT_DIRECTION.ASCENDING, CGameScoreCard.POINTS_TYPE.INCHES);
            // The leaderboard places follow the three recorded scores in order, including A's
            // second score of 3.
            Assert.Equal(new[] { 0.5f, 1.5f, 3f }, new uint[] { 1, 2, 3 }.Select(card.GetPlayerScoreAtLeaderboardPlace));
            Assert.Equal(new[] { "A", "B", "C" }, Places(card.GetPlayerNameByWinningRank));
            // Rank 4 does not exist and yields "OutOfBounds"; place 6 yields -1.
            Assert.Equal("OutOfBounds", card.GetPlayerNameByWinningRank(4));
            // A's best is the lower of its two scores, since lower is better in inches.
            Assert.Equal(0.5f, card.GetHighestScoreByPlayer("A"));
            Assert.Equal(-1f, card.GetPlayerScoreAtLeaderboardPlace(6));

            card.SetUp(1, players, CGameScoreCard.POINTS_TYPE.YARDS, 0f);
            // This overload adds scores by player name instead of index. A drive of 0 yards still
            // ranks, last in descending order.
            card.AddTrackSheetScore(0, "A", 250f);
            card.AddTrackSheetScore(0, "B", 0f);
            card.AddTrackSheetScore(0, "C", 262f);
            card.CreateFinalResultsByScore(CGameScoreCard.SORT_DIRECTION.DESCENDING, CGameScoreCard.POINTS_TYPE.YARDS);
            Assert.Equal(new[] { "C", "A", "B" }, Places(card.GetPlayerNameAtLeaderboardPlace));
            Assert.Equal(0f, card.GetHighestScoreByPlayer("B"));

            card.SetUp(2, players, CGameScoreCard.POINTS_TYPE.POINTS, 120f);
            // Points are summed per player: A 100, B 50 + 100 = 150, C 25 + 25 = 50. Descending
            // order of those totals gives B, A, C.
            foreach (var (round, player, points) in new[] { (0u, 0u, 100f), (0u, 1u, 50f), (0u, 2u, 25f), (1u, 1u, 100f), (1u, 2u, 25f) })
                card.AddTrackSheetScore(round, player, points);
            card.CreateFinalResultsByScore(CGameScoreCard.SORT_DIRECTION.DESCENDING, CGameScoreCard.POINTS_TYPE.POINTS);
            Assert.Equal(new[] { "B", "A", "C" }, Places(card.GetPlayerNameByWinningRank));
            Assert.Equal(150f, card.GetHighestScoreByPlayer("B"));
            // 1.04 yards is 37.44 inches, truncated to 37, which is shown as 3 feet 1 inch.
            Assert.Equal("3'1\"", CGameScoreCard.GetFormattedScoreWithUnits(1.04f, CGameScoreCard.POINTS_TYPE.INCHES));
        }
    }
}
