/*
 * Runs the wedge matrix game mode. Each point is played once per swing type, from the quarter
 * swing up, before the next point starts. The constructor wires the HUD, the fairway green, the
 * shot info view and the results view, then opens the setup view. The setup view calls
 * SetupCompleted, which builds the game data and starts play with currentPoint at -1. The
 * next-point popup then drives NextPoint, which moves either the swing or the point index forward.
 * Shots are attached to the active point, and the setup is saved to PlayerPrefs as JSON built from
 * the key constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Data;
using DalviRelWrapper;
using UnityEngine;

public class WedgeMatrixGameType : GameImprovementBehaviour, IWedgeMatrixGameType
{
    /// <summary>
    /// The PlayerPrefs entry holding the whole setup JSON; the public keys below are field names
    /// inside that JSON.
    /// </summary>
    private const string WM_SetupKey = "WM_Setup";
    public const string ClubsListKey = "WMClubsList";
    public const string ShotsPerTargetKey = "WMShotsPerTarget";
    public const string BestShotsSelectedKey = "WMBestShotsSelected";
    public const string IsTotalKey = "WMIsTotal";
    public const string IsLeftyKey = "WMIsLefty";
    public const string SwingTypeKey = "WMSwingType";

    private const string NewGameButtonNameString = "NEW WEDGE MATRIX";
    private const string RestartGameButtonNameString = "REPEAT WEDGE MATRIX";
    
    private const float WMGreenWidth = 80f;
    private const float WMGreenLength = 200f;

    private WedgeMatrixHudView _hudView;
    private WedgeMatrixPointInfoView _pointInfoView;
    private WedgeMatrixSetupView _setupView;
    private WedgeMatrixNextPointPopupView _nextPointView;
    private WedgeMatrixResultsView _resultsView;
    private GolfFieldFairwaysView _golfFieldFairwaysView;

    private WedgeMatrixGameData _gameData;
    private bool _isTotal;

    public WedgeMatrixGameType(float timeWatchBall) : base(timeWatchBall)
    {
        _hudView = CGameManager.instance.UiHolder.WedgeMatrixHudView;
        _hudView.Setup(this);

        _golfFieldFairwaysView = CGameManager.instance.UiHolder.FairwaysFieldView;
        _golfFieldFairwaysView.ShowWedgeMatrix(true);
        // 0.9144 converts yards to metres, so the green becomes 73.152 m wide and 182.88 m long.
        _golfFieldFairwaysView.SetWedgeMatrixParams(WMGreenWidth * 0.9144f, WMGreenLength * 0.9144f);

        _pointInfoView = WedgeMatrixPointInfoView.Create();
        _pointInfoView.ShowButtons(false);
        _pointInfoView.OnDeleteButtonClick.AddListener(OnDeleteShotButtonClick);
        _pointInfoView.OnReplayButtonClick.AddListener(OnReplayShotButtonClick);

        _hudView.ShowLite();
        CSimulationManager.instance.SetBallTracerHasColor(true);
        
        _resultsView = WedgeMatrixResultsView.Create();
        _resultsView.Init(this);

        ShowSettings();
    }

    /// <summary>
    /// Indexes Points directly with currentPoint, so it is only usable once NextPoint has moved the
    /// index to 0 or above. NextPointInList and NextPointNumber check currentPoint &lt; 0 before
    /// using it.
    /// </summary>
    private WedgeMatrixPointSetup ActivePoint
    {
        get
        {
            if (GameData.Points == null || GameData.Points.Count == 0) return null;

            return GameData.Points[currentPoint];
        }
    }

    /// <summary>
    /// While the active point still has swings left, the next target is the same point. After its
    /// last swing, it is the following entry: for example, currentPoint 2 then gives Points[3].
    /// </summary>
    private WedgeMatrixPointSetup NextPointInList
    {
        get
        {
            if (GameData.Points == null || GameData.Points.Count == 0) return null;

            if (currentPoint < 0) return GameData.Points[0];

            return ActivePoint.IsLastSwing ? GameData.Points[currentPoint + 1] : GameData.Points[currentPoint];
        }
    }

    /// <summary>
    /// One-based. While staying on the same point it returns currentPoint + 1, the current number;
    /// after the last swing it defers to the base count.
    /// </summary>
    protected override int NextPointNumber
    {
        get
        {
            if (currentPoint < 0) return 1;

            return ActivePoint.IsLastSwing ? base.NextPointNumber : currentPoint + 1;
        }
    }

    /// <summary>
    /// Both counters below zero means play has not started yet. Otherwise the next swing is the
    /// enum value one above the active point's current swing, or the quarter swing again when a new
    /// point begins.
    /// </summary>
    private SwingTypes NextSwingType
    {
        get
        {
            if (currentPoint < 0 && currentShot < 0) return SwingTypes.OneQuarter;

            return ActivePoint.IsLastSwing 
                ? SwingTypes.OneQuarter
                : NextPointInList.CurrentSwing + 1;
        }
    }

    protected override void ShotStarted()
    {
        // Locks the active target in the setup view and hides the delete and replay buttons until
        // the shot is recorded in AddShotToCurrentTarget.
        _setupView.BlockTarget(currentPoint, true);
        _pointInfoView.ShowButtons(false);
    }

    /// <summary>
    /// Counters are set to -1 before the popup is shown, so NextSwingType and NextPointNumber
    /// describe the first point. Only the proceed button is left visible.
    /// </summary>
    protected override void StartGameplay()
    {
        CFlightDataStorage.instance.ClearAllData();
		if (LoginManager.IsUserLoggedIn && activity == null) StartActivity();

        currentPoint = -1;
        currentShot = -1;
        CFlightDataStorage.instance.OnFlightWasDeleted += OnStoredFlightDeleted;
        ShowNextTargetPopup();
        _nextPointView.ShowButtons(false, false, true);
        _pointInfoView.gameObject.SetActive(true);
        currentPoint = -1;
        // Set after the popup has been built, so the -1 state above is only seen while the popup
        // is filled in.
        currentShot = 1;
    }

    public override int GetClubColorIndex(string clubName)
    {
        // The club name is ignored; the colour index is the point index, so each point's tracers
        // share one colour.
        return currentPoint;
    }

    protected override void ShotDone(Vector3 ballPosition)
    {
        ShowBallHitResult();
    }

    /// <summary>
    /// A replayed shot only brings the buttons back. A new shot takes the most recent stored
    /// flight, tags it with the current swing length, and adds it to the active point. For
    /// logged-in users, the matching server shot is tagged too, marked dirty and saved.
    /// </summary>
    protected override void AddShotToCurrentTarget(Vector3 ballPosition)
    {
        if (isReplay)
        {
            _pointInfoView.ShowButtons(true);
            return;
        }
        
        var shot = CFlightDataStorage.instance.GetMostRecentFlight();
        shot.swingLength = (int)ActivePoint.CurrentSwing;
        ActivePoint.AddShot(shot);

        if (LoginManager.IsUserLoggedIn)
        {
            var serverShot = SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();
            serverShot.SwingLength = (int) ActivePoint.CurrentSwing;
            serverShot.IsDirty = true;
            DatabaseManager.InsertOrUpdate(serverShot);
        }

        // Once the point is complete, the shot given by GetRemotenessShot is removed repeatedly
        // until only maxBestShotsSelected remain; its flight leaves the storage (and the session).
        if (isCurrentPointCompleted)
        {
            while (ActivePoint.ShotsCount > maxBestShotsSelected)
            {
                var shotFlight = ActivePoint.GetRemotenessShot();
                ActivePoint.RemoveShot(shotFlight);
                CFlightDataStorage.instance.DeleteFlight(shotFlight);
            }
        }

        UpdateHUDPanel();
        UpdateTargetInfoPanel();
        _pointInfoView.ShowButtons(true);
    }

    protected override bool IsCurrentTargetTheLastOne
    {
        // True only on the final point's final swing: with three points, currentPoint 2 and
        // IsLastSwing.
        get { return ActivePoint.IsLastSwing && currentPoint == GameData.Points.Count - 1; }
    }

    protected override string NewGameButtonName
    {
        get { return NewGameButtonNameString; }
    }

    protected override string RestartGameButtonName
    {
        get { return RestartGameButtonNameString; }
    }

    public WedgeMatrixGameData GameData
    {
        get { return _gameData; }
    }
    
    public IList<WedgeMatrixPointSetup> PointSetups
    {
        get { return _gameData != null ? _gameData.Points : null; }
    }

    /// <summary>
    /// Stores the shot limits and creates fresh game data timed from now. It applies the game
    /// settings before StartGameplay. Handedness is changed only when the membership grants the
    /// golfer orientation feature.
    /// </summary>
    public void SetupCompleted(int maxShotsPerPoint, int maxBestShotsSelected, bool isLefty, bool isTotal, List<WedgeMatrixPointSetup> pointSetups)
    {
        this.maxBestShotsSelected = maxBestShotsSelected;
        this.maxShotsPerPoint = maxShotsPerPoint;
        _isTotal = isTotal;

        _gameData = new WedgeMatrixGameData(pointSetups, DateTime.Now.ToLocalTime());

        _setupView.Show(false);
        _hudView.ShowExtended();

        if (MembershipManager.GetAccess(STSWMMSFeatureFlagType.Settings_GolferOrientation))
        {
            gameSettings.UpdateHandnessValue(isLefty);
        }
        gameSettings.SetDistanceToTotal(isTotal);
        gameSettings.EnableCenterline(false, false);
        gameSettings.SetGroundConditionSuperSoft(true, GrassManager.GrassType.GRASS_TYPE_GREEN);
        
        setupCompleted = true;
        StartGameplay();
    }

    /// <summary>
    /// Used for a mid-game settings change. UpdateSetup copies only club names, so progress and
    /// recorded shots stay. The panels and club are refreshed afterwards.
    /// </summary>
    public void SetupUpdated(List<WedgeMatrixPointSetup> pointSetups, bool isLefty, bool isTotal)
    {
        _isTotal = isTotal;
        GameData.UpdateSetup(pointSetups);

        if (MembershipManager.GetAccess(STSWMMSFeatureFlagType.Settings_GolferOrientation))
        {
            gameSettings.UpdateHandnessValue(isLefty);
        }
        CGameManager.instance.UiHolder.GameSettings.SetDistanceToTotal(isTotal);
        UpdateTargetInfoPanel();
        SetClub();
        UpdateHUDPanel();
        _setupView.Show(false);
    }

    /// <summary>
    /// Closes the current sub-activity, removes up to maxShotsPerPoint tracers and clears stored
    /// flights. It then advances the game state.
    /// </summary>
    public override void NextPoint()
    {
        FinishSubActivity();
        CleanupPrevPoint();
        tracerManager.DestroyLastAmount(maxShotsPerPoint);

        CFlightDataStorage.instance.ClearAllData();

        numericDisplays.NewSession();

        // The first call moves from -1 to point 0, and the point index also rises after a point's
        // last swing. Otherwise the same point steps to its next swing. StartSubActivity runs
        // after this, so it records the new swing.
        if (currentPoint == -1 || ActivePoint.IsLastSwing)
        {
            currentPoint++;
        }
        else
        {
            ActivePoint.NextSwing();
        }

        isCurrentPointCompleted = false;
        currentShot = 1;
        StartSubActivity();
        UpdateTargetInfoPanel();
        SetupNextPoint();
        SetClub();
        UpdateHUDPanel();

        isReadyForShot = true;
    }

    /// <summary>
    /// Clears the current point's shots and unlocks its target before the base logic replays the
    /// point.
    /// </summary>
    public override void RedoPoint()
    {
        PointSetups[currentPoint].Reset();
        _setupView.BlockTarget(currentPoint, false);
        base.RedoPoint();
    }

    /// <summary>
    /// The setup view is created once, seeded with the saved PlayerPrefs JSON, and only shown again
    /// on later calls.
    /// </summary>
    public override void ShowSettings()
    {
        if (_setupView == null)
        {
            _setupView = WedgeMatrixSetupView.Create();
            _setupView.Init(this, GetSavedSetup());
        }
        _setupView.Show(true);
    }

    public override JSONObject GetSavedSetup()
    {
        // Returns null when no setup has been saved.
        return PlayerPrefs.HasKey(WM_SetupKey) ? JSONObject.Create(PlayerPrefs.GetString(WM_SetupKey)) : null;
    }

    public override void ClearSavedSetup()
    {
        PlayerPrefs.DeleteKey(WM_SetupKey);
    }

    protected override void UpdateHUDPanel()
    {
        // Shows a one-based number: currentPoint 0 of 4 points reads as point 1 of 4.
        _hudView.UpdatePanel(currentPoint + 1, GameData.Points.Count, GameData.Points[currentPoint].CurrentSwing);
    }

    protected override void UpdateTargetInfoPanel()
    {
        _pointInfoView.UpdateInfo(currentPoint+1, PointSetups.Count, PointSetups[currentPoint].CurrentSwing, currentShot, maxShotsPerPoint, ActivePoint.ClubName);
    }

    protected override void SaveCurrentSetupsToPlayerPrefs()
    {
        var setup = GetCurrentSetupJson();
        PlayerPrefs.SetString(WM_SetupKey, setup.ToString());
    }

    /// <summary>
    /// The results view is rebuilt here if NewGame destroyed it.
    /// </summary>
    protected override void ShowFinalResult()
    {
        _pointInfoView.ShowButtons(false);

        SerializeGameToXml();

        if (_resultsView == null)
        {
            _resultsView = WedgeMatrixResultsView.Create();
            _resultsView.Init(this);
        }
        SlideInAndOutPanel.HideAll();
        _resultsView.Show(true);
    }

    protected override void ShowNextTargetPopup()
    {
        if (_nextPointView == null)
        {
            _nextPointView = WedgeMatrixNextPointPopupView.Create();
        }
        _pointInfoView.ShowButtons(false);
        // Every value comes from the Next* properties, so they must reflect the state before
        // NextPoint changes it.
        _nextPointView.Show(this, NextPointInList, NextPointNumber, PointSetups.Count, NextSwingType);
        _nextPointView.ShowButtons(true, true, true);
    }

    /// <summary>
    /// Only for logged-in users, and skipped when the manager returns no sub-activity. The
    /// AdditionalData JSON has its quotes escaped: {"WMSwingType":"OneQuarter"} becomes
    /// {\"WMSwingType\":\"OneQuarter\"}.
    /// </summary>
    protected override void StartSubActivity()
    {
        if (LoginManager.IsUserLoggedIn)
        {
            subActivity = SessionAndActivityManager.Instance.CreateSubActivity();

            if (subActivity == null) return;

            subActivity.TypeId = Activity.GameImprovementTypeId;
            subActivity.SubTypeId = 203;

            var additionalData = new JSONObject();
            additionalData.AddField(SwingTypeKey, ActivePoint.CurrentSwing.ToString());
            subActivity.AdditionalData = additionalData.ToString().Replace("\"", "\\\"");

            AppLog.Log("Added new Wedge Matrix subactivity. ID = " + subActivity.Id);
        }
    }

    /// <summary>
    /// Sets subActivity to null after closing, so a second call does nothing.
    /// </summary>
    protected override void FinishSubActivity()
    {
        if (subActivity == null) return;

        SessionAndActivityManager.Instance.CloseSubActivity();
        AppLog.Log("Closed Wedge Matrix subactivity. ID = " + subActivity.Id);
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
    /// Hides the setup and results views but keeps them for reuse.
    /// </summary>
    protected override void ExitGame()
    {
        if (_setupView != null)
        {
            _setupView.Deinit();
            _setupView.Show(false);
        }
        if (_resultsView != null)
        {
            _resultsView.Show(false);
        }

        base.ExitGame();
    }

    /// <summary>
    /// Destroys both views and drops the game data, so the next ShowSettings and ShowFinalResult
    /// create new ones.
    /// </summary>
    protected override void NewGame()
    {
        if (_setupView != null)
        {
            _setupView.Deinit();
            _setupView.DestroyView();
        }
        _setupView = null;

        if (_resultsView != null)
        {
            _resultsView.Show(false);
            _resultsView.DestroyView();
        }
        _resultsView = null;

        _gameData = null;

        base.NewGame();
    }

    /// <summary>
    /// The setup JSON is taken before GameData.Reset, so the setup view is reinitialised with the
    /// same clubs and shot limits.
    /// </summary>
    protected override void RepeatGame()
    {
        if (_setupView == null || GameData.Points == null) return;

        var setup = GetCurrentSetupJson();

        GameData.Reset();
        if (_setupView != null)
        {
            _setupView.Deinit();
            _setupView.Show(false);
            _setupView.Init(this, setup);
        }
        if (_resultsView != null)
        {
            _resultsView.Show(false);
        }

        base.RepeatGame();
    }

    /// <summary>
    /// Drops the active point's newest shot and sets currentShot to the next free slot. For
    /// example, three shots leave two, and currentShot becomes 3.
    /// </summary>
    protected override void OnFlightWasDeleted(TFlightData flightData)
    {
        _pointInfoView.ShowButtons(false);

        if (ActivePoint.ShotsCount > 0)
            ActivePoint.RemoveShotAt(ActivePoint.ShotsCount - 1);
        currentShot = ActivePoint.ShotsCount + 1;

        base.OnFlightWasDeleted(flightData);
    }

    /// <summary>
    /// Clubs are listed in point order. The handedness value is read from the live game settings,
    /// not from stored state.
    /// </summary>
    private JSONObject GetCurrentSetupJson()
    {
        JSONObject clubsList = JSONObject.arr;
        foreach (var pointSetup in PointSetups)
        {
            clubsList.Add(pointSetup.ClubName);
        }

        JSONObject json = JSONObject.Create();
        json.AddField(ClubsListKey, clubsList);
        json.AddField(ShotsPerTargetKey, maxShotsPerPoint);
        json.AddField(BestShotsSelectedKey, maxBestShotsSelected);
        json.AddField(IsTotalKey, _isTotal);

        json.AddField(IsLeftyKey,
            CGameManager.instance.UiHolder.GameSettings.IsHandnessLefty);

        return json;
    }

    private void SerializeGameToXml()
    {
    }
}
