/*
 * Checks what the local database and the session store keep for a signed-in user, and what they
 * return afterwards, without loading a scene. The constructor spawns only the dispatcher, flight
 * storage and game manager, sets practice rules and signs in user 7; guests get nothing saved.
 * Shots go in through CGameManager.StoreShot and come back through DatabaseManager queries,
 * several after SynchronizationManager.Reset so they are read from the file rather than from
 * memory. PlayChallenge and PlayPracticeArea write activities, shots and scores in the shape the
 * games write them, and the readers are tested against that shape.
 */
using System;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;
using Rules = CGameManager.GAME_RULES_TYPE;

namespace Game.Tests
{
    /// <summary>The local database and the session store (JOBS #29, and the saving that #9 and #13-26 rest on).</summary>
    public class DataTests : EngineTest
    {
        private readonly CGameManager _game;
        private readonly CFlightDataStorage _storage;

        public DataTests()
        {
            EngineHost.Spawn<UnityMainThreadDispatcher>();
            _storage = EngineHost.Spawn<CFlightDataStorage>();
            _game = EngineHost.Spawn<CGameManager>();
            // Practice rules make stored shots go into a practice activity, which
            // History(Rules.Practice) then reads.
            _game.currentGameType = Rules.Practice;
            LoginManager.SetSignedInUser(new User(7));
        }

        public override void Dispose()
        {
            // Signs out and resets synchronisation, so no user or pending data is left for the
            // next test.
            LoginManager.SetSignedInUser(null);
            SynchronizationManager.Reset();
            base.Dispose();
        }

        [Fact]
        public void SignedInShotsSurviveARestartOfTheStoreAndComeBackAsFlightData()
        {
            // A carry of 150.4 is not a whole number, so the read-back shows the carry is stored
            // without rounding.
            var first = Flight("7I", 150.4f);
            _game.StoreShot(first);
            _game.StoreShot(Flight("PW", 110f));
            // Signing out drops everything the store holds in memory; what comes back is read from the file.
            SynchronizationManager.Reset();
            // The database file sits under the test's DataPath.
            Assert.True(File.Exists(Path.Combine(DataPath, "LocalDatabase.db")));

            var session = Assert.Single(History(Rules.Practice));
            // Sorted here so the check does not depend on the order ClubsUsed returns.
            Assert.Equal(new[] { "7I", "PW" }, session.ClubsUsed.OrderBy(c => c));
            var flights = DatabaseManager.GetHistoryShotsAsFlightData(session.MainActivityId).ToList();
            // StoreShot assigns the shot ids: the second shot gets the first one's id plus one,
            // and they come back in that order.
            Assert.Equal(new[] { first.esnShotId, first.esnShotId + 1 }, flights.Select(f => f.esnShotId));
            Assert.Equal(150.4f, flights[0].carry);
            Assert.Equal(first.totalSpeedMPH, flights[0].totalSpeedMPH);
            // Flight sets isLefty to true, so a false read-back would show the flag was lost.
            Assert.True(flights[0].isLefty);
            Assert.Equal("PW", flights[1].clubName);
        }

        [Fact]
        public void ADeletedFlightMarksItsStoredShotDeleted()
        {
            var kept = Flight("7I", 150f);
            var deleted = Flight("7I", 90f);
            _game.StoreShot(kept);
            _game.StoreShot(deleted);
            // Only the flight to delete is put in storage; the kept shot exists only in the
            // database.
            _storage.AddFlight(deleted);
            var raised = 0;
            // Counts the event, so the test can show that one delete raises it exactly once.
            SessionAndActivityManager.Instance.OnShotWasDeleted += () => raised++;

            _storage.DeleteFlight(deleted);

            Assert.Equal(1, raised);
            // The second stored shot is marked deleted in the current activity, and the history
            // query then leaves it out.
            Assert.True(SessionAndActivityManager.Instance.CurrentActivity.Shots[1].IsDeleted);
            var session = Assert.Single(History(Rules.Practice));
            Assert.Equal(new[] { kept.esnShotId }, DatabaseManager.GetHistoryShotsAsFlightData(session.MainActivityId).Select(f => f.esnShotId));
        }

