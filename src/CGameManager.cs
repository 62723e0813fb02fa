using System;
using UnityEngine;

/// <summary>
/// Owns the game scene: the current game mode, the shot state and the scene's UI holder.
/// </summary>
public class CGameManager : MonoBehaviour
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
        RUNNING
    }

    public enum GAME_SUBSTATE
    {
        TAKE_SHOT
    }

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
    public bool IsGameOver { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public static DatabaseManager.QueryAggregateFunc ConvertGameTypeToQueryAggregateFunc(GAME_RULES_TYPE gameType)
    {
        throw new NotImplementedException("[challenge]");
    }

    /// <summary>
    /// Keeps a received shot in the database when a user is signed in (the shot path calls this for each new flight,
    /// not for replays, before handing the flight on: the flight's esnShotId becomes the stored shot's id). A deleted
    /// flight of the session then marks its stored shot deleted.
    /// </summary>
    public void StoreShot(TFlightData flightData)
    {
        if (LoginManager.IsUserLoggedIn)
            SessionAndActivityManager.Instance.AddShot(flightData);
    }

    public string GetCurrentClubName()
    {
        throw new NotImplementedException("[range]");
    }

    public void RequestExitGame(GameExitPanelView exitPanel)
    {
        throw new NotImplementedException("[range]");
    }

    public void RequestShutdown(bool restart)
    {
        throw new NotImplementedException("[range]");
    }

    public void RequestShotReplay()
    {
        throw new NotImplementedException("[range]");
    }

    public void NewSession()
    {
        throw new NotImplementedException("[range]");
    }
}
