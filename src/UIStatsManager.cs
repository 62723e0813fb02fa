/*
 * Drives a stats window. When it is shown, it reloads activity records from DatabaseManager if a
 * user is logged in and fills the practice, challenge and overall summary labels. It then draws
 * either the last five weeks or the last eight months, chosen by the slider. Each period's count
 * comes from the list picked by the active toggle, is paired with a 1-based index and is labelled
 * by a DateInfoPanel. The first panel is cloned when more panels are needed. DrawGraphViaPoints
 * picks a rounded y-axis maximum, rewrites the axis labels and passes everything to StatsGraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIStatsManager : MonoBehaviour
{
    public StatsGraph graph;
    public Transform spawnParent;

    public Toggle practiceToggle;
    public Toggle challengeToggle;
    public Toggle overallToggle;

    public Slider _sliderStatsView;

    [SerializeField]
    public List<GameObject> DateInfoPanels = new List<GameObject>();
    /// <summary>
    /// These lists are replaced only by a logged-in report load. Until then they stay empty, so
    /// every period counts zero.
    /// </summary>
    private List<DataPoint> practicePointsList = new List<DataPoint>();
    private List<DataPoint> challengePointsList = new List<DataPoint>();
    private List<DataPoint> allPointsList = new List<DataPoint>();
    private readonly List<GameObject> objectList = new List<GameObject>();
    /// <summary>
    /// Indexed by DateTime.Month - 1.
    /// </summary>
    private readonly string[] months = new[] {"JAN", "FEB", "MARCH", "APRIL", "MAY", "JUNE", "JULY", "AUG", "SEPT", "OCT", "NOV", "DEC"};
    public Text[] practiceLabel;
    public Text[] challengeLabels;
    public Text[] overallLabels;

    public Text[] YAxisLabels;

    public const int numWeeksToShow = 5;
    public const int numMonthsToDisplay = 8;

    private const string AnimatorShowState = "Show";
    private const string AnimatorHideState = "Hide";
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// If no user is logged in, the lists and labels keep their previous contents, but the graph is
    /// still redrawn.
    /// </summary>
    private void GetReports()
    {
        if (LoginManager.IsUserLoggedIn)
        {
            practicePointsList = DatabaseManager.GetReportForPractice().ToList();
            challengePointsList = DatabaseManager.GetReportForChallenge().ToList();
            allPointsList = DatabaseManager.GetReportForAll().ToList();
            SetActivityValues();
        }

        OpenStats();
    }

    private void SetActivityValues()
    {
        DataSummary practice = DatabaseManager.GetActivitiesReportForPractice();
        // Time is divided by 3600 here, so SetToggleLabel takes the wholeHours path and only
        // rounds the value. The overall summary adds up the already-divided values.
        practice.Time = practice.Time / 3600f;
        SetToggleLabel(practice, practiceLabel, true);
        DataSummary challenge = DatabaseManager.GetActivitiesReportForNonPractice();
        challenge.Time = challenge.Time / 3600f;
        SetToggleLabel(challenge, challengeLabels, true);
        DataSummary overall = new DataSummary()
        {
            Time = practice.Time + challenge.Time,
            Count = practice.Count + challenge.Count
        };
        SetToggleLabel(overall, overallLabels, true);
    }

    private void PlayAnimatorState(string state)
    {
        // The animator is enabled before Play so that a disabled animator still switches state.
        if (!_animator.enabled) _animator.enabled = true;
        _animator.Play(state);
    }

    public void ShowWindow(bool show)
    {
        if (show)
        {
            GetReports();
            PlayAnimatorState(AnimatorShowState);
        }
        else PlayAnimatorState(AnimatorHideState);
    }

    /// <summary>
    /// labels needs at least two entries: [0] gets the count and [1] gets the time. Both are reset
    /// to "0" first, so a null summary shows zeros. With wholeHours false, the time is divided by
    /// 3600 here and negatives are clamped, e.g. 7200 gives "2".
    /// </summary>
    private void SetToggleLabel(DataSummary data, Text[] labels, bool wholeHours)
    {
        labels[0].text = "0";
        labels[1].text = "0";

        if (data == null)
        {
            return;
        }

        if (wholeHours)
        {
            labels[0].text = data.Count.ToString();
            labels[1].text = Mathf.RoundToInt(data.Time).ToString();
        }
        else
        {
            labels[0].text = Mathf.Max(0, data.Count).ToString();
            labels[1].text = (Mathf.RoundToInt(Mathf.Max(0, data.Time / 3600f))).ToString();
        }

    }

    public void OpenStats()
    {
        DestroySpawnedObjects();

        // Slider values strictly between 0 and 1 spawn nothing, though the old objects are still
        // cleared.
        if (_sliderStatsView.value <= 0)
        {
            SpawnWeeks();
        }
        else if (_sliderStatsView.value >= 1)
        {
            SpawnMonths();
        }
    }

    public void SpawnWeeks()
    {
        var points = new List<Vector2>();

        var currDate = DateTime.Now;
        // The first period runs from the start of the current week to now. Each later step moves
        // back 7 days and uses the previous start as its end.
        var startDate = currDate.StartOfWeek(DayOfWeek.Monday);

        DateInfoPanels.ForEach(g => g.SetActive(false));

        for (int i = 0; i < numWeeksToShow; i++)
        {
            var count = GetCountOfActivitiesForPeriod(startDate, currDate);

            // Clones panel 0 whenever fewer than i+1 panels exist, so DateInfoPanels must hold at
            // least one panel.
            if (DateInfoPanels.Count <= i)
            {
                var newGameObject = Instantiate(DateInfoPanels[0]);
                newGameObject.transform.parent = DateInfoPanels[0].transform.parent;
                newGameObject.transform.position = DateInfoPanels[0].transform.position;
                newGameObject.transform.localScale = DateInfoPanels[0].transform.localScale;
                DateInfoPanels.Add(newGameObject);
            }

            DateInfoPanels[i].SetActive(true);
            DateInfoPanels[i].GetComponentInChildren<Text>().text = months[startDate.Month - 1] + " " + startDate.Day;

            // Index 1 is the most recent period, and StatsGraph sorts x ascending, so the newest
            // period is drawn leftmost.
            points.Add(new Vector2(i + 1, count));

            currDate = startDate;
            startDate = startDate.AddDays(-7);
        }

        DrawGraphViaPoints(points);
    }

    private int GetCountOfActivitiesForPeriod(DateTime start, DateTime end)
    {
        // Periods are half-open, so a record starting exactly at end belongs to the newer period.
        Func<DataPoint, bool> conditional = data => data.Start >= start && data.Start < end;

        // Practice takes priority over challenge; with neither toggle on, all records are counted.
        if (practiceToggle.isOn)
            return practicePointsList.Count(conditional);
        if (challengeToggle.isOn)
            return challengePointsList.Count(conditional);

        return allPointsList.Count(conditional);
    }

    public void SpawnMonths()
    {
        DateInfoPanels.ForEach(g => g.SetActive(false));

        var points = new List<Vector2>();

        var currDate = DateTime.Now;
        // The first month period runs from the 1st of the current month to now; earlier periods
        // are whole months.
        var startDate = new DateTime(currDate.Year, currDate.Month, 1);

        for (int i = 0; i < numMonthsToDisplay; i++)
        {
            var count = GetCountOfActivitiesForPeriod(startDate, currDate);

            if (DateInfoPanels.Count <= i)
            {
                var newGameObject = Instantiate(DateInfoPanels[0]);
                newGameObject.transform.parent = DateInfoPanels[0].transform.parent;
                newGameObject.transform.position = DateInfoPanels[0].transform.position;
                newGameObject.transform.localScale = DateInfoPanels[0].transform.localScale;
                DateInfoPanels.Add(newGameObject);
            }

            DateInfoPanels[i].SetActive(true);
            DateInfoPanels[i].GetComponentInChildren<Text>().text = months[startDate.Month - 1] + " " + startDate.Year;

            points.Add(new Vector2(i + 1, count));

            currDate = startDate;
            startDate = startDate.AddMonths(-1);
        }

        DrawGraphViaPoints(points);
    }

    private int GetMaxYAxisValue(List<Vector2> points)
    {
        // points must not be empty, because Max throws. The result is 50 when the max is 50 or
        // less. Otherwise it is the smallest multiple of 50 strictly above the max, e.g. 73 gives
        // 7.3, then (7/5+1)*5=10, then 100; and 100 gives 150.
        float yValueMax = points.Max(vector2 => vector2.y);
        float nearestTenth = yValueMax / 10f;

        if (nearestTenth <= 5)
            return 50;

        int roundedToNearFive = 5 * ((int)nearestTenth / 5 + 1);
        return roundedToNearFive * 10;
    }

    private void UpdateYAxisLabels(int maxValue)
    {
        // Label i shows i tenths of the max, e.g. 100 gives 0, 10, 20 and so on.
        int increment = maxValue / 10;

        for (int i = 0; i < YAxisLabels.Length; i++)
        {
            YAxisLabels[i].text = (increment * i).ToString();
        }
    }

    private void DrawGraphViaPoints(List<Vector2> points)
    {
        DateTime startDate;
        // Only a slider value of exactly 0 selects the week span; any other value uses the month
        // span.
        if (_sliderStatsView.value == 0)
        {
            startDate = GetStartDateWeeks();
        }
        else
        {
            startDate = GetStartDateMonths();
        }
        TimeSpan timeSpan = DateTime.Today - startDate;

        int maxYAxisValue = GetMaxYAxisValue(points);
        UpdateYAxisLabels(maxYAxisValue);

        graph.CreateGraph(points, timeSpan, maxYAxisValue);
    }

    private void DestroySpawnedObjects()
    {
        foreach (var g in objectList)
        {
            // DestroyImmediate removes the objects at once rather than at the end of the frame.
            DestroyImmediate(g);
        }

        objectList.Clear();
    }

    private DateTime GetStartDateMonths()
    {
        int daysInMonths = 30;
        // 8 months × 30 days gives a span of 240 days.
        TimeSpan timeSpan = new TimeSpan(numMonthsToDisplay * daysInMonths, 0, 0, 0);
        return DateTime.Today.Subtract(timeSpan);
    }

    private DateTime GetStartDateWeeks()
    {
        int daysInWeeks = 7;
        // DayOfWeek counts Sunday as 0, so this yields 1–7. For a Wednesday it is 4, giving 4*7+4
        // = 32 days back.
        int pastDaysOfWeek = (int) DateTime.Today.DayOfWeek + 1;
        TimeSpan timeSpan = new TimeSpan((numWeeksToShow - 1) * daysInWeeks + pastDaysOfWeek, 0, 0, 0);
        return DateTime.Today.Subtract(timeSpan);
    }
}
