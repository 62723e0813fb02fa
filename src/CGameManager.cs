using System;
using System.Linq;
using DalviRelWrapper;
using Security;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Owns the game scene: the current game mode, the shot state and the scene's UI holder. Each shot from the launch
/// monitor is stored, flown by the ball and shown on the dials. Practice runs on this manager alone; any other mode
/// plugs in as a BaseGameBehaviour that the state loop drives (set up, prepare the tee, take, watch and post the
/// shot, next turn, game over).
/// </summary>
public partial class CGameManager : MonoBehaviour
{
    public enum GAME_RULES_TYPE
    {
        None,
        Practice,
        LongDrive,
        Bullseye,
        ClosestToPin,
        SkillsAssessment,
        BagMapping,
        WedgeMatrix
    }

    public enum GAMESTATE
    {
        SETUP,
        RUNNING,
        GAME_OVER,
        SHUTDOWN
    }

    public enum GAME_SUBSTATE
    {
        PREPARE_TEE,
        TAKE_SHOT,
        WATCH_SHOT,
        POST_SHOT
    }

    private const string NewSessionButtonName = "NEW SESSION";
    private const string ResumeButtonName = "RESUME";
    private const string ExitButtonName = "EXIT";
    private const float WatchBallSeconds = 3f;
    private const float WinnerScreenSeconds = 5f;

    public static CGameManager instance;

    public GameUIHolder UiHolder;
    public GAME_RULES_TYPE currentGameType;
    public GAMESTATE gameState;
    public GAME_SUBSTATE gameSubState;
    public bool isReplayReady;
    public bool shutdownComplete;

    public event Action OnShotStarted;
    public event Action OnShotEnded;

    public bool IsReplay { get; private set; }
    public bool IsGameOver { get; set; }

    private BaseGameBehaviour _gameBehaviour;
    private TFlightData _shotFlight;

    /// <summary>True while the game waits for a shot and no ball is in flight.</summary>
    public bool IsReadyForShot => gameState == GAMESTATE.RUNNING && gameSubState == GAME_SUBSTATE.TAKE_SHOT &&
                                  !CSimulationManager.instance.ballLaunched;

    private void Awake()
    {
        instance = this;
        currentGameType = CGameSelectManager.GameSelected;
    }

    private void Start()
    {
        SecurityWrapperService.Instance.OnShotResult += OnDeviceShot;
        UnitsConverter.Instance.OnUnitsChanged += OnUnitsChanged;
    }

    private void OnDestroy()
    {
        SecurityWrapperService.Instance.OnShotResult -= OnDeviceShot;
        UnitsConverter.Instance.OnUnitsChanged -= OnUnitsChanged;
    }

    /// <summary>How a challenge's shot scores make its score: the closest shot, the longest drive, the points summed.</summary>
    public static DatabaseManager.QueryAggregateFunc ConvertGameTypeToQueryAggregateFunc(GAME_RULES_TYPE gameType)
    {
        switch (gameType)
        {
            case GAME_RULES_TYPE.ClosestToPin:
                return DatabaseManager.QueryAggregateFunc.Min;
            case GAME_RULES_TYPE.LongDrive:
                return DatabaseManager.QueryAggregateFunc.Max;
            case GAME_RULES_TYPE.Bullseye:
                return DatabaseManager.QueryAggregateFunc.Sum;
            default:
                throw new ArgumentOutOfRangeException(nameof(gameType), gameType, "not a challenge");
        }
    }

    /// <summary>
    /// Keeps a received shot in the database when a user is signed in (the shot path calls this for each new flight,
    /// not for replays, before handing the flight on: the flight's esnShotId becomes the stored shot's id), and hands
    /// the stored shot to the practice area. A deleted flight of the session then marks its stored shot deleted.
    /// </summary>
    public void StoreShot(TFlightData flightData)
    {
        if (!LoginManager.IsUserLoggedIn)
            return;
        var shot = SessionAndActivityManager.Instance.AddShot(flightData);
        _practiceAreaController?.SaveShotData(shot);
    }

    public string GetCurrentClubName()
    {
        return UiHolder.ClubPopUpManager.CurrentClubName;
    }

    #region Game loop

    private void Update()
    {
        switch (gameState)
        {
            case GAMESTATE.SETUP:
                UpdateSetup();
                break;
            case GAMESTATE.RUNNING:
                UpdateRunning();
                break;
            case GAMESTATE.GAME_OVER:
                UpdateGameOver();
                break;
        }
    }