        [Fact]
        public void TopScoresAreOrderedAsEachChallengeRanks()
        {
            // Each challenge stores one unscored shot, then one scored shot per value. The
            // closest-to-pin runs score 30 and 12, then 8 and 20.
            var closest = PlayChallenge(Rules.ClosestToPin, 30f, 12f);
            PlayChallenge(Rules.ClosestToPin, 8f, 20f);
            PlayChallenge(Rules.LongDrive, 250f, 280f);
            PlayChallenge(Rules.LongDrive, 300f, 0f);
            PlayChallenge(Rules.Bullseye, 100f, 50f);
            PlayChallenge(Rules.Bullseye, 25f, 0f);
            var multiPlayer = PlayChallenge(Rules.ClosestToPin);

            // ChallengeLeaderboard's flags: history asks "ascending" for closest to pin, the game's end asks
            // "descending" for the others.
            Assert.Equal(new[] { 8f, 12f }, DatabaseManager.GetChallengeTopScores(Activity.ChallengesSubType.ClosestToPin, 8,
                DatabaseManager.QueryAggregateFunc.Min, true).Select(s => s.Score));
            // Min takes each challenge's best shot, 12 from the first run and 8 from the second,
            // and the list comes back as 8 then 12.
            Assert.Equal(new[] { 8f, 12f }, DatabaseManager.GetTopScores(Activity.ChallengesSubType.ClosestToPin, 8,
                DatabaseManager.QueryAggregateFunc.Min, false).Select(s => s.highScore));
            // Max takes the runs' best drives, 280 and 300, listed as 300 then 280.
            Assert.Equal(new[] { 300f, 280f }, DatabaseManager.GetTopScores(Activity.ChallengesSubType.LongestDrive, 8,
                DatabaseManager.QueryAggregateFunc.Max, true).Select(s => s.highScore));
            // Sum adds a bullseye run's scores: 100 + 50 = 150 against 25 + 0 = 25, and a limit of
            // one keeps only 150.
            Assert.Equal(new[] { 150f }, DatabaseManager.GetChallengeTopScores(Activity.ChallengesSubType.TargetPractice, 1,
                DatabaseManager.QueryAggregateFunc.Sum, false).Select(s => s.Score));

            // The history lists only the scored shots, in play order, with the start time as its
            // string.
            var history = DatabaseManager.GetChallengeHistory(closest.Id, Activity.ChallengesSubType.ClosestToPin);
            Assert.Equal(new[] { 30f, 12f }, history.AllShotScores);
            Assert.Equal(closest.StartTime.ToString(), history.ChallengeStartTime);
            Assert.True(DatabaseManager.DoesChallengeHaveLeaderboard(closest.Id));
            // The multi-player run stored no scored shots and has no leaderboard.
            Assert.False(DatabaseManager.DoesChallengeHaveLeaderboard(multiPlayer.Id));
            // History lists every challenge type, newest first: the multi-player closest-to-pin
            // run, then the bullseye, long-drive and single-player closest-to-pin pairs.
            Assert.Equal(new[] { Rules.ClosestToPin, Rules.Bullseye, Rules.Bullseye, Rules.LongDrive, Rules.LongDrive, Rules.ClosestToPin, Rules.ClosestToPin },
                History(Rules.ClosestToPin).Select(h => h.ActivityType));
        }

        [Fact]
        public void PracticeAreaSubActivitiesAreReadAsTheGameTypesWriteThem()
        {
            // A driver shot goes into the main activity before any sub-activity, so the session
            // has a shot of its own.
            _game.StoreShot(Flight("DR", 250f));
            PlayPracticeArea(PracticeAreaFieldType.Med2, "Fairways", true, false, true);
            var session = SessionAndActivityManager.Instance.CurrentActivity.Id;
            // Opening a sub-activity is enough for it to be found under the session.
            Assert.True(DatabaseManager.QueryExistsSubActivity(session));
            DatabaseManager.CheckPracticeAreaGameTypes(session, out var greens, out var fairways);
            // Only the fairways run exists so far, so greens reads false.
            Assert.Equal((false, true), (greens, fairways));

            PlayPracticeArea(PracticeAreaFieldType.Easy1, "PracticeGreens", false);
            DatabaseManager.CheckPracticeAreaGameTypes(session, out greens, out fairways);
            Assert.Equal((true, true), (greens, fairways));

            // Maps each field type's number to its ToIndex value, the lookup the performance query
            // takes.
            var indexes = Enum.GetValues(typeof(PracticeAreaFieldType)).Cast<PracticeAreaFieldType>().ToDictionary(t => (int)t, t => t.ToIndex());
            var rows = DatabaseManager.GetPracticeAreaPerformanceForParentActivity(session, indexes).OrderBy(r => r.FieldType).ToList();
            // Distance 146.6 is rounded to 147 when set. Med2 has three shots with hits true,
            // false, true, giving 2 hits, 1 miss and accuracy 2/3. Easy1 has a single miss.
            Assert.Equal(new[] { "TARGET:Easy1, CLUB:7I, DISTANCE:147, SHOTS:1, HITS:0, MISSES:1, ACCURACY:0",
                                 "TARGET:Med2, CLUB:7I, DISTANCE:147, SHOTS:3, HITS:2, MISSES:1, ACCURACY:0.6666667" },
                rows.Select(r => r.ToString()));
            Assert.Equal(new[] { PracticeAreaGameType.PracticeGreens, PracticeAreaGameType.Fairways }, rows.Select(r => r.GameType));
            // The session's shots include the sub-activities' shots: 1 + 3 + 1 = 5.
            Assert.Equal(5, DatabaseManager.GetHistoryShotsAsFlightData(session).Count());
        }

