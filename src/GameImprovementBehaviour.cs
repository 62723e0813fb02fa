using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// Base of the game-improvement modes (bag mapping, wedge matrix): points of a setup, each played for a number of
/// shots, with a popup between points and a results view at the end. The game manager's loop drives it: nothing
/// starts before the setup view completes, and a shot is taken only while a point is in play (not while the popup
/// between points shows).
/// </summary>
public abstract class GameImprovementBehaviour : BaseGameBehaviour
{
    private const float MeterToYard = 1.09361f;
    private const string ExitButtonName = "EXIT";

    protected int currentPoint = -1;
    protected int currentShot;
    protected int maxShotsPerPoint;
    protected int maxBestShotsSelected;
    protected bool isCurrentPointCompleted;
    protected bool isReadyForShot;
    protected bool setupCompleted;
    protected Activity subActivity;

    /// <summary>The flights played in the point in play, for a redo of the point (the trimmed ones have
    /// already left the flight store).</summary>
    private readonly List<TFlightData> _pointFlights = new List<TFlightData>();
    /// <summary>Set while the game itself deletes flights (trimming a point, redoing it): those are not the
    /// player's deletes.</summary>
    private bool _isDeletingOwnFlights;

    protected GameImprovementBehaviour(float timeWatchBall)
    {
        ktWatchBall = new CKitchenTimer(timeWatchBall);
    }

    /// <summary>The number (from 1) of the point after the current one.</summary>
    protected virtual int NextPointNumber
    {
        get { return currentPoint + 2; }
    }

    public override bool IsReadyForGameStart
    {
        get { return setupCompleted; }
    }

    protected abstract bool IsCurrentTargetTheLastOne { get; }
    protected abstract string NewGameButtonName { get; }
    protected abstract string RestartGameButtonName { get; }

    public abstract int GetClubColorIndex(string clubName);
    public abstract void ShowSettings();
    public abstract JSONObject GetSavedSetup();
    public abstract void ClearSavedSetup();
    protected abstract void ShotStarted();
    protected abstract void ShotDone(Vector3 ballPosition);
    protected abstract void AddShotToCurrentTarget(Vector3 ballPosition);
    protected abstract void UpdateHUDPanel();
    protected abstract void UpdateTargetInfoPanel();
    protected abstract void SaveCurrentSetupsToPlayerPrefs();
    protected abstract void ShowFinalResult();
    protected abstract void ShowNextTargetPopup();
    protected abstract void StartSubActivity();
    protected abstract void FinishSubActivity();
    protected abstract void CleanupPrevPoint();
    protected abstract void SetupNextPoint();
    protected abstract void SetClub();

    /// <summary>Runs once the setup is complete (its activity has started then): the setup is kept for next time.</summary>
    public override void SetUp()
    {
        gamePlayersType = GAME_TYPE.SINGLE_PLAYER;
        SaveCurrentSetupsToPlayerPrefs();
    }

    /// <summary>The ball goes on the tee only while a point is in play.</summary>
    public override bool PrepareTee()
    {
        if (!isReadyForShot) return false;
        CreateNewBall();
        return true;
    }

    public override bool TakeShot()
    {
        if (!base.TakeShot()) return false;
        ShotStarted();
        return true;
    }

    /// <summary>The ball has been watched at rest: the shot is done where it lies.</summary>
    public override bool WatchShot()
    {
        if (!base.WatchShot()) return false;
        ShotDone(currentBall.transform.position);
        return true;
    }

    /// <summary>A new shot counts for the point; the point's last shot completes it, which shows the popup for the next
    /// point or, after the last point, the results. A replay counts nothing.</summary>
    public override bool PostShot()
    {
        if (!isReplay)
        {
            isCurrentPointCompleted = currentShot >= maxShotsPerPoint;
            _pointFlights.Add(CFlightDataStorage.instance.GetMostRecentFlight());
        }
        _isDeletingOwnFlights = true;
        AddShotToCurrentTarget(currentBall.transform.position);
        _isDeletingOwnFlights = false;
        if (!isReplay && !isCurrentPointCompleted)
        {
            currentShot++;
        }
        else if (!isReplay)
        {
            isReadyForShot = false;
            if (IsCurrentTargetTheLastOne)
            {
                FinishSubActivity();
                ShowFinalResult();
                SetGameOver();
            }
            else
            {
                ShowNextTargetPopup();
            }
        }
        return base.PostShot();
    }