    /// <summary>Runs from the first frame, once every view has started.</summary>
    private void UpdateSetup()
    {
        if (_gameBehaviour == null)
        {
            UiHolder.NumericDisplays.SetPanels();
            _gameBehaviour = CreateGameBehaviour();
            if (_gameBehaviour == null)
            {
                SetUpPracticeArea();
                Run(GAME_SUBSTATE.TAKE_SHOT);
                return;
            }
        }
        if (!_gameBehaviour.IsReadyForGameStart) return;
        _gameBehaviour.SetUp();
        Run(GAME_SUBSTATE.PREPARE_TEE);
    }

    private void Run(GAME_SUBSTATE subState)
    {
        gameState = GAMESTATE.RUNNING;
        gameSubState = subState;
    }

    /// <summary>The mode's behaviour; none for practice. A challenge has its next-player popup.</summary>
    private BaseGameBehaviour CreateGameBehaviour()
    {
        switch (currentGameType)
        {
            case GAME_RULES_TYPE.Practice:
                return null;
            case GAME_RULES_TYPE.BagMapping:
                return new BagMappingGameType(WatchBallSeconds);
            case GAME_RULES_TYPE.WedgeMatrix:
                return new WedgeMatrixGameType(WatchBallSeconds);
            case GAME_RULES_TYPE.ClosestToPin:
                NextPlayerPopUp.Create();
                return new ClosestToPinGameType(WatchBallSeconds, WinnerScreenSeconds);
            case GAME_RULES_TYPE.LongDrive:
                NextPlayerPopUp.Create();
                return new LongDriveGameType(WatchBallSeconds, WinnerScreenSeconds);
            case GAME_RULES_TYPE.Bullseye:
                NextPlayerPopUp.Create();
                return new TargetPracticeGameType(WatchBallSeconds, WinnerScreenSeconds);
            default:
                return null;
        }
    }

    private void UpdateRunning()
    {
        // The exit panel's new or repeat, chosen during play, ends the game as its results would.
        if (_gameBehaviour != null && (_gameBehaviour.IsNewGame || _gameBehaviour.IsPlayAgain))
        {
            gameState = GAMESTATE.GAME_OVER;
            return;
        }
        switch (gameSubState)
        {
            case GAME_SUBSTATE.PREPARE_TEE:
                if (_gameBehaviour.PrepareTee())
                    gameSubState = GAME_SUBSTATE.TAKE_SHOT;
                break;
            case GAME_SUBSTATE.TAKE_SHOT:
                if (_gameBehaviour != null ? _gameBehaviour.TakeShot() : CSimulationManager.instance.ballLaunched)
                    gameSubState = GAME_SUBSTATE.WATCH_SHOT;
                break;
            case GAME_SUBSTATE.WATCH_SHOT:
                if (_gameBehaviour != null ? _gameBehaviour.WatchShot() : CSimulationManager.instance.isSimulationComplete)
                {
                    EndShot();
                    gameSubState = GAME_SUBSTATE.POST_SHOT;
                }
                break;
            case GAME_SUBSTATE.POST_SHOT:
                PostShot();
                break;
        }
    }

    private void PostShot()
    {
        if (_gameBehaviour == null)
        {
            CSimulationManager.instance.ResetScene();
            gameSubState = GAME_SUBSTATE.TAKE_SHOT;
        }
        else if (_gameBehaviour.PostShot())
        {
            if (IsGameOver)
                gameState = GAMESTATE.GAME_OVER;
            else if (_gameBehaviour.SetNextTurn())
                gameSubState = GAME_SUBSTATE.PREPARE_TEE;
        }
    }

    /// <summary>Waits for the player's choice on the results: play the same game again or set up a new one.</summary>
    private void UpdateGameOver()
    {
        if (!_gameBehaviour.GameOver()) return;
        if (_gameBehaviour.IsNewGame)
        {
            RequestShutdown(true);
            return;
        }
        _gameBehaviour.ResetGame();
        IsGameOver = false;
        Run(GAME_SUBSTATE.PREPARE_TEE);
    }

    #endregion

    #region Shots

    /// <summary>A shot from the launch monitor, taken only while the game waits for one.</summary>
    private void OnDeviceShot(RIPEShotResultType shot)
    {
        if (!IsReadyForShot)
        {
            AppLog.Log("Shot " + shot.shotId + " ignored: no shot is awaited", true);
            return;
        }
        var flight = CreateFlightData(shot);
        StoreShot(flight);
        CFlightDataStorage.instance.AddFlight(flight);
        StartShot(flight, false);
    }

