using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// Base of every game mode: players, rounds and turns, the ball, the camera and the per-shot state machine that
/// CGameManager drives (set up, prepare the tee, take, watch and post the shot, next turn, game over). It takes the
/// scene's views from the game manager's UI holder when it is made.
/// </summary>
public abstract class BaseGameBehaviour
{
    public enum GAME_TYPE
    {
        SINGLE_PLAYER,
        MULTI_PLAYER
    }

    private const float NextUpSeconds = 2f;
    private const float MidFlightFraction = 0.5f;

    protected GAME_TYPE gamePlayersType;
    protected List<PLAYER> players = new List<PLAYER>();
    protected uint iPlayerTurn = 1;
    protected uint prevPlayerTurn;
    protected uint iCurrentRound = 1;
    protected uint totalRoundsToPlay;
    protected bool allRoundsComplete;
    protected bool isReplay;

    protected PanelFade panelFade;
    protected GameSettings gameSettings;
    protected ClubPopUpManager clubPopUpManager;
    protected TracerManager tracerManager;
    protected NumericDisplays numericDisplays;
    protected CGolfCamera golfCameraManager;
    protected GameExitPanelView _gameExitPanel;
    protected PreAndPostShotPillView uiPillPanel;
    protected GameObject uiDialsHUD;
    protected GameObject uiClubSelect;
    protected GameObject pin;
    protected GameObject tee;
    protected CBall currentBall;
    protected Activity activity;

    protected CKitchenTimer KTWatchNextUp = new CKitchenTimer(NextUpSeconds);
    protected CKitchenTimer ktWatchBall = new CKitchenTimer(0f);
    protected CKitchenTimer ktWatchWinnerScreen = new CKitchenTimer(0f);

    /// <summary>Balls already played, left where they came to rest.</summary>
    private readonly List<CBall> _prevBalls = new List<CBall>();

    protected BaseGameBehaviour()
    {
        var ui = CGameManager.instance.UiHolder;
        numericDisplays = ui.NumericDisplays;
        uiDialsHUD = numericDisplays.gameObject;
        panelFade = uiDialsHUD.GetComponent<PanelFade>();
        gameSettings = ui.GameSettings;
        clubPopUpManager = ui.ClubPopUpManager;
        uiClubSelect = clubPopUpManager.gameObject;
        tracerManager = ui.TracerManager;
        _gameExitPanel = ui.GameExitPanel;
        uiPillPanel = GameObject.FindGameObjectWithTag("MainCanvas").GetComponentInChildren<PreAndPostShotPillView>(true);
        golfCameraManager = Object.FindObjectOfType<CGolfCamera>();
        pin = Object.FindObjectOfType<PinManager>().gameObject;
        tee = CSimulationManager.instance.tee.gameObject;
    }

    protected string CurrentClubName
    {
        get { return clubPopUpManager.CurrentClubName; }
    }

    public virtual bool IsSinglePlayer
    {
        get { return gamePlayersType == GAME_TYPE.SINGLE_PLAYER; }
    }

    /// <summary>A mode with nothing to choose first starts at once.</summary>
    public virtual bool IsReadyForGameStart
    {
        get { return true; }
    }

    public virtual bool IsPlayAgain { get; protected set; }

    public virtual bool IsNewGame { get; protected set; }

    protected virtual CGolfCamera.CAMERA_BEHAVIOR DefaultCameraBehavior
    {
        get { return CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE; }
    }

    /// <summary>One player: the signed-in user (whose activity starts) or a guest, with the hand of the settings.</summary>
    public virtual void SetUp()
    {
        gamePlayersType = GAME_TYPE.SINGLE_PLAYER;
        bool signedIn = LoginManager.IsUserLoggedIn;
        string name = signedIn ? (LoginManager.UserData.FirstName + " " + LoginManager.UserData.LastName).Trim() : "";
        AddPlayerToGame(signedIn ? LoginManager.UserData.Id.ToString() : "ID1", name == "" ? "Player1" : name, gameSettings.IsHandnessLefty);
        if (signedIn)
            StartActivity();
    }