    public virtual void NextPoint()
    {
        FinishSubActivity();
        CleanupPrevPoint();
        _pointFlights.Clear();
        currentPoint++;
        isCurrentPointCompleted = false;
        currentShot = 1;
        StartSubActivity();
        UpdateTargetInfoPanel();
        SetupNextPoint();
        SetClub();
        UpdateHUDPanel();
        isReadyForShot = true;
    }

    /// <summary>The point is played again from its first shot: its flights leave the store (and their tracers and
    /// stored shots), and a new sub-activity takes the new ones.</summary>
    public virtual void RedoPoint()
    {
        _isDeletingOwnFlights = true;
        foreach (var flight in _pointFlights.ToArray())
            CFlightDataStorage.instance.DeleteFlight(flight);
        _isDeletingOwnFlights = false;
        _pointFlights.Clear();
        FinishSubActivity();
        StartSubActivity();
        isCurrentPointCompleted = false;
        currentShot = 1;
        UpdateTargetInfoPanel();
        UpdateHUDPanel();
        isReadyForShot = true;
    }

    /// <summary>The last shot is deleted and played again.</summary>
    public void RedoShot()
    {
        numericDisplays.DeleteShot(CFlightDataStorage.instance.GetMostRecentFlight());
    }

    /// <summary>The first point's popup (the setup's activity started for a signed-in user); the player's deletes of
    /// flights reach the game from now on.</summary>
    protected virtual void StartGameplay()
    {
        if (LoginManager.IsUserLoggedIn && activity == null) StartActivity();
        currentPoint = -1;
        currentShot = 1;
        isCurrentPointCompleted = false;
        isReadyForShot = false;
        CFlightDataStorage.instance.OnFlightWasDeleted += OnStoredFlightDeleted;
        ShowNextTargetPopup();
    }

    public override void RequestExitGame()
    {
        _gameExitPanel.Show(NewGameButtonName, RestartGameButtonName, ExitButtonName,
            () =>
            {
                _gameExitPanel.Hide();
                NewGame();
            },
            () =>
            {
                _gameExitPanel.Hide();
                RepeatGame();
            },
            () =>
            {
                _gameExitPanel.Hide();
                ExitGame();
            });
    }

    /// <summary>The same setup again from its first point: no flights or tracers are left.</summary>
    public override void ResetGame()
    {
        FinishSubActivity();
        base.ResetGame();
        var storage = CFlightDataStorage.instance;
        storage.OnFlightWasDeleted -= OnStoredFlightDeleted;
        tracerManager.DestroyLastAmount(storage.ShotsCount);
        storage.ClearAllData();
        numericDisplays.NewSession();
        _pointFlights.Clear();
        StartGameplay();
    }

    protected virtual void ExitGame()
    {
        ShutDownRequest();
    }

    protected virtual void NewGame()
    {
        IsNewGame = true;
    }

    protected virtual void RepeatGame()
    {
        IsPlayAgain = true;
    }

    /// <summary>The player deleted the point's last shot: it is played again.</summary>
    protected virtual void OnFlightWasDeleted(TFlightData flightData)
    {
        _pointFlights.Remove(flightData);
        isCurrentPointCompleted = false;
        isReadyForShot = true;
        UpdateTargetInfoPanel();
    }

    /// <summary>Where the ball lies from the tee, in yards: x to the right, y downrange.</summary>
    protected Vector2 GetRelativeBallPos(Vector3 ballPosition, Vector3 teePosition)
    {
        var offset = (ballPosition - teePosition) * MeterToYard;
        return new Vector2(offset.x, offset.z);
    }

    /// <summary>The dials show the shot that has come to rest.</summary>
    protected void ShowBallHitResult()
    {
        uiDialsHUD.SetActive(true);
        panelFade.FadeIn();
    }

    protected void OnDeleteShotButtonClick()
    {
        RedoShot();
    }

    protected void OnReplayShotButtonClick()
    {
        numericDisplays.ReplayShot();
    }

    protected void OnStoredFlightDeleted(TFlightData flightData)
    {
        if (!_isDeletingOwnFlights) OnFlightWasDeleted(flightData);
    }
}
