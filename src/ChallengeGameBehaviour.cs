using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * Base class for all the Challenge Games. A class that inherits this class should work on its own with little modification as
 * long as it implements/overrides all the abstract methods/properties.
 */
public abstract class ChallengeGameBehaviour : BaseGameBehaviour
{
    //button names for buttons shown on game menu
    private const string RestartChallengeGameButtonName = "REPEAT CHALLENGE";
    private const string NewChallengeGameButtonName = "NEW CHALLENGE";

    protected CGameScoreCard scoreCard;
    protected ChallengeLeaderboard _challengeLeaderboard;
    protected LeaderboardMenuView _leaderboardMenuView;
    protected MiniScoreBoardManager _uiMiniScoreBoard;
    protected UIOptions _challengeOptions;

    /// <summary>
    /// Maps a player turn number to a two-element array: index 0 holds the best score as a float,
    /// index 1 holds the CBall that made it. Long drive treats a higher score as better, and every
    /// other game type treats a lower score as better.
    /// </summary>
    protected Dictionary<int, object[]> bestShotsScore = new Dictionary<int, object[]>(); // Playerid, score, ball (best score = closest to pin)
    /// <summary>
    /// Set by the subclass's WatchShot before SetNextTurn calls ShowBallMarker, which compares it
    /// with the stored best.
    /// </summary>
    protected float lastShotScore; //Score of the last shot;

    protected RoundsAndTurnsView _roundsAndTurnsView;

    /**
     * base class constructor
     */
    public ChallengeGameBehaviour()
    {
        panelFade.FadeOut();

        scoreCard = CGameScoreCard.instance;

        _challengeLeaderboard = ChallengeLeaderboard.Create(false);
        _leaderboardMenuView = CGameManager.instance.UiHolder.ChallengesGameView;

        // Init is called before the null check below, so a null view fails here and the check
        // never protects this call.
        _leaderboardMenuView.Init(_challengeLeaderboard);
        if (_leaderboardMenuView != null)
            _leaderboardMenuView.SetAllActive(false);


        _uiMiniScoreBoard = MiniScoreBoardManager.Create();

        _challengeOptions = UIOptions.Create();
        if (_challengeOptions != null)
            _challengeOptions.InitialSetUp();

        CSimulationManager.instance.SetBallTracerHasColor(true);
    }


    /**
     * @return true if game has only one player playing
     */
    public override bool IsSinglePlayer
    {
        get
        {
            return gamePlayersType == GAME_TYPE.SINGLE_PLAYER;
        }
    }

    /**
     * @return true if all the setups are done in game options UI and "ready for game start" button has been clicked
     */
    public override bool IsReadyForGameStart
    {
        get
        {
            return _challengeOptions.isReadyForGameStart;
        }
    }

    public override bool IsPlayAgain
    { get; protected set; }

    public override bool IsNewGame
    { get; protected set; }

    /// <summary>
    /// Set up the game of type Challenge
    /// </summary>
    public override void SetUp()
    {
        clubPopUpManager.SetClub("UNDEFINED");
        int playersPlaying = _challengeOptions.playersPlaying;

        //base set up the player will not have any information in CPlayerData if the game is new due to the game design scheme
        if (playersPlaying > 1)
        {
            gamePlayersType = GAME_TYPE.MULTI_PLAYER;
            // The signed-in user always takes slot 1, so only that player's scores carry a real
            // account id. The other players get the placeholder ids "ID_2", "ID_3" and so on.
            if (LoginManager.IsUserLoggedIn)
            {
                string userName = LoginManager.UserData.FirstName + " " + LoginManager.UserData.LastName;
                if (userName.Trim() == "")
                {
                    userName = "Player1";
                }
                AddPlayerToGame(LoginManager.UserData.Id.ToString(), userName, _challengeOptions.GetPlayerHandedness(1));
            }
            else
            {
                //should never happen, but in case so the one that's not logged in gets to play a game of type challenge. Does not save score due to ID
                AddPlayerToGame("ID1234", "Player1", _challengeOptions.GetPlayerHandedness(1));
            }


            //create players
            for (int i = 2; i <= playersPlaying; ++i)
            {
                AddPlayerToGame("ID_" + i.ToString(), "Player" + i.ToString(), _challengeOptions.GetPlayerHandedness(i));
            }
            // An activity record is only started for a signed-in user. Without one,
            // UpdateChallengeScore returns early and nothing is saved.
            if (LoginManager.IsUserLoggedIn)
                StartActivity();
        }
        else
        {
            base.SetUp();
        }
        _uiMiniScoreBoard.SetUp(IsSinglePlayer);
    }