    public virtual bool PrepareTee()
    {
        CreateNewBall();
        return true;
    }

    /// <summary>True once the ball is launched; a replay's flight is marked as one.</summary>
    public virtual bool TakeShot()
    {
        isReplay = CGameManager.instance.IsReplay;
        return CSimulationManager.instance.ballLaunched;
    }

    /// <summary>Runs the watch hooks each frame: the common one, the mid-flight one from half the flight on, and once
    /// the ball is at rest the one whose answer ends the watch.</summary>
    public virtual bool WatchShot()
    {
        ProcessWatchShot_Common();
        if (CSimulationManager.instance.isSimulationComplete)
            return ProcessWatchShot_IsSimulationComplete();
        if (currentBall.GetTrajectory().IsMidFlight(MidFlightFraction))
            ProcessWatchShot_BallIsMidFlight();
        return false;
    }

    public virtual bool PostShot()
    {
        ktWatchBall.Reset();
        return true;
    }

    public virtual bool SetNextTurn()
    {
        CSimulationManager.instance.ResetScene();
        return true;
    }

    /// <summary>Ends when the player asked for a new game or the same one again.</summary>
    public virtual bool GameOver()
    {
        return IsPlayAgain || IsNewGame;
    }

    public virtual void RequestExitGame()
    {
        ShutDownRequest();
    }

    /// <summary>The same game from its start: no kept balls, timers counting again, a new activity for a signed-in
    /// user.</summary>
    public virtual void ResetGame()
    {
        DestroyPrevBalls();
        CSimulationManager.instance.ResetScene();
        IsPlayAgain = false;
        IsNewGame = false;
        isReplay = false;
        KTWatchNextUp.Reset();
        ktWatchBall.Reset();
        ktWatchWinnerScreen.Reset();
        if (activity != null)
            StartActivity();
    }

    public virtual void ShutDownCleanUp()
    {
        DestroyPrevBalls();
        SessionAndActivityManager.Instance.CloseActivity();
    }

    protected virtual void ShowBallMarker()
    {
    }

    /// <summary>The game's activity, for a signed-in user only (null for a guest).</summary>
    protected virtual void StartActivity()
    {
        activity = SessionAndActivityManager.Instance.StartActivity(CGameManager.instance.currentGameType);
    }

    /// <summary>The ball is at rest: true once it has been watched for the watch-ball time.</summary>
    protected virtual bool ProcessWatchShot_IsSimulationComplete()
    {
        ktWatchBall.UpdateDeltaTime();
        return ktWatchBall.isDone;
    }

    protected virtual void ProcessWatchShot_BallIsMidFlight()
    {
    }

    protected virtual void ProcessWatchShot_Common()
    {
    }

    protected void AddPlayerToGame(string id, string name, bool isLefty)
    {
        players.Add(new PLAYER { playerName = name, isLHanded = isLefty });
    }

    protected void CleanUpReplay()
    {
        isReplay = false;
    }

    /// <summary>The simulation's ball is the one in play, put on the tee.</summary>
    protected void CreateNewBall()
    {
        currentBall = CSimulationManager.instance.ball;
        currentBall.PlaceAt(tee.transform.position);
    }

    protected void SetGameOver()
    {
        CGameManager.instance.IsGameOver = true;
    }

    /// <summary>The ball just played stays where it came to rest; a copy of it becomes the simulation's ball.</summary>
    protected void AddCurrentBallToPrevBalls()
    {
        _prevBalls.Add(currentBall);
        var simulation = CSimulationManager.instance;
        if (simulation.ball == currentBall)
            simulation.ball = Object.Instantiate(currentBall);
    }

    protected void ShutDownRequest()
    {
        CGameManager.instance.RequestShutdown(false);
    }

    private void DestroyPrevBalls()
    {
        foreach (var ball in _prevBalls)
            if (ball != null)
                Object.Destroy(ball.gameObject);
        _prevBalls.Clear();
    }
}