        [Fact]
        public void GuestsStoreNothing()
        {
            LoginManager.SetSignedInUser(null);

            var flight = Flight("7I", 150f);
            // StoreShot leaves this preset id untouched, which shows no shot was saved.
            flight.esnShotId = 42;
            _game.StoreShot(flight);
            Assert.Equal(42, flight.esnShotId);
            Assert.Null(SessionAndActivityManager.Instance.StartActivity(Rules.ClosestToPin));
            Assert.Null(SessionAndActivityManager.Instance.CreateSubActivity());
            Assert.Null(SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity());
            Assert.Empty(DatabaseManager.GetReportForAll());
            Assert.Empty(DatabaseManager.GetTopScores(Activity.ChallengesSubType.ClosestToPin, 8, DatabaseManager.QueryAggregateFunc.Min, false));

            LoginManager.SetSignedInUser(new User(7));
            // Signing in afterwards finds no practice session from the guest's shot.
            Assert.Empty(History(Rules.Practice));
        }

        /// <summary>
        /// Every flight is left-handed with roll 10 and 120 mph, so only the club and carry vary
        /// between tests.
        /// </summary>
        private static TFlightData Flight(string club, float carry)
        {
            return new TFlightData { clubName = club, clubTypeID = club, carry = carry, roll = 10f, totalSpeedMPH = 120f, isLefty = true, dateOfHit = DateTime.Now };
        }

        /// <summary>The signed-in user's sessions of the game's history tab, through the asynchronous reader.</summary>
        private HistoryActivityData[] History(Rules game)
        {
            // The reader calls back later, so the test waits for the result. The error callback
            // throws whatever error it receives.
            HistoryActivityData[] history = null;
            // Practice rules query practice sessions; any other rule type queries all challenges.
            var type = game == Rules.Practice ? DatabaseManager.QueryType.Practices : DatabaseManager.QueryType.Challenges;
            DatabaseManager.GetHistoryActivityDataByUserAsync("7", type, h => history = h, e => throw e);
            Assert.True(WaitFor(() => history != null));
            return history;
        }

        /// <summary>A single-player challenge: its activity starts, and each shot is stored and then scored as
        /// ChallengeGameBehaviour.UpdateChallengeScore does. Without scores it is a multi-player game.</summary>
        private Activity PlayChallenge(Rules game, params float[] scores)
        {
            // The rules are set before the activity starts, so StoreShot files the shots under
            // this game.
            _game.currentGameType = game;
            var activity = SessionAndActivityManager.Instance.StartActivity(game);
            // The target distance is saved with the activity before any shots are stored.
            activity.DistanceToTarget = 120f;
            DatabaseManager.InsertOrUpdate(activity);
            // This first shot gets no score.
            _game.StoreShot(Flight("PW", 100f));
            foreach (var score in scores)
            {
                var flight = Flight("PW", 100f);
                _game.StoreShot(flight);
                // Finds the saved shot by the id StoreShot wrote back into the flight, then scores
                // it and saves it again.
                var shot = DataEntry.GetInstance<Shot>(flight.esnShotId);
                shot.Score = score;
                DatabaseManager.InsertOrUpdate(shot);
            }
            return activity;
        }

        /// <summary>A practice-area run as PracticeAreaController.CreateSubActivity opens it, with shots scored as
        /// FairwaysController scores them.</summary>
        private void PlayPracticeArea(PracticeAreaFieldType field, string gameType, params bool[] hits)
        {
            var manager = SessionAndActivityManager.Instance;
            var subActivity = manager.CreateSubActivity();
            // The subtype is the field's enum number.
            subActivity.TypeId = 101;
            subActivity.SubTypeId = (int)field;
            subActivity.DistanceToTarget = Mathf.RoundToInt(146.6f);
            // The C# literal keeps a backslash before each quote, so the stored text reads
            // {\"GameType\":\"Fairways\"} for the fairways run.
            subActivity.AdditionalData = "{\\\"GameType\\\":\\\"" + gameType + "\\\"}";
            foreach (var hit in hits)
            {
                _game.StoreShot(Flight("7I", 140f));
                // Each shot must land in the open sub-activity.
                var shot = manager.GetLastShotFromCurrentActivity();
                Assert.Same(subActivity, shot.Activity);
                // ChallengeScoreDetail holds 1 for a hit and 0 for a miss; Update saves the
                // change.
                shot.ChallengeScoreDetail = hit ? 1 : 0;
                DatabaseManager.Update(shot);
            }
            Assert.Equal(hits.Length, subActivity.Shots.Length);
            manager.CloseSubActivity();
        }
    }
}