    /// <summary>
    /// prepare the tee to hit the ball
    /// </summary>
    /// <returns>whether the tee has been prepared or not</returns>
    public override bool PrepareTee()
    {
        if (isReplay)
        {
            CleanUpReplay();
        }

        if (_roundsAndTurnsView == null)
        {
            _roundsAndTurnsView = RoundsAndTurnsView.Create(_challengeOptions.GetNumberOfRounds());
            _roundsAndTurnsView.Show(false);
        }


        if (IsSinglePlayer)
        {

        }
        else
        {
            // iPlayerTurn counts from 1, so the players list is indexed with iPlayerTurn - 1.
            gameSettings.UpdateHandnessValue(players[(int)iPlayerTurn - 1].isLHanded);
        }

        if (!_leaderboardMenuView.AreButtonsActive())
            _leaderboardMenuView.SetButtonsActive(true);
        if (_leaderboardMenuView.AreDistancePanelsActive())
            _leaderboardMenuView.SetDistancePanelsActive(false);


        _uiMiniScoreBoard.Display(true);

        CreateNewBall();
        numericDisplays.ForceDistanceDisplayZero(true);
        return true;
    }

    /// <summary>
    /// take the shot by releasing the ball from the tee
    /// </summary>
    /// <returns>whether the shot has been taken or not</returns>
    public override bool TakeShot()
    {
        base.TakeShot();

        // The next-up popup is only shown or faded while the timer is counting. During the
        // tutorial it also ends the tutorial for multiplayer, or fades it out for single player.
        if (KTWatchNextUp.CurrentState == CKitchenTimer.COUNTER_STATE.COUNTING)
        {
            if (_challengeOptions.IsTutorialActive())
            {
                if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
                {
                    NextPlayerPopUp.instance.SetPlayer("Round " + iCurrentRound, players[(int)iPlayerTurn - 1].playerName);
                    _challengeOptions.TurnOffTutorial();
                }
                else
                {
                    _challengeOptions.FadeOutTutorial();
                }
            }
            else
            {
                if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
                {
                    NextPlayerPopUp.instance.SetPlayerFade("Round " + iCurrentRound, players[(int)iPlayerTurn - 1].playerName);
                }
            }

            KTWatchNextUp.UpdateDeltaTime();
        }


        if (KTWatchNextUp.CurrentState == CKitchenTimer.COUNTER_STATE.DONE)
        {
            if (KTWatchNextUp.isDone)
            {
                NextPlayerPopUp.instance.TurnOffPopUp();
                
            }
            KTWatchNextUp.DoOnce();
        }






        // Returns false until the ball is in flight, so the caller keeps calling TakeShot each
        // frame. The pre-shot UI is hidden only once the ball is launched.
        if (CSimulationManager.instance.ballLaunched)
        {
            _roundsAndTurnsView.Show(false);
            _uiMiniScoreBoard.Display(false);
            uiDialsHUD.SetActive(false);
            uiPillPanel.gameObject.SetActive(false);
            numericDisplays.ForceDistanceDisplayZero(false);
            _leaderboardMenuView.SetAllActive(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// called after a shot has been taken
    /// </summary>
    /// <returns>always true</returns>
    public override bool PostShot()
    {
        panelFade.FadeOut();
        uiPillPanel.gameObject.SetActive(false);

        KTWatchNextUp.Reset();

        // The last player in turn order closes the round. With 3 players over 2 rounds, the shot
        // at turn 3 in round 2 ends the game and skips base.PostShot.
        if ((iPlayerTurn + 1) > players.Count)
        {
            //consider a round complete
            AdvanceGameRound();
            if (allRoundsComplete)
            {
                //trigger game over
                SetGameOver();
                return true;
            }
            else
            {
                //just a round ended, reset player turns
                ResetPlayerTurns();
            }

        }
        else
        {
            AdvancePlayerTurns();
        }

        base.PostShot();
        return true;
    }

    /// <summary>
    /// get ready for the next turn
    /// </summary>
    /// <returns>always true</returns>
    public override bool SetNextTurn()
    {
        // If a ball is still present, a shot was just played. That ball is kept as a previous ball
        // and may become the player's best-ball marker.
        if (currentBall != null)
        {
            AddCurrentBallToPrevBalls();
            ShowBallMarker();
        }
        else
        {
            CreateNewBall(); //starting a new round
        }

        golfCameraManager.SetCameraBehavior(DefaultCameraBehavior);
        CSimulationManager.instance.ResetScene();


        return true;
    }

    /// <summary>
    /// exit the game
    /// </summary>
    /// <returns>true if the game should be exited</returns>
    public override bool GameOver()
    {
        // Returns true only after the exit panel sets a flag. Until then it shows the end
        // leaderboard once and keeps the game running.
        if (this.IsPlayAgain || this.IsNewGame)
            return true;

        if (!_gameExitPanel.IsActive && !_challengeLeaderboard.IsActive)
        {
            SlideInAndOutPanel.HideAll();
            _challengeLeaderboard.ShowEndLeaderboard();
        }
        return false; //Do not exit game.
    }

    public override void RequestExitGame()
    {
        _gameExitPanel.Show(NewChallengeGameButtonName, RestartChallengeGameButtonName, "EXIT",
                   () =>
                   { //new Game Challenge
                       _gameExitPanel.gameObject.SetActive(false);
                       this.IsNewGame = true;
                   },
                       () =>
                       {
                           //repeat same Game Challenge
                           _gameExitPanel.gameObject.SetActive(false);
                           this.IsPlayAgain = true;

                       },
                       () =>
                       {
                           _gameExitPanel.gameObject.SetActive(false);
                           this.ShutDownRequest();
                       }
                   );
    }

    public override void ResetGame()
    {
        _roundsAndTurnsView.Reset();
        _roundsAndTurnsView.Show(false);

        //turn off leaderboard screen in case it is on
        _challengeLeaderboard.DisplayScreen(false);
        _challengeLeaderboard.DisableEndGameLeaderboard();
        CGameScoreCard.instance.ResetLeaderboard();
        _challengeLeaderboard.ResetUI();

        ResetGameRound();
        ResetPlayerTurns();
        bestShotsScore.Clear();
        // The club name is saved before base.ResetGame, then put back afterwards, so the player
        // keeps the selected club.
        string saveClubName = CurrentClubName;
        base.ResetGame();

        clubPopUpManager.SetClub(saveClubName);
        
    }

    public override void ShutDownCleanUp()
    {
        if (scoreCard != null)
            scoreCard.Destroy();
        if (_challengeLeaderboard != null)
            _challengeLeaderboard.Destroy();

        if (_roundsAndTurnsView != null)
            _roundsAndTurnsView.Destroy();

        base.ShutDownCleanUp();
    }

    protected override void ShowBallMarker()
    {
        //set lastball marker
        if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
        {
            // Turns have already advanced in PostShot, so prevPlayerTurn identifies the player who
            // just shot.
            int currentTurn = (int)prevPlayerTurn;
            if (bestShotsScore.ContainsKey(currentTurn))
            {
                float bestScore = (float)bestShotsScore[currentTurn][0];
                // For long drive a longer distance is better; for the other modes a shorter
                // distance from the pin is better. A tie never replaces the stored best ball.
                if (CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.LongDrive? lastShotScore > bestScore : lastShotScore  < bestScore  )
                {
                    CBall oldBallRecord = (CBall)bestShotsScore[currentTurn][1];
                    oldBallRecord.HideMarker();

                    bestShotsScore[currentTurn] = new object[2] { lastShotScore, currentBall };

                    currentBall.SetupMarker(currentTurn);
                    currentBall.ShowMarker();
                }
            }
            else
            {
                bestShotsScore[currentTurn] = new object[2] { lastShotScore, currentBall };
                currentBall.SetupMarker(currentTurn);
                currentBall.ShowMarker();
            }
        }
    }

    /// <summary>
    /// move the pin to the given distance
    /// </summary>
    /// <param name="distanceYards">The distance in yards.</param>
    protected void MovePinToDistance(float distanceYards)
    {
        // Keeps the current tee-to-pin direction and changes only the distance. The factor 0.9144
        // converts yards to metres, so 150 yd places the pin 137.16 m from the tee.
        Vector3 tee2Pin = pin.transform.position - tee.transform.position;
        tee2Pin.Normalize();
        tee2Pin *= distanceYards * 0.9144f;
        pin.transform.position = tee.transform.position + tee2Pin;
        // The pin is dropped to ground height, y = 0.
        pin.transform.position = new Vector3(pin.transform.position.x, 0f, pin.transform.position.z);
    }

    protected void DoPillPreShot(bool isDistanceToPin)
    {
            // The factor 1.09361 converts the scene distance in metres to yards before it goes to
            // the unit converter. isDistanceToPin is not used here.
            uiPillPanel.Display(true, Mathf.RoundToInt(UnitsConverter.Instance.GetDistance((pin.transform.position - tee.transform.position).magnitude * 1.09361f)));
    }

    /// <summary>
    /// move to the next round
    /// </summary>
    protected void AdvanceGameRound()
    {
        if (isReplay)
        {
            
        }
        else
        {
            iCurrentRound++;
            // Clamps the round counter so iCurrentRound never exceeds totalRoundsToPlay once the
            // game is over.
            if (iCurrentRound > totalRoundsToPlay)
            {
                iCurrentRound = totalRoundsToPlay;
                allRoundsComplete = true;
            }
        }
        
    }

    /// <summary>
    /// reset the round back to the starting round
    /// </summary>
    protected void ResetGameRound()
    {
        iCurrentRound = 1;
        allRoundsComplete = false;
    }

    /// <summary>
    /// reset the player turns back to the first player's turn
    /// </summary>
    protected void ResetPlayerTurns()
    {
        // ResetPlayerTurns is also reached at the end of a round, so the last shooter is recorded
        // before the turn wraps back to 1.
        prevPlayerTurn = iPlayerTurn; //need to know who was the last player.
        iPlayerTurn = 1u;
        
    }

    /// <summary>
    /// move to the next player's turn
    /// </summary>
    protected void AdvancePlayerTurns()
    {
        if (isReplay)
        {
            
        }
        else
        {
            prevPlayerTurn = iPlayerTurn; //need to know who was the last player.
            iPlayerTurn++;
            // Wraps the turn counter back to 1 after the last player.
            if (iPlayerTurn > players.Count)
            {
                iPlayerTurn = 1u;
            }
        }
        
    }

    /// <summary>
    /// update the challenge score and save it in the database
    /// </summary>
    /// <param name="score">The score.</param>
    protected void UpdateChallengeScore(float score)
    {
        // Scores are saved only for a signed-in user in a single-player game, and only when an
        // activity exists.
        if (activity == null || !LoginManager.IsUserLoggedIn || !this.IsSinglePlayer ) return;

        // Writes the score onto the stored record of the most recent flight, so this must run
        // after that flight has been stored.
        Data.Shot shot = Data.DataEntry.GetInstance<Data.Shot>(CFlightDataStorage.instance.GetMostRecentFlight().esnShotId);
        shot.Score = score;
        DatabaseManager.InsertOrUpdate(shot);
    }
}