    /// <summary>The device's shot as the program keeps it, named after the current club, its trajectory moved onto
    /// the tee.</summary>
    private TFlightData CreateFlightData(RIPEShotResultType shot)
    {
        string clubName = GetCurrentClubName();
        return new TFlightData
        {
            esnShotId = shot.shotId,
            timeOfHit = Time.time,
            dateOfHit = DateTime.Now,
            clubName = clubName,
            clubTypeID = Club.GetClubIDFromName(clubName),
            isLefty = UiHolder.GameSettings.IsHandnessLefty,
            isValid = true,
            IsFlightDataComplete = true,
            totalSpeedMPH = shot.speed.totalSpeed,
            launchAngle = shot.speed.launchAngle,
            horizontalAngle = shot.speed.horizontalAngle,
            side = shot.speed.horizontalAngle,
            backSpin = shot.spin.backSpin,
            sideSpin = shot.spin.sideSpin,
            totalSpin = shot.spin.totalSpin,
            spinAxis = shot.spin.spinAxis,
            carry = shot.carry,
            roll = shot.roll,
            offline = shot.offline,
            maxHeight = shot.maxHeight,
            travelTime = shot.flightTime,
            descentAngle = shot.descentAngle,
            carryPosX = shot.offline,
            carryPosY = shot.carry,
            totalPosX = shot.offline,
            totalPosY = shot.carry + shot.roll,
            trajectory = shot.trajectory.Select(p => new TFlightPoint { location = TFlightData.TeePosition + p }).ToList()
        };
    }

    /// <summary>Launches the ball with this flight and animates the dials; a replay keeps the selected shot.</summary>
    private void StartShot(TFlightData flight, bool isReplay)
    {
        IsReplay = isReplay;
        isReplayReady = false;
        _shotFlight = flight;
        CSimulationManager.instance.LaunchBall(flight, isReplay);
        OnShotStarted?.Invoke();
        BlockButtonsDuringShot(true);
        UiHolder.NumericDisplays.ResetDials(false);
    }

    private void EndShot()
    {
        if (!IsReplay)
            UiHolder.TracerManager.AddTracer(_shotFlight);
        PracticeShotEnded();
        OnShotEnded?.Invoke();
        BlockButtonsDuringShot(false);
        if (IsReplay)
        {
            IsReplay = false;
            UiHolder.NumericDisplays.ResetDialsAfterReplay();
        }
        isReplayReady = true;
    }

    private void BlockButtonsDuringShot(bool block)
    {
        UiHolder.NumericDisplays.BlockButtonsDuringShot(block);
        UiHolder.PauseMenuObj.GetComponent<PauseMenu>().BlockButtonsDuringShot(block);
    }

    /// <summary>Flies the shot selected on the dials again.</summary>
    public void RequestShotReplay()
    {
        var flight = CFlightDataStorage.instance.GetFlightData(UiHolder.NumericDisplays.SelectedShot - 1);
        if (flight == null || !isReplayReady || !IsReadyForShot) return;
        StartShot(flight, true);
    }

    /// <summary>Starts the session again: no shots, tracers or lines.</summary>
    public void NewSession()
    {
        UiHolder.TracerManager.DestroyLastAmount(CFlightDataStorage.instance.ShotsCount);
        CFlightDataStorage.instance.ClearAllData();
        UiHolder.NumericDisplays.NewSession();
        isReplayReady = false;
        ResetPracticeArea();
        SessionAndActivityManager.Instance.CloseActivity();
    }

    /// <summary>The dials are titled again in the new units and show the selected shot in them.</summary>
    private void OnUnitsChanged()
    {
        if (gameState == GAMESTATE.SETUP) return;
        UiHolder.NumericDisplays.SetPanels();
        UiHolder.NumericDisplaysStatic.OnUnitsChanged();
        UiHolder.NumericDisplays.ResetDialsAfterReplay();
    }

    #endregion

    #region Exit

    /// <summary>A mode's behaviour asks in its own way; practice offers a new session, going on, or leaving.</summary>
    public void RequestExitGame(GameExitPanelView exitPanel)
    {
        if (_gameBehaviour != null)
        {
            _gameBehaviour.RequestExitGame();
            return;
        }
        exitPanel.Show(NewSessionButtonName, ResumeButtonName, ExitButtonName,
            () =>
            {
                exitPanel.Hide();
                NewSession();
            },
            exitPanel.Hide,
            () =>
            {
                exitPanel.Hide();
                RequestShutdown(false);
            });
    }

    /// <summary>Ends the game: the game scene again when restarting, otherwise the main menu.</summary>
    public void RequestShutdown(bool restart)
    {
        gameState = GAMESTATE.SHUTDOWN;
        _gameBehaviour?.ShutDownCleanUp();
        ResetPracticeArea();
        UiHolder.NumericDisplays.Clean();
        UiHolder.NumericDisplaysStatic.Clean();
        shutdownComplete = true;
        SceneManager.LoadScene(restart ? LoadLvls.GameLevelName : LoadLvls.MainMenuLevelName);
    }

    #endregion
}
