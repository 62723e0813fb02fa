using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// Base of every game mode: players, rounds and turns, the ball, the camera and the per-shot state machine.
/// </summary>
public abstract class BaseGameBehaviour
{
    public enum GAME_TYPE
    {
        SINGLE_PLAYER,
        MULTI_PLAYER
    }

    protected GAME_TYPE gamePlayersType;
    protected List<PLAYER> players = new List<PLAYER>();
    protected uint iPlayerTurn;
    protected uint prevPlayerTurn;
    protected uint iCurrentRound;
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

    protected CKitchenTimer KTWatchNextUp;
    protected CKitchenTimer ktWatchBall;
    protected CKitchenTimer ktWatchWinnerScreen;

    protected string CurrentClubName
    {
        get { throw new NotImplementedException("[challenge]"); }
    }

    public virtual bool IsSinglePlayer
    {
        get { throw new NotImplementedException("[challenge]"); }
    }

    public virtual bool IsReadyForGameStart
    {
        get { throw new NotImplementedException("[challenge]"); }
    }

    public virtual bool IsPlayAgain { get; protected set; }

    public virtual bool IsNewGame { get; protected set; }

    protected virtual CGolfCamera.CAMERA_BEHAVIOR DefaultCameraBehavior
    {
        get { throw new NotImplementedException("[challenge]"); }
    }

    public virtual void SetUp()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool PrepareTee()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool TakeShot()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool WatchShot()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool PostShot()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool SetNextTurn()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual bool GameOver()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual void RequestExitGame()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual void ResetGame()
    {
        throw new NotImplementedException("[challenge]");
    }

    public virtual void ShutDownCleanUp()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected virtual void ShowBallMarker()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected virtual void StartActivity()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected virtual bool ProcessWatchShot_IsSimulationComplete()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected virtual void ProcessWatchShot_BallIsMidFlight()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected virtual void ProcessWatchShot_Common()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void AddPlayerToGame(string id, string name, bool isLefty)
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void CleanUpReplay()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void CreateNewBall()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void SetGameOver()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void AddCurrentBallToPrevBalls()
    {
        throw new NotImplementedException("[challenge]");
    }

    protected void ShutDownRequest()
    {
        throw new NotImplementedException("[challenge]");
    }
}
