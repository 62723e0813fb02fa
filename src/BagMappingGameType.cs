/*
 * Runs a bag-mapping session in which the player hits a set number of shots with each club in a
 * list of points and gets a per-club result at the end. The setup view collects the clubs and
 * limits and calls SetupCompleted, which builds the game data and starts gameplay. During play,
 * WatchShot saves the carry position, ShotDone builds the shot record and AddShotToCurrentTarget
 * stores it on the active point. Once a point is complete, AddShotDataToShotList trims it to the
 * best shots. The setup is kept as JSON in PlayerPrefs and reused for repeat games.
 */
using DalviRelWrapper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagMappingGameType : GameImprovementBehaviour, IBagMappingGameType, IGameImprovementGameType
{
    /// <summary>
    /// PlayerPrefs key that holds the JSON built by GetCurrentSetupJson; GetSavedSetup reads it
    /// back and ClearSavedSetup deletes it.
    /// </summary>
    private const string BM_SetupKey = "BM_Setup";

    /// <summary>
    /// Field names in the setup JSON, shared by GetCurrentSetupJson and whatever reads the saved
    /// setup.
    /// </summary>
    public const string DistancesListKey = "BMDistancesList";
    public const string ClubsListKey = "BMClubsList";
    public const string ShotsPerTargetKey = "BMShotsPerTarget";
    public const string BestShotsSelectedKey = "BMBestShotsSelected";
    public const string IntendedGapKey = "BMIntendedGap";
    public const string GapToleranceKey = "BMGapTolerance";
    public const string IsLeftyKey = "BMIsLefty";

    private BagMappingHudView _hudView = null;
    private BagMappingPointInfoView _pointInfoView = null;
    private BagMappingSetupView _bagMappingSetupView = null;
    private BagMappingNextPointPopupView _nextPointView = null;
    private BagMappingResultsView _resultsView = null;

    /// <summary>
    /// Created in SetupCompleted and set to null in NewGame, so GameData and ActivePoint have no
    /// data between those two calls.
    /// </summary>
    private BagMappingGameData _gameData = null;
    private BagMappingShotData _currentShotData;

    /// <summary>
    /// Field names in the activity's AdditionalData JSON, written in StartGameplay.
    /// </summary>
    const string IntendedGapDataKey = "IntendedGap";
    const string GapToleranceDataKey = "GapTolerance";

    private const string NewGameButtonNameString = "NEW BAG MAPPING";
    private const string RestartGameButtonNameString = "REPEAT BAG MAPPING";

    /// <summary>
    /// Carry landing point relative to the tee, saved in WatchShot and read by ShotDone.
    /// </summary>
    private Vector2 _carryBallPos;
    private bool _carryPosWasSaved = false;

    /// <summary>
    /// The HUD and the point-info view are wired up here once. The setup view is created by
    /// ShowSettings, so a new game opens on the setup screen.
    /// </summary>
    public BagMappingGameType(float timeWatchBall)
        : base(timeWatchBall)
    {
        _hudView = CGameManager.instance.UiHolder.BagMappingHudView;
        _hudView.Setup(this);

        _pointInfoView = BagMappingPointInfoView.Create();
        _pointInfoView.ShowButtons(false);
        _pointInfoView.OnDeleteButtonClick.AddListener(OnDeleteShotButtonClick);
        _pointInfoView.OnReplayButtonClick.AddListener(OnReplayShotButtonClick);

        _hudView.ShowLite();

        CSimulationManager.instance.SetBallTracerHasColor(true);

        ShowSettings();
    }

    /// <summary>
    /// The current point, or null while no points are set; currentPoint indexes the list directly.
    /// </summary>
    private BagMappingPointSetup ActivePoint
    {
        get
        {
            if (GameData.Points == null || GameData.Points.Count == 0)
                return null;

            return GameData.Points[currentPoint];
        }
    }

    private BagMappingPointSetup NextPointInList
    {
        get
        {
            if (GameData.Points == null || GameData.Points.Count == 0)
                return null;

            // Index is currentPoint + 1, so this is only read from ShowNextTargetPopup, when
            // another point follows.
            return GameData.Points[currentPoint + 1];
        }
    }

    protected override void ShotStarted()
    {
        // Locks the active point in the setup view while a shot is in flight. RedoPoint unlocks
        // it.
        _bagMappingSetupView.BlockTarget(currentPoint, true);
        _pointInfoView.ShowButtons(false);
    }

    protected override void StartGameplay()
    {
        base.StartGameplay();

        _pointInfoView.gameObject.SetActive(true);

        // For logged-in users, the intended gap and tolerance are stored on the activity, rounded
        // to whole numbers by "F0" (12.6 becomes "13").
        if (LoginManager.IsUserLoggedIn)
        {
            var additionalData = new JSONObject();
            additionalData.AddField(IntendedGapDataKey, _gameData.IntendedGap.ToString("F0"));
            additionalData.AddField(GapToleranceDataKey, _gameData.GapTolerance.ToString("F0"));
            // Every double quote gets a backslash, so {"IntendedGap":"10"} is stored as
            // {\"IntendedGap\":\"10\"}.
            activity.AdditionalData = additionalData.ToString().Replace("\"", "\\\"");
            activity.IsDirty = true;
            DatabaseManager.InsertOrUpdate(activity);
        }
    }

    public override bool WatchShot()
    {
        // Carry position is captured once, on the first frame the ball has landed; later frames
        // would record roll rather than carry. The flag is cleared when the shot is added to the
        // list or was a replay.
        if (CSimulationManager.instance.ballHasLanded
            && !_carryPosWasSaved)
        {
            _carryBallPos = GetRelativeBallPos(currentBall.transform.position, tee.transform.position);
            _carryPosWasSaved = true;
        }

        return base.WatchShot();
    }

    /// <summary>
    /// Returns the point index for any club name, so every shot of one point gets the same color
    /// index.
    /// </summary>
    public override int GetClubColorIndex(string clubName)
    {
        return currentPoint;
    }

    #region Game logic

    /// <summary>
    /// Combines the most recent flight with the final position and the carry position saved in
    /// WatchShot; both positions are relative to the tee.
    /// </summary>
    protected override void ShotDone(Vector3 ballPosition)
    {
        Vector2 totalBallPos = GetRelativeBallPos(ballPosition, tee.transform.position);
        _currentShotData = new BagMappingShotData(CFlightDataStorage.instance.GetMostRecentFlight(), totalBallPos, _carryBallPos);
        ShowBallHitResult();
    }

    protected override void AddShotToCurrentTarget(Vector3 ballPosition)
    {
        // A replay is shown but not stored. The carry flag is cleared so the next real shot
        // records its own carry.
        if (isReplay)
        {
            _carryPosWasSaved = false;
            _pointInfoView.ShowButtons(true);
            return;
        }

        AddShotDataToShotList(_currentShotData);

        if (LoginManager.IsUserLoggedIn)
        {
            // Copies the carry and total positions onto the last stored shot of the activity. This
            // assumes that shot is the one just added.
            Data.Shot shot = SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();
            shot.CarryPosX = _currentShotData.CarryBallPosition.x;
            shot.CarryPosY = _currentShotData.CarryBallPosition.y;
            shot.TotalPosX = _currentShotData.TotalBallPosition.x;
            shot.TotalPosY = _currentShotData.TotalBallPosition.y;
            shot.IsDirty = true;
            DatabaseManager.InsertOrUpdate(shot);
        }
        
        UpdateHUDPanel();
        UpdateTargetInfoPanel();

        _pointInfoView.ShowButtons(true);
    }

    /// <summary>
    /// Adds the shot and clears the carry flag so the next shot saves a new carry position.
    /// </summary>
    private void AddShotDataToShotList(BagMappingShotData shotData)
    {
        ActivePoint.AddShot(shotData);
        _carryPosWasSaved = false;

        // Once the point has all its shots, the shot GetRemotenessShot picks is removed, and its
        // flight is deleted by time of hit, until only maxBestShotsSelected are left. For example,
        // 5 shots with 3 best selected means two removals.
        if (isCurrentPointCompleted)
        {
            // Delete redundant shots lying beyond threshold.
            while (ActivePoint.Shots.Count > maxBestShotsSelected)
            {
                BagMappingShotData shotToDelete = ActivePoint.GetRemotenessShot();
                ActivePoint.RemoveShot(shotToDelete);

                CFlightDataStorage.instance.DeleteFlight(shotToDelete.ShotFlightData.timeOfHit);
            }
        }
    }

    #endregion


    #region BagMappingTypes interface

    public BagMappingGameData GameData
    {
        get
        {
            return _gameData;
        }
    }

    public IList<BagMappingPointSetup> PointSetups
    {
        get
        {
            if (_gameData != null)
                return _gameData.Points;

            return null;
        }
    }


    /// <summary>
    /// The limits and _gameData must be set before StartGameplay, which reads _gameData.IntendedGap
    /// and GapTolerance. Handedness is changed only if the account has the golfer-orientation
    /// feature.
    /// </summary>
    public void SetupCompleted(int maxShotsPerPoint, int maxBestShotsSelected, float intendedGap, float gapTolerance, bool isLefty, List<BagMappingPointSetup> pointSetups)
    {
        this.maxBestShotsSelected = maxBestShotsSelected;
        this.maxShotsPerPoint = maxShotsPerPoint;
        _gameData = new BagMappingGameData(pointSetups, intendedGap, gapTolerance, DateTime.Now.ToLocalTime());
        _bagMappingSetupView.Show(false);

        if (MembershipManager.GetAccess(STSWMMSFeatureFlagType.Settings_GolferOrientation))
        {
            gameSettings.UpdateHandnessValue(isLefty);
        }

        setupCompleted = true;
        StartGameplay();
    }

    /// <summary>
    /// Replaces the point setups during play, then refreshes the info panel, the selected club and
    /// the HUD from the new active point.
    /// </summary>
    public void SetupUpdated(List<BagMappingPointSetup> pointSetups, bool isLefty)
    {
        GameData.UpdateSetup(pointSetups);

        if (MembershipManager.GetAccess(STSWMMSFeatureFlagType.Settings_GolferOrientation))
        {
            gameSettings.UpdateHandnessValue(isLefty);
        }

        UpdateTargetInfoPanel();
        SetClub();
        UpdateHUDPanel();

        _bagMappingSetupView.Show(false);
    }

    /// <summary>
    /// Clears the active point's shots and unlocks it in the setup view before the base class
    /// restarts the point.
    /// </summary>
    public override void RedoPoint()
    {
        PointSetups[currentPoint].Reset();
        _bagMappingSetupView.BlockTarget(currentPoint, false);
        base.RedoPoint();
    }

    #endregion

    #region BagMappigGameType interface

    public override void ShowSettings()
    {
        // The setup view is built once, seeded with the saved setup (null when none is stored),
        // and then only shown or hidden until NewGame destroys it.
        if (_bagMappingSetupView == null)
        {
            _bagMappingSetupView = BagMappingSetupView.Create();
            _bagMappingSetupView.Init(this, GetSavedSetup());
        }
        
        _bagMappingSetupView.Show(true);
    }

    public override JSONObject GetSavedSetup()
    {
        if (PlayerPrefs.HasKey(BM_SetupKey))
            return JSONObject.Create(PlayerPrefs.GetString(BM_SetupKey));

        return null;
    }

    public override void ClearSavedSetup()
    {
        PlayerPrefs.DeleteKey(BM_SetupKey);
    }

    protected override void UpdateHUDPanel()
    {
    }
    #endregion

    #region Internal TargetGameType calls
    protected override void UpdateTargetInfoPanel()
    {
        // The point number is shown 1-based: currentPoint 0 of 4 points shows as point 1 of 4.
        _pointInfoView.UpdateInfo(currentPoint + 1, PointSetups.Count, currentShot, maxShotsPerPoint, ActivePoint.ClubName);
    }

    protected override bool IsCurrentTargetTheLastOne
    {
        get
        {
            // With 4 points, this is true when currentPoint is 3.
            return currentPoint == GameData.Points.Count - 1;
        }
    }

    protected override void SaveCurrentSetupsToPlayerPrefs()
    {
        JSONObject bagSetup = GetCurrentSetupJson();

        PlayerPrefs.SetString(BM_SetupKey, bagSetup.ToString());
    }

    /// <summary>
    /// Builds the setup JSON with the clubs in point order, the shot limits, the gap settings and
    /// the current handedness. It is used both for PlayerPrefs and for re-seeding the setup view in
    /// RepeatGame.
    /// </summary>
    private JSONObject GetCurrentSetupJson()
    {
        JSONObject distances = JSONObject.arr;
        JSONObject clubs = JSONObject.arr;

        foreach (BagMappingPointSetup pointSetup in PointSetups)
        {
            clubs.Add(pointSetup.ClubName);
        }

        JSONObject bagSetup = JSONObject.Create();
        
        bagSetup.AddField(DistancesListKey, distances);
        bagSetup.AddField(ClubsListKey, clubs);
        bagSetup.AddField(ShotsPerTargetKey, maxShotsPerPoint);
        bagSetup.AddField(BestShotsSelectedKey, maxBestShotsSelected);
        bagSetup.AddField(IntendedGapKey, GameData.IntendedGap);
        bagSetup.AddField(GapToleranceKey, GameData.GapTolerance);

        bagSetup.AddField(IsLeftyKey, CGameManager.instance.UiHolder.GameSettings.IsHandnessLefty);

        return bagSetup;
    }

    protected override void ShowFinalResult()
    {
        _pointInfoView.ShowButtons(false);
        SerializeGameToXml();

        // The results view is created on first use and reused; NewGame destroys it.
        if (_resultsView == null)
        {
            _resultsView = BagMappingResultsView.Create();
            _resultsView.Init(this);
        }

        // All slide panels are hidden before the results are shown.
        SlideInAndOutPanel.HideAll();
        _resultsView.Show(true);
    }

    protected override void ShowNextTargetPopup()
    {
        if (_nextPointView == null)
        {
            // Created on first use and reused for every later point.
            _nextPointView = BagMappingNextPointPopupView.Create();
        }

        _pointInfoView.ShowButtons(false);

        _nextPointView.Show(this, NextPointInList, 
                            NextPointNumber,
                            PointSetups.Count);
    }
    
    #endregion
    
    

    private void SerializeGameToXml()
    {
    }

    protected override void StartSubActivity()
    {
        // The sub-activity exists only for logged-in users. If creation fails, subActivity stays
        // null and FinishSubActivity does nothing.
        if (LoginManager.IsUserLoggedIn)
        {
            subActivity = SessionAndActivityManager.Instance.CreateSubActivity();
            if (subActivity == null)
                return;

            subActivity.TypeId = Data.Activity.GameImprovementTypeId;
            subActivity.SubTypeId = 202;

            AppLog.Log("Added new Bag Mapping subactivity. ID = " + subActivity.Id, true);
        }
    }

    protected override void FinishSubActivity()
    {
        if (subActivity == null)
            return;

        // The reference is cleared after closing so a second call returns early.
        SessionAndActivityManager.Instance.CloseSubActivity();

        AppLog.Log("Closed Bag Mapping subactivity. ID = " + subActivity.Id, true);

        subActivity = null;
    }

    protected override void CleanupPrevPoint()
    {
    }

    protected override void SetupNextPoint()
    {
    }

    protected override void SetClub()
    {
        clubPopUpManager.SetClub(ActivePoint.ClubName);
    }

    /// <summary>
    /// Hides the setup and results views but keeps them, unlike NewGame, which destroys them.
    /// </summary>
    protected override void ExitGame()
    {
        if (_bagMappingSetupView != null)
        {
            _bagMappingSetupView.Deinit();
            _bagMappingSetupView.Show(false);
        }

        if (_resultsView != null)
        {
            _resultsView.Show(false);
        }

        base.ExitGame();
    }

    /// <summary>
    /// Destroys both views and drops the game data, so the next ShowSettings builds a fresh setup
    /// view from the saved setup.
    /// </summary>
    protected override void NewGame()
    {
        if (_bagMappingSetupView != null)
        {
            _bagMappingSetupView.Deinit();
            _bagMappingSetupView.DestroyView();
        }
        _bagMappingSetupView = null;

        //destroy old results view
        if (_resultsView != null)
        {
            _resultsView.Show(false);
            _resultsView.DestroyView();
        }
        _resultsView = null;

        _gameData = null;

        base.NewGame();
    }

    protected override void RepeatGame()
    {
        if (_bagMappingSetupView == null || GameData.Points == null)
            return;

        // The setup JSON is taken before GameData.Reset, so the setup view is re-initialised with
        // the same clubs and settings.
        JSONObject bagSetup = GetCurrentSetupJson();
        
        GameData.Reset();

        if (_bagMappingSetupView != null)
        {
            _bagMappingSetupView.Deinit();
            _bagMappingSetupView.Show(false);
            _bagMappingSetupView.Init(this, bagSetup);
        }

        if (_resultsView != null)
        {
            _resultsView.Show(false);
        }

        base.RepeatGame();
    }

    protected override string NewGameButtonName
    {
        get
        {
            return NewGameButtonNameString;
        }
    }

    protected override string RestartGameButtonName
    {
        get
        {
            return RestartGameButtonNameString;
        }
    }

    /// <summary>
    /// Removes the last shot of the active point and sets currentShot to the new count plus one:
    /// with 3 shots, one is removed and currentShot becomes 3.
    /// </summary>
    protected override void OnFlightWasDeleted(TFlightData flightData)
    {
        _pointInfoView.ShowButtons(false);
        if (ActivePoint.Shots.Count > 0)
            ActivePoint.RemoveShotAt(ActivePoint.Shots.Count - 1);

        currentShot = ActivePoint.Shots.Count + 1;

        base.OnFlightWasDeleted(flightData);
    }
}
