/*
 * Builds the shot history screen from either the current session or a stored activity, grouping
 * shots by club and swing type and handing the groups to the graph and table views. BuildHistory
 * reads the data source chosen in ShowHistory, sorts and groups the shots into a list shared by
 * all three child views, computes dispersion per group and writes the header. Deleting a shot in
 * the table triggers RebuildHistory, which clears both views and runs the same build again. Close
 * and new session clear the views before leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShotHistoryView : MonoBehaviour, IShowable
{
    [SerializeField] private Text _historyHeaderLabel;
    [SerializeField] private GameObject _newSessionButton;
    [SerializeField] private Toggle _tableTabToggle;
    [SerializeField] private Button _exportButton;
    [SerializeField] private ShotHistoryTableView _tableView;
    [SerializeField] private ShotHistoryGraphView _graphView;
    [SerializeField] private ShotsHistoryExportView _exportView;
    [SerializeField] private Animator _viewAnimator;

    private const string ShowStateName = "Show";
    private const string HideStateName = "Hide";


    private string _activityType;
    private string _activityStartTime;

    // Here IS used only while unregistered userData accessing history
    // NULL is used for session data & registered userData (uses CGameManager.instance)
    private HistoryActivityData _historyActivityData;

    public void Show()
    {
        _viewAnimator.Play(ShowStateName);
    }

    public void Hide()
    {
        _viewAnimator.Play(HideStateName);
    }

    /// <summary>
    /// Shared by the table, graph and export views; SortData clears it and fills it again on every
    /// build, so no group survives a rebuild.
    /// </summary>
    private readonly List<SessionDataSort> _globalSortedData = new List<SessionDataSort>();

    public void ShowIngameHistory()
    {
        ShowHistory();
    }

    /// <summary>
    /// Without histActivityData, the current session's shots are shown from CFlightDataStorage,
    /// along with the game manager's game type.
    /// </summary>
    public void ShowHistory(HistoryActivityData histActivityData = null)
    {
        ShowHideNewSessionButton();

        // Make sure CGameManager is available since it's used to indicate current session
        if (histActivityData == null && CGameManager.instance == null)
            throw new Exception("Trying to show history without any available shots data");

        _historyActivityData = histActivityData;

        BuildHistory();

        // Subscribe to rebuild history table, when shot was deleted via popup window
        _tableView.OnShotDeleted = RebuildHistory;

        // Coroutine fixes Toggle gameObject active state bug
        StartCoroutine(ToggleTableTab());
    }

    private void BuildHistory()
    {
        var dataList = _historyActivityData == null ? CFlightDataStorage.instance.GetFlights() : _historyActivityData.ShotsData;

        SortData(dataList);
        CalcDispersion();

        var activityType = _historyActivityData == null ? CGameManager.instance.currentGameType : _historyActivityData.ActivityType;
        // A session history has no stored start time, so the header shows the current time
        // instead.
        var startTime = _historyActivityData == null ? DateTime.Now : _historyActivityData.StartTime;
        var gameType = GetGameTypeString(activityType);

        UpdateHeader(gameType, startTime);
        _graphView.Init(_globalSortedData);
        // The graph view is initialised first and then passed to the table view.
        _tableView.Init(_graphView, _globalSortedData);

        // Disable export button if no data is available for export
        _exportButton.interactable = _globalSortedData.Count > 0;
    }

    private void RebuildHistory()
    {
        // Both views are cleared first so that rows and graphs from the previous build do not stay
        // on screen.
        _graphView.ClearView();
        _tableView.ClearView();
        BuildHistory();
    }

    private IEnumerator ToggleTableTab()
    {
        yield return new WaitForEndOfFrame();
        // Turning the toggle on one frame later makes the table tab the one shown after opening.
        _tableTabToggle.isOn = true;
    }

    private void UpdateHeader(string gameType, DateTime startTime)
    {
        // Uses the current culture's general short date and time pattern, uppercased; ShowExport
        // reuses this string.
        _activityStartTime = startTime.ToString("g").ToUpper();
        _activityType = gameType;
        _historyHeaderLabel.text = string.Format("{0}: {1}", gameType, _activityStartTime);
    }

    /// <summary>
    /// Game types not listed give an empty label, so the header then starts with the colon.
    /// </summary>
    private string GetGameTypeString(CGameManager.GAME_RULES_TYPE gameType)
    {
        switch (gameType)
        {
            case CGameManager.GAME_RULES_TYPE.Practice:
                return "PRACTICE";

            case CGameManager.GAME_RULES_TYPE.LongDrive:
            case CGameManager.GAME_RULES_TYPE.ClosestToPin:
            case CGameManager.GAME_RULES_TYPE.Bullseye:
                return "CHALLENGES";

            case CGameManager.GAME_RULES_TYPE.SkillsAssessment:
                return "SKILLS ASSESSMENTS";

            case CGameManager.GAME_RULES_TYPE.BagMapping:
                return "BAG MAPPING";

            case CGameManager.GAME_RULES_TYPE.WedgeMatrix:
                return "WEDGE MATRIX";

            default:
                return string.Empty;
        }
    }

    private void ShowHideNewSessionButton()
    {
        // Shown only during a live practice session whose game manager has not finished shutting
        // down.
        _newSessionButton.SetActive(CGameManager.instance != null && !CGameManager.instance.shutdownComplete && CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.Practice);
    }

    private void SortData(List<TFlightData> dataList)
    {
        _globalSortedData.Clear();
        // With no shots the list stays empty, which also disables export in BuildHistory.
        if (dataList.Count == 0)
            return;

        // Here bool value is TRUE for non-swing labs and FALSE for labs with club data exist
        var isSwingLessLab = !(string.IsNullOrEmpty(dataList[0].clubName) || dataList[0].clubName.Contains("NO_DATA"));

        TFlightData.SortTFlightDataListByESN(ref dataList);

        //  Distribute the same colors for different swing types to be the same
        ApplicationDataManager.instance.AssignTracerColorsToTFlightData(ref dataList, isSwingLessLab);

        foreach (var data in dataList)
        {
            // Here isSwingLessLab value is TRUE for non-swing labs and FALSE for labs with club data exist
            var sortID = isSwingLessLab ? data.clubName : data.clubTypeID;
            var swingType = (SwingTypes) data.swingLength;

            // Shots with the same key and swing type share one group, so driver, 7 iron, driver
            // makes two groups, the driver group holding two shots.
            var group = _globalSortedData.FirstOrDefault(sorted => sorted.clubLabel.Equals(sortID) && sorted.swingType == swingType);
            if (group == null) // New session data was not given, lets add it
            {
                // A group takes its colour from its first shot, which the tracer colour assignment
                // above has already set.
                group = new SessionDataSort(sortID, data.flightColor, swingType);
                _globalSortedData.Add(group);
            }

            group.dataListTFlightData.Add(data);
        }

        // Reorder sorted by esnShodId
        foreach (var data in _globalSortedData)
        {
            // Each group is sorted by esnShotId once it is filled, so its order does not depend on
            // the earlier sort of the whole list.
            data.dataListTFlightData = data.dataListTFlightData.OrderBy(shot => shot.esnShotId).ToList();
        }
    }

    private void CalcDispersion()
    {
        foreach (SessionDataSort data in _globalSortedData)
        {
            // A fresh dispersion object is used on every build, so a rebuild does not count shots
            // twice.
            data.HistoryDispersionData.FullDispersionData = new ShotsDispersionData();
            foreach (TFlightData fData in data.dataListTFlightData)
            {
                data.HistoryDispersionData.FullDispersionData.AddShot(fData);
            }
        }
    }

    public void OnTableTabToggled(bool isOn)
    {
        // Reads the toggle itself rather than the parameter; exactly one of the two views is
        // active.
        _tableView.gameObject.SetActive(_tableTabToggle.isOn);
        _graphView.gameObject.SetActive(!_tableTabToggle.isOn);
    }

    public void OnCloseButtonClick()
    {
        _globalSortedData.Clear();
        _tableView.ClearView();
        _graphView.ClearView();

        // That one scene hides every sliding panel, while other scenes hide only this view's own
        // panel.
        if (SceneManager.GetActiveScene().name.Equals("OLD_DrivingRange_Mountain_new"))
        {
            SlideInAndOutPanel.HideAll();
        }
        else
        {
            GetComponent<SlideInAndOutPanel>().Hide();
        }
            
    }

    public void OnNewSessionClick()
    {
        _tableView.ClearView();
        _graphView.ClearView();
        // Needs a game manager, which the button's visibility rule already requires.
        CGameManager.instance.NewSession();
    }

    public void OnExportClick()
    {
        // A logged-in user is named by their uppercased first and last name.
        var userName = LoginManager.IsUserLoggedIn ? string.Format("{0} {1}", LoginManager.UserData.FirstName.ToUpper(), LoginManager.UserData.LastName.ToUpper()) : "UNREGISTERED";
        // Passes the header values and groups from the last build, so ShowHistory must have run
        // first.
        _exportView.Show(_activityType, _activityStartTime, userName, _globalSortedData);
    }
}
