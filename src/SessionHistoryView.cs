/*
 * Shows a paged list of the logged-in user's past sessions under three tabs and routes row clicks
 * to detail views. Turning a tab on clears the rows, sets the header and calls OpenHistoryFor,
 * which queries the database asynchronously. A coroutine waits on _asyncOpInProgress, then resets
 * paging and calls FillTable. FillTable maps the current page onto the fixed _historyItems rows,
 * loading shot data where it is missing, dropping sessions with no shots and setting each row's
 * icons for the tab. Awake subscribes to every row's Actions, so clicks reach the private handlers
 * that open the shot, performance, leaderboard or results views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SessionHistoryView : MonoBehaviour
{
    private const string PracticeHeader = "PRACTICE AREA";
    private const string ChallengesHeader = "LEADERBOARD";
    private const string GameImprovementsHeader = "SKILLS PERFORMANCE";

    [SerializeField] private Text _rightHeader;
    [SerializeField] private Text _pageLabel;

    [SerializeField] private Button _prevPageButton;
    [SerializeField] private Button _nextPageButton;

    [SerializeField] private ShotHistoryView _shotHistoryView;

    [SerializeField] private SessionHistoryItem[] _historyItems;

    [SerializeField] private Toggle _practiceToggle;
    [SerializeField] private Toggle _challengesToggle;
    [SerializeField] private Toggle _gameImprovementToggle;

    [SerializeField] private GameObject _loader;

    [Header("Performance Views"), SerializeField] private PerformanceView _paPerformance;
    [SerializeField] private SkillAssessmentPerformanceView _saPerformance;
    [SerializeField] private BagMappingResultsView _bmResults;
    [SerializeField] private WedgeMatrixResultsView _wmResults;

    /// <summary>
    /// Set before the database call and cleared by either callback; WaitForAsyncOperation polls it.
    /// </summary>
    bool _asyncOpInProgress = false;

    /// <summary>
    /// _totalPages holds the zero-based index of the last page, not a page count; _currentPage is
    /// zero-based as well.
    /// </summary>
    private int _totalPages;
    private int _currentPage;

    private DatabaseManager.QueryType _currentActivityType;
    /// <summary>
    /// Whole result of the last query for _currentActivityType. Pages are slices of this list, and
    /// FillTable removes entries from it.
    /// </summary>
    private List<HistoryActivityData> _historyActivities;

    private ChallengeLeaderboard _challengeLeaderboard;

    private void Awake()
    {
        foreach (var historyItem in _historyItems)
        {
            historyItem.OnActivityItemClick = ActivityItemClick;
            historyItem.OnPGButtonClick = OnPgButtonClick;
            historyItem.OnChallengeButtonClick = OnChallengeButtonClick;
            historyItem.OnBMButtonClick = OnBmButtonClick;
            historyItem.OnSAButtonClick = OnSaButtonClick;
            historyItem.OnWmButtonClick = OnWmButtonClick;
        }
    }

    public void OnOpenView()
    {
        // While the practice tab is off, assigning the toggles raises their value-changed events
        // rather than loading here. When it is already on, assigning isOn would raise no event, so
        // the practice history is loaded directly.
        if (!_practiceToggle.isOn)
        {
            _gameImprovementToggle.isOn = false;
            _challengesToggle.isOn = false;
            _practiceToggle.isOn = true;
            return;
        }

        OnPracticeTabToggle(true);
    }

    public void OnPracticeTabToggle(bool toggledOn)
    {
        if (toggledOn)
        {
            ClearTable();

            _rightHeader.text = PracticeHeader;
            OpenHistoryFor(DatabaseManager.QueryType.Practices);
        }
    }

    public void OnChallengesTabToggle(bool toggledOn)
    {
        if (toggledOn)
        {
            ClearTable();

            _rightHeader.text = ChallengesHeader;
            OpenHistoryFor(DatabaseManager.QueryType.Challenges);
        }
    }

    public void OnGameImprovementsTabToggle(bool toggledOn)
    {
        if (toggledOn)
        {
            ClearTable();

            _rightHeader.text = GameImprovementsHeader;
            OpenHistoryFor(DatabaseManager.QueryType.GameImprovements);
        }
    }

    public void OnPrevPageButtonClick()
    {
        // There is no bounds check here; the interactable states set by
        // UpdateNavigationButtonsVisiblity keep _currentPage within 0.._totalPages.
        _currentPage--;

        UpdateNavigationButtonsVisiblity();
        UpdatePagesLabel();

        FillTable();
    }

    public void OnNextPageButtonClick()
    {
        _currentPage++;

        UpdateNavigationButtonsVisiblity();
        UpdatePagesLabel();

        FillTable();
    }

    private void UpdateNavigationButtonsVisiblity()
    {
        // Example: with three pages (_totalPages is 2), page 0 disables Prev and page 2 disables
        // Next.
        _prevPageButton.interactable = _currentPage >= 1;
        _nextPageButton.interactable = _currentPage < _totalPages;
    }

    private void ClearTable()
    {
        foreach (var historyItem in _historyItems)
        {
            historyItem.gameObject.SetActive(false);
        }
    }

    private void OpenHistoryFor(DatabaseManager.QueryType type)
    {
        _currentActivityType = type;

        // When logged out no query runs. The caller has already cleared the rows, and the label
        // reads "PAGE 1 OF 1".
        if (LoginManager.IsUserLoggedIn)
        {
            // Both callbacks clear this flag; a failed query leaves an empty list.
            _asyncOpInProgress = true;
            DatabaseManager.GetHistoryActivityDataByUserAsync(LoginManager.UserData.Id.ToString(),
                                                              _currentActivityType,
                                                              historyData =>
                                                              {
                                                                  _historyActivities = historyData.ToList();
                                                                  _asyncOpInProgress = false;
                                                              },
                                                              exception =>
                                                              {
                                                                  AppLog.LogException(exception, true);
                                                                  _historyActivities = new List<HistoryActivityData>();
                                                                  _asyncOpInProgress = false;
                                                              });

            // The coroutine starts after the query call. If a callback has already run, the flag
            // is false and the continuation runs at once without waiting a frame.
            StartCoroutine(WaitForAsyncOperation(() =>
            {
                // Resets to page 0 before filling, so every tab switch starts on the first page.
                CalculateTotalPages(_historyActivities.Count);

                if (_historyActivities.Count == 0)
                {
                    ClearTable();
                    return;
                }

                FillTable();
            }));
        }
        else
        {
            CalculateTotalPages(0);
        }
    }

    private void FillTable()
    {
        for (var n = 0; n < _historyItems.Length; n++)
        {
            // Rows map to a flat slice of the list: with 10 rows, page 1 row 3 reads activity 13.
            // Rows past the end of the list are hidden.
            var index = _currentPage * _historyItems.Length + n;
            if (index >= _historyActivities.Count)
            {
                _historyItems[n].gameObject.SetActive(false);
                continue;
            }

            var activity = _historyActivities[index];
            if (activity.ShotsData == null)
            {
                // Shots are fetched from the database for this activity only when none are
                // attached.
                activity.ShotsData = DatabaseManager.GetHistoryShotsAsFlightData(activity.MainActivityId).ToList();
            }

            if (activity.ShotsData.Count == 0)
            {
                // Sessions with no shots are dropped from the list, and n is decremented so the
                // same row takes the next activity. The last page index is counted again.
                _historyActivities.RemoveAt(index);
                _totalPages = Math.Max(0, _historyActivities.Count - 1) / _historyItems.Length;
                UpdatePagesLabel();
                UpdateNavigationButtonsVisiblity();
                n--;
                continue;
            }

            var shotsCount = 0;
            if (activity.ShotsData != null && activity.ShotsData.Count > 0)
            {   
                // we can display correct session data and error will not occure
                shotsCount = activity.ShotsData.Count;
            }
            else
            {
                AppLog.LogError("Error! While fill History row data, Master activity shots <= 0", true);
            }

            _historyItems[n].gameObject.SetActive(true);
            _historyItems[n].UpdateItem(activity, shotsCount);

            switch (_currentActivityType)
            {
                case DatabaseManager.QueryType.Practices:
                    // Without a sub-activity both flags stay false, and SetPGAvailable shows the
                    // not-available marker.
                    var hasSubActivity = DatabaseManager.QueryExistsSubActivity(activity.MainActivityId); // Practice Area and Hybrid Practice Area
                    var pgEnabled = false;
                    var isHybrid = false;

                    if (hasSubActivity)
                    {
                        DatabaseManager.CheckPracticeAreaGameTypes(activity.MainActivityId, out pgEnabled, out isHybrid);
                    }

                    _historyItems[n].SetPGAvailable(pgEnabled, isHybrid);
                    break;

                case DatabaseManager.QueryType.Challenges:
                {
                    // A challenge without a leaderboard still shows its icon, but greyed and not
                    // clickable.
                    var hasLeaderboard = DatabaseManager.DoesChallengeHaveLeaderboard(activity.MainActivityId);
                    _historyItems[n].SetChallengeIcon(activity.ActivityType, !hasLeaderboard);
                    break;
                }

                case DatabaseManager.QueryType.GameImprovements:
                    // Skills icons are never greyed.
                    _historyItems[n].SetGameImprovementIcon(activity.ActivityType, false);
                    break;
            }
        }
    }

    private void CalculateTotalPages(int activityCount)
    {
        _currentPage = 0;
        // Example: 20 activities and 10 rows give 19 / 10 = 1, which is two pages. 0 activities
        // still give 0, shown as "PAGE 1 OF 1".
        _totalPages = Math.Max(0, activityCount - 1) / _historyItems.Length;

        UpdatePagesLabel();
        UpdateNavigationButtonsVisiblity();
    }

    private void UpdatePagesLabel()
    {
        // Both numbers are shown one-based.
        _pageLabel.text = string.Format("PAGE {0} OF {1}", _currentPage + 1, _totalPages + 1);
    }

    IEnumerator WaitForAsyncOperation(Action callback)
    {
        // The loader stays visible for every frame the flag is set and is hidden after the
        // continuation runs.
        _loader.SetActive(true);

        while (_asyncOpInProgress)
        {
            yield return null;
        }

        callback?.Invoke();

        _loader.SetActive(false);
    }

    private void ActivityItemClick(HistoryActivityData historyActivityData)
    {
        _shotHistoryView.ShowHistory(historyActivityData);
        _shotHistoryView.Show();
    }

    private void OnPgButtonClick(int activityId, DateTime activityStart)
    {
        _paPerformance.Show(true);

        var paTypes = new Dictionary<int, int>();
        // Maps each PracticeAreaFieldType's numeric value to its ToIndex() result; the map goes to
        // the performance query along with the activity id.
        foreach (PracticeAreaFieldType type in Enum.GetValues(typeof(PracticeAreaFieldType)))
        {
            paTypes.Add((int)type, type.ToIndex());
        }

        // The date uses the en-US culture whatever the device culture is: full weekday name,
        // abbreviated month and two-digit day.
        _paPerformance.UpdatePerformance(DatabaseManager.GetPracticeAreaPerformanceForParentActivity(activityId, paTypes).ToList(),
                                        activityStart.ToString("dddd, MMM dd", CultureInfo.CreateSpecificCulture("en-US")));
    }

    private void OnChallengeButtonClick(int activityId, CGameManager.GAME_RULES_TYPE gameRulesType)
    {
        // A new leaderboard is created on each click, and only the latest one is kept in
        // _challengeLeaderboard.
        _challengeLeaderboard = ChallengeLeaderboard.Create(true);
        _challengeLeaderboard.ShowLeaderboardFor(activityId, gameRulesType);
    }

    private void OnSaButtonClick(int activityId, DateTime activityStart)
    {
        // Skills, bag mapping and wedge matrix results are each fetched by parent activity id and
        // session start time before their view opens.
        var saData = DatabaseManager.GetHistorySkillAssessments(activityId, activityStart);

        _saPerformance.Show(true);
        _saPerformance.Init(saData);
    }
    
    private void OnBmButtonClick(int activityId, DateTime activityStart)
    {
        var bmData = DatabaseManager.GetHistoryBagMapping(activityId, activityStart);

        _bmResults.Init(bmData);
        _bmResults.Show(true);
    }

    private void OnWmButtonClick(int activityId, DateTime activityStart)
    {
        var wmData= DatabaseManager.GetHistoryWedgeMatrix(activityId, activityStart);

        _wmResults.Init(wmData);
        _wmResults.Show(true);
    }
}
