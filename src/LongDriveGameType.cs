/*
 * Runs the long-drive challenge. No pin or green is shown. A shot scores its carry plus roll when
 * the ball stops inside a fairway strip centred on the pin's x position, and zero, shown as OB,
 * when it stops outside. The chosen difficulty sets both the strip width in yards and which markup
 * is displayed. WatchShot scores each shot once, guarded by a flag that PrepareTee clears. The
 * bigboard and markup views are created in the constructor and destroyed in ShutDownCleanUp.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class for long drive game
/// </summary>
public class LongDriveGameType
    : ChallengeGameBehaviour
{
    /// <summary>
    /// Each value is the fairway width in yards used for scoring, so EASY gives a 100-yard strip.
    /// </summary>
    public enum LONGDRIVE_DIFFICULTY { EASY=100, MEDIUM=75, HARD=50};

    /// <summary>
    /// Width of the scoring strip, taken from the difficulty's numeric value in SetUp.
    /// </summary>
    private float fieldWidthYards;
    private LongDriveMarkupView _markupView;
    private LongDriveBigboardsView _bigboardsView;

    /// <summary>
    /// Initializes a new instance of the <see cref="LongDriveGameType"/> class.
    /// </summary>
    /// <param name="watchBallTimeSeconds">The watch ball time seconds.</param>
    /// <param name="winnerScreenTimeSeconds">The winner screen time seconds.</param>
    public LongDriveGameType(float watchBallTimeSeconds, float winnerScreenTimeSeconds)
    : base()
    {
        ktWatchBall.OverideTimerToWaitValue(watchBallTimeSeconds);
        ktWatchWinnerScreen.OverideTimerToWaitValue(winnerScreenTimeSeconds);

        // The pin, flag, green, rings and yard markers are all hidden; the pin's position is still
        // used as the fairway centre for scoring.
        PinManager pinManager = pin.GetComponent<PinManager>();
        if (pinManager != null)
        {
            pinManager.pinAndFlag.SetActive(false);
            pinManager.theGreen.SetActive(false);
            pinManager.targetRings.SetActive(false);
            pinManager.yardMarkers.SetActive(false);
            pinManager.SetToggleToPin();
            pinManager.SetToggleToMarkers();
        }


        // The views made here live until ShutDownCleanUp destroys them.
        _bigboardsView = LongDriveBigboardsView.Create();
        _markupView = LongDriveMarkupView.Create();


        _challengeOptions.gameObject.SetActive(true);
    }

    /// <summary>
    /// setup the game of type Long Drive
    /// </summary>
    public override void SetUp()
    {
        base.SetUp();
        totalRoundsToPlay = (uint)_challengeOptions.GetNumberOfRounds();
        // Casting the enum gives its number, so MEDIUM sets a 75-yard width, and the matching
        // markup is shown on the next line.
        fieldWidthYards = ((int)_challengeOptions.GetDifficultyLongDrive());
        _markupView.SetMarkup(_challengeOptions.GetDifficultyLongDrive());

        // Scores are kept in yards with a zero distance to pin, since there is no target to
        // measure to.
        scoreCard.SetUp(totalRoundsToPlay, players, CGameScoreCard.POINTS_TYPE.YARDS, 0f);

        _challengeLeaderboard.SetUp((uint)_challengeOptions.playersPlaying, true, totalRoundsToPlay, CGameScoreCard.instance.DistanceToPin, false, CGameManager.GAME_RULES_TYPE.None);


        uiPillPanel.Setup(CGameManager.GAME_RULES_TYPE.LongDrive);

        uiDialsHUD.SetActive(false);

    }




    /// <summary>
    /// prepare the tee
    /// </summary>
    /// <returns></returns>
    public override bool PrepareTee()
    {
        // Cleared before each shot so that WatchShot records this shot's score exactly once.
        _isPillPanelWasShowing = false;
        // base.PrepareTee creates the ball and _roundsAndTurnsView, which the code below uses.
        base.PrepareTee();
        tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.NONE);

        //update round and turn UI

        if (!_roundsAndTurnsView.IsActive())
        {
            _roundsAndTurnsView.Show(true);
            IList<float> trackSheetOfCurrentPlayer = scoreCard.GetTrackSheetScores(players[(int)iPlayerTurn - 1].playerName);
            _roundsAndTurnsView.SetRoundsAndScores(players[(int)iPlayerTurn - 1].playerName, trackSheetOfCurrentPlayer, (int)totalRoundsToPlay, CGameScoreCard.POINTS_TYPE.YARDS, iCurrentRound);
        }

        //update leaderboard
        if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
        {
            // Multiplayer lists up to the top three places.
            int numPlayers = players.Count;

            //Get the scores of top 3 players
            if (players.Count > 3)
            {
                numPlayers = 3;
            }


            for (int i = 0; i < numPlayers; ++i)
            {
                //from best to worst
                string playerName = scoreCard.GetPlayerNameAtLeaderboardPlace((uint)i + 1);
                float placeScore = scoreCard.GetPlayerScoreAtLeaderboardPlace((uint)i + 1);
                // A negative score means the place has no result yet, so its row is blanked.
                if (placeScore < 0f)
                {
                    _uiMiniScoreBoard.UpdateDataRow(i, 1, "");
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, "");
                }
                else
                {
                    // A score near zero at the given precision is a drive that missed the strip,
                    // which WatchShot records as 0, so it reads OB; any other score shows the
                    // number with the short units label.
                    string score = !ExtensionsMethods.NearEquals(placeScore, 0f, 4) ? placeScore + " " + UnitsConverter.CurrentDistanceUnitsShort : "OB";
                    _uiMiniScoreBoard.UpdateDataRow(i, 1, playerName);
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, score);
                }

            }
        }
        else
        {
            //from best to worst
            for (int i = 0; i < 3; ++i)
            {
                // Single player lists its best three entries by date with a "1. " style rank
                // prefix; invalidEntry marks an empty place.
                string date = scoreCard.GetDateAtLeaderboardPlace((uint)i + 1);
                if (date == CGameScoreCard.invalidEntry)
                {
                    _uiMiniScoreBoard.UpdateDataRow(i, 1, "");
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, "");
                }
                else
                {

                    _uiMiniScoreBoard.UpdateDataRow(i, 1, (i + 1)+". " + date);
                    float placeScore = scoreCard.GetPlayerScoreAtLeaderboardPlace((uint)i + 1);
                    string score = !ExtensionsMethods.NearEquals(placeScore, 0f, 4) ? placeScore + " " + UnitsConverter.CurrentDistanceUnitsShort : "OB";
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, score);
                }
            }
        }



        uiDialsHUD.SetActive(false);
        uiClubSelect.SetActive(true);



        return true;
    }

    /// <summary>
    /// take the shot
    /// </summary>
    /// <returns>true if the shot has been taken</returns>
    public override bool TakeShot()
    {
        if (base.TakeShot())
        {
            _challengeLeaderboard.DisplayScreen(false);
            _uiMiniScoreBoard.Display(false);
            uiPillPanel.gameObject.SetActive(false);

            uiDialsHUD.SetActive(false);
            uiClubSelect.SetActive(false);
            tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.ONE);



            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Set once a shot has been scored, so later WatchShot calls for the same ball do not add the
    /// score again.
    /// </summary>
    private bool _isPillPanelWasShowing = false;
    /// <summary>
    /// watch the shot
    /// </summary>
    /// <returns>true if the watching is complete</returns>
    public override bool WatchShot()
    {
        // Scoring is done in the else branch below, while the ball is at rest but watching is not
        // over, so nothing is left to do here.
        if (base.WatchShot())
        {
            
            return true;
        }
        else
        {
            if (CSimulationManager.instance.isSimulationComplete && !_isPillPanelWasShowing)
            {

                // Carry and roll are converted to the current units and rounded separately before
                // summing: carry 250.4 and roll 20.6 give 250 + 21 = 271.
                TFlightData mostRecentFlight = CFlightDataStorage.instance.GetMostRecentFlight();

                float carry = UnitsConverter.Instance.GetDistance(mostRecentFlight.carry);
                float roll = UnitsConverter.Instance.GetDistance(mostRecentFlight.roll);
                float driveDistance = Mathf.RoundToInt(carry) + Mathf.RoundToInt(roll);
                // The drive counts only if the ball's x lies strictly within half the width on
                // either side of the pin's x; for MEDIUM that half width is 75 × 0.9144 × 0.5 =
                // 34.29 with imperial units and 37.5 with metric.
                bool isWithinFairways = currentBall.gameObject.transform.position.x < pin.transform.position.x + fieldWidthYards * (UnitsConverter.Instance.IsMetricsEnabled ? 1f : 0.9144f) * 0.5f && currentBall.gameObject.transform.position.x > pin.transform.position.x - fieldWidthYards * (UnitsConverter.Instance.IsMetricsEnabled? 1f : 0.9144f) * 0.5f;
                if (isWithinFairways)
                {
                    scoreCard.AddTrackSheetScore(iCurrentRound - 1, iPlayerTurn - 1, driveDistance);
                    uiPillPanel.Display(false, Mathf.RoundToInt(carry) + Mathf.RoundToInt(roll));
                }
                else
                {
                    // A drive outside the strip scores 0, which the mini board later shows as OB.
                    driveDistance = 0;
                    scoreCard.AddTrackSheetScore(iCurrentRound - 1, iPlayerTurn - 1, 0f);
                    uiPillPanel.Display(false, 0);
                }

                // lastShotScore feeds the base ball-marker logic, where in long drive a larger
                // value becomes the new best.
                lastShotScore = driveDistance;
                UpdateChallengeScore(driveDistance);

                uiDialsHUD.SetActive(true);
                _isPillPanelWasShowing = true;
            }
            return false;
        }
    }

    /// <summary>
    /// Left empty, so nothing runs at this step; the follow camera is set in
    /// ProcessWatchShot_Common.
    /// </summary>
    protected override void ProcessWatchShot_BallIsMidFlight()
    {
        
    }
    protected override void ProcessWatchShot_Common()
    {
        // The camera follows behind the ball while the shot is watched.
        golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_FOLLOW_BEHIND_BALL);
    }

    /// <summary>
    /// to be called after a shot has been taken
    /// </summary>
    /// <returns>always true</returns>
    public override bool PostShot()
    {
        //might not need this if everyone plays same round.
        _challengeLeaderboard.PopulateLeaderboard(((uint)players.Count * (iCurrentRound - 1) + iPlayerTurn), true, CGameScoreCard.POINTS_TYPE.YARDS); //need to know what round each player is on
        // The leaderboard above is filled before base.PostShot advances the turn or round; its
        // first argument counts shots so far, so 2 players in round 3 on turn 1 give 2 × 2 + 1 =
        // 5.
        return base.PostShot();
    }


    protected override bool ProcessWatchShot_IsSimulationComplete()
    {
        // The distance panels come on before the base decides whether watching is done.
        _leaderboardMenuView.SetDistancePanelsActive(true);
        return base.ProcessWatchShot_IsSimulationComplete();
    }

    public override void ShutDownCleanUp()
    {
        // Destroys the two views made in the constructor, then runs the base cleanup.
        if (_bigboardsView != null)
            _bigboardsView.DestroyView();

        if (_markupView != null)
            _markupView.DestroyView();

        base.ShutDownCleanUp();
    }

   
}
