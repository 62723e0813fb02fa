/*
 * Collects the summary of one played activity: its id, rule type, start and end times, shot data
 * and the distinct names of clubs used. The id is fixed at construction, while the time and type
 * are set afterwards through their setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HistoryActivityData
{
    public int MainActivityId { get; private set; }
    public CGameManager.GAME_RULES_TYPE ActivityType { get; private set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    /// <summary>
    /// Each read copies the set into a new array, so callers get every distinct club once and
    /// cannot change the stored set.
    /// </summary>
    public string[] ClubsUsed { get { return clubsUsed.ToArray(); } }
    public List<TFlightData> ShotsData;
    /// <summary>
    /// The span is rounded to whole seconds, for example 90.6 seconds gives 91.
    /// </summary>
    public int DurationInSeconds { get { return Mathf.RoundToInt((float)(EndTime - StartTime).TotalSeconds); } }
    private readonly HashSet<string> clubsUsed = new HashSet<string>();

    public HistoryActivityData(int mainActivityId)
    {
        this.MainActivityId = mainActivityId;
    }

    public void SetTime(System.DateTime startTime, System.DateTime endTime)
    {
        this.StartTime = startTime;
        this.EndTime = endTime;
    }

    public void SetActivityType(CGameManager.GAME_RULES_TYPE activityType)
    {
        ActivityType = activityType;
    }

    public void AddClub(string name)
    {
        // A name already in the set is ignored, so repeats add nothing.
        clubsUsed.Add(name);
    }

    public override string ToString()
    {
        // The count check is needed because Aggregate throws on an empty sequence; clubs A and B
        // give "A, B".
        return $"Activity {{ ID: {MainActivityId}, Start: {StartTime}, End: {EndTime}, Clubs: {(clubsUsed.Count == 0 ? "" : clubsUsed.Aggregate((s1, s2) => $"{s1}, {s2}"))} }}";
    }
}
