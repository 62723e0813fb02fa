/*
 * Drives the practice area by delegating to a greens controller and a fairways controller,
 * treating greens as the active mode whenever it is on and fairways otherwise. Applying either
 * mode's settings, or changing club, closes any open sub-activity and opens a new one whose
 * additional data records the game type. Logged-in shots add their activity to a list. The HUD
 * shows statistics for the latest activity in that list, and GetPerfomanceList builds per-group
 * reports from all of them. Setup must run first, since the views and sub-controllers are only
 * assigned there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;

public class PracticeAreaController : IPracticeAreaController
{

    #region Fields, Properties and Events declaration

    /// <summary>
    /// HUD labels for the nine fields, numbered 1 to 9 across the difficulties. GetFieldName maps
    /// each enum member onto one of them.
    /// </summary>
    public const string Easy1FieldName = "1 EASY";
    public const string Easy2FieldName = "2 EASY";
    public const string Easy3FieldName = "3 EASY";
    public const string Med4FieldName = "4 MEDIUM";
    public const string Med5FieldName = "5 MEDIUM";
    public const string Med6FieldName = "6 MEDIUM";
    public const string Hard7FieldName = "7 HARD";
    public const string Hard8FieldName = "8 HARD";
    public const string Hard9FieldName = "9 HARD";

    
    private PracticeAreaSettingsView _practiceAreaSettingsView;
    private PracticeAreaHudView _hudView;
    private ClubPopUpManager _clubPopUpManager;
    //Controllers
    private PracticeGreensController _practiceGreensController;
    private FairwaysController _fairwaysController;

    private PerformanceData _generalPerfomance;
    /// <summary>
    /// Every distinct activity that received a shot while a mode was on, in first-shot order. This
    /// class only adds to it, so GetPerfomanceList reports across all of them.
    /// </summary>
    private List<Activity> _activitiesList = new List<Activity>();
    /// <summary>
    /// The sub-activity opened by CreateSubActivity, or null when none is open.
    /// </summary>
    private Activity _subActivity;

    private Activity lastActivity
    {
        get
        {
            // The most recently added activity, or null while the list is empty.
            // UpdateGeneralPerfomance reads only this one.
            return _activitiesList.Count > 0 ? _activitiesList[_activitiesList.Count - 1] : null;
        }
    }

    PracticeAreaFieldType IPracticeAreaController.FieldType
    {
        get
        {
            // Greens wins when it is on, and otherwise the fairways value is returned even if
            // fairways is off too.
            return _practiceGreensController.IsTurnedOn ? _practiceGreensController.FieldType : _fairwaysController.FieldType;
        }
    }

    float IPracticeAreaController.Distance
    {
        get { return _practiceGreensController.IsTurnedOn ? _practiceGreensController.Distance : _fairwaysController.Distance; }
    }

    /// <summary>
    /// Private delegates back the explicit interface events. CreateSubActivity raises the started
    /// event and CloseSubActivity raises the finished one.
    /// </summary>
    private event Action _onNewSubActivityStartedEvent;
    event Action IPracticeAreaController.OnNewSubActivityStartedEvent
    {
        add { _onNewSubActivityStartedEvent += value; }
        remove { _onNewSubActivityStartedEvent -= value; }
    }

    private event Action _onSubActivityFinishedEvent;
    event Action IPracticeAreaController.OnSubActivityFinishedEvent
    {
        add { _onSubActivityFinishedEvent += value; }
        remove { _onSubActivityFinishedEvent -= value; }
    }

    #endregion


    #region Public methods

    void IPracticeAreaController.Setup()
    {
        // The views come from the shared UI holder, and the settings view is given this controller
        // so its buttons can call back into it.
        _hudView = CGameManager.instance.UiHolder.PracticeAreaHudView;
        _practiceAreaSettingsView = CGameManager.instance.UiHolder.PracticeAreaSettingsView;
        _practiceAreaSettingsView.Setup(this);
        _clubPopUpManager = CGameManager.instance.UiHolder.ClubPopUpManager;
        _hudView.Setup();

        // The HUD starts in its lite form only when the selected game is Practice.
        if (CGameSelectManager.GameSelected == CGameManager.GAME_RULES_TYPE.Practice)
        {
            _hudView.ShowLite();
        }

        _practiceGreensController = new PracticeGreensController();
        _practiceGreensController.Setup(this);
        _fairwaysController = new FairwaysController();
        _fairwaysController.Setup(this);
    }

    void IPracticeAreaController.BallEndedFlight(Transform ballTrans)
    {
        // Only the active mode handles the landed ball, with greens checked first. If neither mode
        // is on, nothing happens.
        if (_practiceGreensController.IsTurnedOn)
        {
            _practiceGreensController.BallEndedFlight(ballTrans);
        }
        else if (_fairwaysController.IsTurnedOn)
        {
            _fairwaysController.BallEndedFlight(ballTrans);
        }
    }

    void IPracticeAreaController.SaveShotData(Shot shotdata)
    {
        // Shots are ignored entirely for a logged-out user, including the HUD refresh.
        if (!LoginManager.IsUserLoggedIn)
            return;

        if (_practiceGreensController.IsTurnedOn || _fairwaysController.IsTurnedOn)
        {
            // Many shots share one activity, so it is added only when the first of its shots
            // arrives.
            if (!_activitiesList.Contains(shotdata.Activity))
                _activitiesList.Add(shotdata.Activity);
            UpdateGeneralPerfomance();
        }


        // This runs even when neither mode is on, showing whatever performance was last computed.
        _hudView.UpdateStatistics(_generalPerfomance);
    }

    bool IPracticeAreaController.IsTurnedOn
    {
        get { return _practiceGreensController.IsTurnedOn || _fairwaysController.IsTurnedOn; }
    }

    bool IPracticeAreaController.IsPracticeGreensTurnedOn
    {
        get { return _practiceGreensController.IsTurnedOn; }
    }

    bool IPracticeAreaController.IsFairwaysTurnedOn
    {
        get { return _fairwaysController.IsTurnedOn; }
    }

    void IPracticeAreaController.OnHideSettings()
    {
        if (_practiceGreensController.IsTurnedOn || _fairwaysController.IsTurnedOn)
        {
            _hudView.ChangeButtonColorToActive();
        }
    }

    void IPracticeAreaController.ApplyPracticeGreensSettings(PracticeGreenSettings settings)
    {
        // Settings are ignored unless the game is running and waiting for a shot, so no
        // sub-activity is restarted in any other state.
        if (CGameManager.instance.gameState != CGameManager.GAMESTATE.RUNNING || CGameManager.instance.gameSubState != CGameManager.GAME_SUBSTATE.TAKE_SHOT)
            return;

        _practiceGreensController.ApplySettings(settings);
        _hudView.SetHeader("PRACTICE GREENS");
        _hudView.UpdateTargetStatistics(GetFieldName(settings.FieldType), settings.Distance);
        // These handlers are added once however often settings are applied, and removed again in
        // ShutDown.
        SessionAndActivityManager.Instance.OnShotWasDeleted -= UpdateGeneralPerfomance;
        SessionAndActivityManager.Instance.OnShotWasDeleted += UpdateGeneralPerfomance;
        _clubPopUpManager.OnClubWasChanged -= OnSettingsWasChanged;
        _clubPopUpManager.OnClubWasChanged += OnSettingsWasChanged;
        // Closes the previous sub-activity and opens one for the new settings.
        OnSettingsWasChanged();
    }

    void IPracticeAreaController.ApplyFairwaysSettings(FairwaysSettings settings)
    {
        if (CGameManager.instance.gameState != CGameManager.GAMESTATE.RUNNING || CGameManager.instance.gameSubState != CGameManager.GAME_SUBSTATE.TAKE_SHOT)
            return;

        _fairwaysController.ApplySettings(settings);
        _hudView.SetHeader("FAIRWAYS");
        _hudView.UpdateTargetStatistics(GetFieldName(settings.FieldType), settings.Distance);
        // Same subscription handling and restart as for practice greens.
        SessionAndActivityManager.Instance.OnShotWasDeleted -= UpdateGeneralPerfomance;
        SessionAndActivityManager.Instance.OnShotWasDeleted += UpdateGeneralPerfomance;
        _clubPopUpManager.OnClubWasChanged -= OnSettingsWasChanged;
        _clubPopUpManager.OnClubWasChanged += OnSettingsWasChanged;
        OnSettingsWasChanged();
    }

    List<PerformanceData> IPracticeAreaController.GetPerfomanceList()
    {
        var performanceList = new List<PerformanceData>();

        // All shots of all recorded activities, minus deleted ones, are grouped by game-type data,
        // then by target field, club and distance. Each innermost group becomes one
        // PerformanceData. For example, one field and distance played with two clubs yields two
        // entries.
        var fullShotList = _activitiesList.SelectMany(a => a.Shots).ToList();
        // Maps each field type's numeric value, which activities store as SubTypeId, to its field
        // index, as SplitShotsByTargetField needs.
        var activitySubTypeToIndexMap = new Dictionary<int, int>();
        foreach (PracticeAreaFieldType fieldType in Enum.GetValues(typeof(PracticeAreaFieldType)))
        {
            activitySubTypeToIndexMap.Add((int)fieldType, fieldType.ToIndex());
        }
        Dictionary<string, List<Shot>> shotsSeparatedByGameType = fullShotList
            .RemoveDeletedShots()
            .SplitShotsByGameType();
        
        foreach(var gameTypeShots in shotsSeparatedByGameType)
        {
            List<List<Shot>> shotsByField = gameTypeShots.Value.SplitShotsByTargetField(activitySubTypeToIndexMap);
            foreach (var shotListByField in shotsByField)
            {
                // Fields with no shots are left as null slots.
                if (shotListByField == null)
                    continue;
                Dictionary<string, List<Shot>> shotsByClub = shotListByField.SplitShotsByClubName();
                foreach (var clubShots in shotsByClub)
                {
                    Dictionary<int, List<Shot>> shotsByDistance = clubShots.Value.SplitShotsByDistance();
                    foreach(var distanceShots in shotsByDistance)
                    {
                        // The field index is recomputed from the group's first shot. The group's
                        // game-type key is passed as the JSON for GetPerformance to parse.
                        var perfomanceData = distanceShots.Value.GetPerformance(((PracticeAreaFieldType)distanceShots.Value[0].Activity.SubTypeId).ToIndex(), gameTypeShots.Key);
                        performanceList.Add(perfomanceData);
                    }
                }
            }
        }

        foreach(PerformanceData pData in performanceList)
        {
            Debug.Log(pData);
        }

        return performanceList;
    }

    void IPracticeAreaController.ShutDown()
    {
        SessionAndActivityManager.Instance.OnShotWasDeleted -= UpdateGeneralPerfomance;
        _clubPopUpManager.OnClubWasChanged -= OnSettingsWasChanged;
        _hudView.ShowLite();
        // Only a mode that is on is shut down. The open sub-activity is then closed, which raises
        // the finished event.
        if (_practiceGreensController.IsTurnedOn)
            _practiceGreensController.ShutDown();
        if (_fairwaysController.IsTurnedOn)
            _fairwaysController.ShutDown();

        CloseSubActivity();
    }
    #endregion

    #region Private methods

    private void UpdateGeneralPerfomance()
    {
        var fieldType = _practiceGreensController.IsTurnedOn ? _practiceGreensController.FieldType : _fairwaysController.FieldType;
        var distance = _practiceGreensController.IsTurnedOn ? _practiceGreensController.Distance : _fairwaysController.Distance;
        // With no activity, no shots, or only deleted shots, the result is a blank record holding
        // just the current field and distance. Otherwise the latest activity's remaining shots are
        // summarised. This also runs when a shot is deleted, so the HUD drops that shot.
        if (lastActivity == null || lastActivity.Shots.Length == 0)
        {
            _generalPerfomance = new PerformanceData { Distance = distance, FieldType = fieldType };
        }else
        {
            var lastActivityShots = lastActivity.Shots.RemoveDeletedShots();
            if (lastActivityShots.Count == 0)
                _generalPerfomance = new PerformanceData { Distance = distance, FieldType = fieldType };
            else
                _generalPerfomance = lastActivityShots.GetPerformance(((PracticeAreaFieldType)lastActivityShots[0].Activity.SubTypeId).ToIndex(), lastActivityShots[0].Activity.AdditionalData); 
        }
             
        _hudView.UpdateStatistics(_generalPerfomance);

        Debug.Log("GENERAL PERFOMANCE: " + _generalPerfomance.ToString());
    }

    private void CreateSubActivity(PracticeAreaGameType gameType)
    {
        // Logged-out users get no sub-activity, so _subActivity stays null and a later
        // CloseSubActivity does nothing.
        if (!LoginManager.IsUserLoggedIn)
            return;
        _subActivity = SessionAndActivityManager.Instance.CreateSubActivity();
        _subActivity.TypeId = Activity.PracticeTypeId;
        _subActivity.SubTypeId = (int)(_practiceGreensController.IsTurnedOn ? _practiceGreensController.FieldType : _fairwaysController.FieldType);
        // The distance is rounded to a whole number, so 12.6 becomes 13.
        _subActivity.DistanceToTarget = Mathf.RoundToInt(_practiceGreensController.IsTurnedOn ? _practiceGreensController.Distance : _fairwaysController.Distance);

        var jsData = new JSONObject();
        jsData.AddField("GameType", gameType.ToString());
            
        // Quotes in the JSON are stored backslash-escaped, and SplitShotsByGameType turns them
        // back into plain quotes before using the text as a group key.
        _subActivity.AdditionalData = jsData.ToString().Replace("\"", "\\\"");

        if (_onNewSubActivityStartedEvent != null)
            _onNewSubActivityStartedEvent();

        AppLog.Log(string.Format("Added new {0} activity. ID = {1}", gameType, _subActivity.Id), true);
    }

    private void CloseSubActivity()
    {
        if (_subActivity == null)
            return;

        SessionAndActivityManager.Instance.CloseSubActivity();
        // The log runs before _subActivity is cleared, because the message reads it.
        AppLog.Log(string.Format("Closed {0} activity. ID = {1}", _subActivity.AdditionalData, _subActivity.Id), true);
        _subActivity = null;

        if (_onSubActivityFinishedEvent != null)
            _onSubActivityFinishedEvent();
    }

    private static string GetFieldName(PracticeAreaFieldType targetGreenField)
    {
        switch (targetGreenField)
        {
            case PracticeAreaFieldType.Easy1:
                return Easy1FieldName;
            case PracticeAreaFieldType.Easy2:
                return Easy2FieldName;
            case PracticeAreaFieldType.Easy3:
                return Easy3FieldName;
            // Medium and hard members are numbered from 1 within each difficulty but labelled 4 to
            // 9, so Med1 becomes "4 MEDIUM". Unlisted values get a fallback text.
            case PracticeAreaFieldType.Med1:
                return Med4FieldName;
            case PracticeAreaFieldType.Med2:
                return Med5FieldName;
            case PracticeAreaFieldType.Med3:
                return Med6FieldName;
            case PracticeAreaFieldType.Hard1:
                return Hard7FieldName;
            case PracticeAreaFieldType.Hard2:
                return Hard8FieldName;
            case PracticeAreaFieldType.Hard3:
                return Hard9FieldName;
            default:
                return "No such field";
        }
    }

    private void OnSettingsWasChanged()
    {
        // Closing first keeps at most one sub-activity open. The new one's game type follows
        // whichever mode is on, and it is fairways whenever greens is off.
        CloseSubActivity();
        _hudView.ShowExtended();
        var gameType = _practiceGreensController.IsTurnedOn ? PracticeAreaGameType.PracticeGreens : PracticeAreaGameType.Fairways;
        CreateSubActivity(gameType);
    }

    #endregion
}
