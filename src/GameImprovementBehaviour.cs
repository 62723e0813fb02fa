using System;
using Data;
using UnityEngine;

/// <summary>
/// Base of the game-improvement modes (bag mapping, wedge matrix): points of a setup, each played for a number of
/// shots, with a popup between points and a results view at the end.
/// </summary>
public abstract class GameImprovementBehaviour : BaseGameBehaviour
{
    protected int currentPoint = -1;
    protected int currentShot;
    protected int maxShotsPerPoint;
    protected int maxBestShotsSelected;
    protected bool isCurrentPointCompleted;
    protected bool isReadyForShot;
    protected bool setupCompleted;
    protected Activity subActivity;

    private readonly float _timeWatchBall;

    protected GameImprovementBehaviour(float timeWatchBall)
    {
        _timeWatchBall = timeWatchBall;
    }

    protected virtual int NextPointNumber
    {
        get { throw new NotImplementedException("[improve]"); }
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

    public override bool WatchShot()
    {
        throw new NotImplementedException("[improve]");
    }

    public virtual void NextPoint()
    {
        throw new NotImplementedException("[improve]");
    }

    public virtual void RedoPoint()
    {
        throw new NotImplementedException("[improve]");
    }

    public void RedoShot()
    {
        throw new NotImplementedException("[improve]");
    }

    protected virtual void StartGameplay()
    {
        throw new NotImplementedException("[improve]");
    }

    protected virtual void ExitGame()
    {
        throw new NotImplementedException("[improve]");
    }

    protected virtual void NewGame()
    {
        throw new NotImplementedException("[improve]");
    }

    protected virtual void RepeatGame()
    {
        throw new NotImplementedException("[improve]");
    }

    protected virtual void OnFlightWasDeleted(TFlightData flightData)
    {
        throw new NotImplementedException("[improve]");
    }

    protected Vector2 GetRelativeBallPos(Vector3 ballPosition, Vector3 teePosition)
    {
        throw new NotImplementedException("[improve]");
    }

    protected void ShowBallHitResult()
    {
        throw new NotImplementedException("[improve]");
    }

    protected void OnDeleteShotButtonClick()
    {
        throw new NotImplementedException("[improve]");
    }

    protected void OnReplayShotButtonClick()
    {
        throw new NotImplementedException("[improve]");
    }
}
