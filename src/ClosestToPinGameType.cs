/*
 * Runs the closest-to-pin challenge on top of ChallengeGameBehaviour. The constructor shows the
 * pin and green and takes the scene's distance line. SetUp places the pin at the chosen yardage
 * and softens the ground. Each shot then moves through PrepareTee, TakeShot, WatchShot and
 * PostShot. A shot scores the ball's resting distance from the pin in yards; it goes to the score
 * card track sheet and to lastShotScore, where the base marker logic treats smaller as better. The
 * distance line is attached to the ball before the shot, hidden in flight and shown again once the
 * ball is at rest. ShutDownCleanUp undoes the field and ground changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClosestToPinGameType : ChallengeGameBehaviour
{
    /// <summary>
    /// Line between the ball and the pin; shown at address, hidden when the ball is launched, and
    /// shown again after the ball comes to rest.
    /// </summary>
    private DistanceLineManager distanceLine;
    private GolfFieldFairwaysView _golfFieldFairways;
    /// <summary>
    /// Grass type that was in effect before SetUp forced super-soft green; ShutDownCleanUp puts it
    /// back.
    /// </summary>
    private GrassManager.GrassType _savedGroundConditionSetting;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClosestToPinGameType"/> class.
    /// </summary>
    /// <param name="watchBallTimeSeconds">The watch ball time seconds.</param>
    /// <param name="winnerScreenTimeSeconds">The winner screen time seconds.</param>
    public ClosestToPinGameType(float watchBallTimeSeconds, float winnerScreenTimeSeconds)
        : base()
    {
        // Both timers take their wait length from the caller; ktWatchBall sets how long the
        // resting ball stays on screen before the shot counts as watched.
        ktWatchBall.OverideTimerToWaitValue(watchBallTimeSeconds);
        ktWatchWinnerScreen.OverideTimerToWaitValue(winnerScreenTimeSeconds);

        // Only the pin, flag and green are shown; the target rings and yard markers stay off in
        // this game.
        PinManager pinManager = pin.GetComponent<PinManager>();
        if (pinManager != null)
        {
            pinManager.targetRings.SetActive(false);
            pinManager.yardMarkers.SetActive(false);
            pinManager.pinAndFlag.SetActive(true);
            pinManager.theGreen.SetActive(true);
            pinManager.SetToggleToPin();
        }


        // The scene must hold an object tagged DistanceLine, otherwise FindGameObjectWithTag
        // returns null and this line throws.
        distanceLine = GameObject.FindGameObjectWithTag("DistanceLine").GetComponent<DistanceLineManager>();
        distanceLine.gameObject.SetActive(false);
        distanceLine.SetUp();

        _golfFieldFairways = CGameManager.instance.UiHolder.FairwaysFieldView;
        _golfFieldFairways.ShowRoughGameField(true);

        _challengeOptions.gameObject.SetActive(true);
    }



    /// <summary>
    /// setup the game of type Closest to pin
    /// </summary>
    public override void SetUp()
    {
        // base.SetUp must run first because it fills players, which scoreCard.SetUp below reads.
        base.SetUp();
        totalRoundsToPlay = (uint)_challengeOptions.GetNumberOfRounds();
        float distanceToPin = _challengeOptions.GetYardsToPin();
        // The pin moves along its current tee-to-pin direction; 150 yards becomes 150 × 0.9144 =
        // 137.16 m from the tee.
        MovePinToDistance(distanceToPin);

        scoreCard.SetUp(totalRoundsToPlay, players, CGameScoreCard.POINTS_TYPE.INCHES, distanceToPin);
        _challengeLeaderboard.SetUp((uint)_challengeOptions.playersPlaying, false, totalRoundsToPlay, CGameScoreCard.instance.DistanceToPin, false, CGameManager.GAME_RULES_TYPE.None);
        uiPillPanel.Setup(CGameManager.GAME_RULES_TYPE.ClosestToPin);

        // Saved before the next line changes the ground, so that it can be restored at shutdown.
        _savedGroundConditionSetting = GrassManager.instance.CurrentGrassType;
        CGameManager.instance.UiHolder.GameSettings.SetGroundConditionSuperSoft(true, GrassManager.GrassType.GRASS_TYPE_GREEN);

        uiDialsHUD.SetActive(false);
    }

    protected override void StartActivity()
    {
        // Acts only when the base has created an activity record; the target distance is then
        // stored on it and saved.
        base.StartActivity();
        if (activity != null)
        {
            activity.DistanceToTarget = _challengeOptions.GetYardsToPin();
            activity.IsDirty = true;
            DatabaseManager.InsertOrUpdate(activity);
        }
    }





    /// <summary>
    /// prepares the tee.
    /// </summary>
    /// <returns></returns>
    public override bool PrepareTee()
    {
        // base.PrepareTee creates the ball and the rounds view, so currentBall and
        // _roundsAndTurnsView are set from here on.
        base.PrepareTee();
        tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.NONE);

        // The line is anchored to the new ball with no offset, and only when it is not already
        // active.
        if (!distanceLine.gameObject.activeInHierarchy)
        {
            distanceLine.SoftAttach(currentBall.gameObject, Vector3.zero);
            distanceLine.Present();
        }

        if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
        {
            // The multiplayer mini board lists up to the top three places; with two players only
            // two rows are filled.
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
                // A negative score marks a place that has no result yet, so its row is blanked.
                if (placeScore < 0f)
                {
                    _uiMiniScoreBoard.UpdateDataRow(i, 1, "");
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, "");
                }
                else
                {
                    // Formatted with the INCHES points type, the same type the score card was set
                    // up with.
                    string score = CGameScoreCard.GetFormattedScoreWithUnits(placeScore, CGameScoreCard.POINTS_TYPE.INCHES);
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
                // Single player shows its own best three entries by date; a place equal to
                // CGameScoreCard.invalidEntry has no entry and is blanked.
                string date = scoreCard.GetDateAtLeaderboardPlace((uint)i + 1);
                if (date == CGameScoreCard.invalidEntry)
                {
                    _uiMiniScoreBoard.UpdateDataRow(i, 1, "");
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, "");
                }
                else
                {

                    _uiMiniScoreBoard.UpdateDataRow(i, 1, date);
                    float placeScore = scoreCard.GetPlayerScoreAtLeaderboardPlace((uint)i + 1);
                    string score = CGameScoreCard.GetFormattedScoreWithUnits(placeScore, CGameScoreCard.POINTS_TYPE.INCHES);
                    _uiMiniScoreBoard.UpdateDataRow(i, 2, score);
                }
            }
        }

        //update round and turn UI

        if (!_roundsAndTurnsView.IsActive())
        {
            _roundsAndTurnsView.Show(true);
            // Shows the current player's per-round scores; iPlayerTurn starts at 1, hence the −1
            // index into players.
            IList<float> trackSheetOfCurrentPlayer = new List<float>(scoreCard.GetTrackSheetScores(players[(int)iPlayerTurn - 1].playerName));
            _roundsAndTurnsView.SetRoundsAndScores(players[(int)iPlayerTurn - 1].playerName, trackSheetOfCurrentPlayer, (int)totalRoundsToPlay, CGameScoreCard.POINTS_TYPE.INCHES, iCurrentRound);
        }

        // Shows the tee-to-pin distance: the metre magnitude × 1.09361 gives yards, so 137.16 m
        // gives 150, which is then converted to the current units and rounded.
        DoPillPreShot(true);
        uiDialsHUD.SetActive(false);
        uiClubSelect.SetActive(true);
        return true;
    }
    public override bool TakeShot()
    {
        // The extra UI is hidden only after the base reports the ball launched; until then false
        // is returned and nothing here changes.
        if (base.TakeShot())
        {
            distanceLine.Hide();
            _challengeLeaderboard.DisplayScreen(false);
            _uiMiniScoreBoard.Display(false);
            uiPillPanel.gameObject.SetActive(false);
            uiDialsHUD.SetActive(false);
            uiClubSelect.SetActive(false);
            // The tracer goes from none at address to a single line for the flight.
            tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.ONE);
            return true;
        }
        else
            return false;
    }
    public override bool WatchShot()
    {
        // The score is recorded only when the base reports that watching has finished.
        if (base.WatchShot())
        {
            float distanceFromTarget = CSimulationManager.instance.CalculateDistanceYards(pin.transform.position, currentBall.transform.position);

            lastShotScore = distanceFromTarget;
            // Track sheet indexes start at zero, while iCurrentRound and iPlayerTurn start at 1.
            scoreCard.AddTrackSheetScore(iCurrentRound - 1, iPlayerTurn - 1, distanceFromTarget);
            // UpdateChallengeScore saves only for a logged-in single player who has an activity.
            this.UpdateChallengeScore(distanceFromTarget);

            return true;
        }
        else
        {
            // After the ball stops but before the watch ends, the pill shows the miss in inches as
            // yards × 36, truncated, so 2.5 yd shows 90.
            if (CSimulationManager.instance.isSimulationComplete)
            {
                uiPillPanel.Display(false, (int)(CSimulationManager.instance.CalculateDistanceYards(pin.transform.position, currentBall.transform.position) * 36f));
                uiDialsHUD.SetActive(true);
            }
            return false;
        }
    }
    protected override bool ProcessWatchShot_IsSimulationComplete()
    {
        // Runs while the ball is at rest: the distance panels come on, the panel fades in, and the
        // line hidden at launch is re-attached and shown.
        _leaderboardMenuView.SetDistancePanelsActive(true);
        panelFade.FadeIn();
        if (!distanceLine.gameObject.activeInHierarchy)
        {
            distanceLine.ReAttach();
            distanceLine.Present();
        }
        // ktWatchBall counts the time at rest; once it is done, the timer is reset for the next
        // shot, the line is hidden and true is returned.
        ktWatchBall.UpdateDeltaTime();
        if (ktWatchBall.isDone)
        {
            ktWatchBall.Reset();
            distanceLine.Hide();
            return true;
        }
        return false;
    }

    protected override void ProcessWatchShot_BallIsMidFlight()
    {
        // The camera cuts to a static view behind the ball, set from the point where the
        // trajectory comes to rest.
        golfCameraManager.SetBehaviorStaticCutBehindBall(false, currentBall.GetTrajectory().GetRestingPosition());
    }

    /// <summary>
    /// called after a shot has been taken
    /// </summary>
    /// <returns>Always true</returns>
    public override bool PostShot()
    {
        //might not need this if everyone plays same round.
        _challengeLeaderboard.PopulateLeaderboard(((uint)players.Count * (iCurrentRound - 1) + iPlayerTurn), false, CGameScoreCard.POINTS_TYPE.INCHES); //need to know what round each player is on

        // The leaderboard call above runs before base.PostShot advances the turn, so its count is
        // the number of shots taken so far: 3 players in round 2 on turn 2 give 3 × 1 + 2 = 5.
        return base.PostShot();
    }

    /// <summary>
    /// reset the game
    /// </summary>
    public override void ResetGame()
    {
        base.ResetGame();
        // Hidden after the base reset so the new game starts without the previous shot's line.
        distanceLine.Hide();
    } 

    /// <summary>
    /// Shut down the game.
    /// </summary>
    public override void ShutDownCleanUp()
    {
        // After the base cleanup, the rough field view is turned off and the ground condition
        // saved in SetUp is restored.
        base.ShutDownCleanUp();
        _golfFieldFairways.ShowRoughGameField(false);
        CGameManager.instance.UiHolder.GameSettings.SetGroundConditionSuperSoft(false, _savedGroundConditionSetting);

    }
}
