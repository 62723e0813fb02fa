using System;
using System.Collections.Generic;
using Data;

/// <summary>
/// The local database: stores activities and shots and answers the history and statistics queries.
/// </summary>
public static class DatabaseManager
{
    public enum QueryType
    {
        Practices,
        Challenges,
        GameImprovements
    }

    /// <summary>How a challenge's shot scores are combined into the activity's score.</summary>
    public enum QueryAggregateFunc
    {
    }

    public static void InsertOrUpdate<T>(T entry) where T : DataEntry
    {
        throw new NotImplementedException("[data]");
    }

    public static void Update<T>(T entry) where T : DataEntry
    {
        throw new NotImplementedException("[data]");
    }

    public static void GetHistoryActivityDataByUserAsync(string userId, QueryType type, Action<HistoryActivityData[]> onComplete, Action<Exception> onError)
    {
        throw new NotImplementedException("[data]");
    }

    public static IEnumerable<TFlightData> GetHistoryShotsAsFlightData(int mainActivityId)
    {
        throw new NotImplementedException("[data]");
    }

    public static bool QueryExistsSubActivity(int mainActivityId)
    {
        throw new NotImplementedException("[data]");
    }

    public static void CheckPracticeAreaGameTypes(int mainActivityId, out bool practiceGreensEnabled, out bool isHybrid)
    {
        throw new NotImplementedException("[data]");
    }

    public static bool DoesChallengeHaveLeaderboard(int mainActivityId)
    {
        throw new NotImplementedException("[data]");
    }

    public static IEnumerable<PerformanceData> GetPracticeAreaPerformanceForParentActivity(int parentActivityId, Dictionary<int, int> fieldTypeIndexes)
    {
        throw new NotImplementedException("[data]");
    }

    public static List<PerformanceData> GetHistorySkillAssessments(int activityId, DateTime activityStart)
    {
        throw new NotImplementedException("[data]");
    }

    public static BagMappingGameData GetHistoryBagMapping(int activityId, DateTime activityStart)
    {
        throw new NotImplementedException("[data]");
    }

    public static WedgeMatrixGameData GetHistoryWedgeMatrix(int activityId, DateTime activityStart)
    {
        throw new NotImplementedException("[data]");
    }

    public static ChallengeHistoryData GetChallengeHistory(int activityId, Activity.ChallengesSubType subType)
    {
        throw new NotImplementedException("[data]");
    }

    public static ChallengeTopScore[] GetChallengeTopScores(Activity.ChallengesSubType subType, int count, QueryAggregateFunc aggregate, bool ascending)
    {
        throw new NotImplementedException("[data]");
    }

    public static List<ScoreListObject> GetTopScores(Activity.ChallengesSubType subType, int count, QueryAggregateFunc aggregate, bool descending)
    {
        throw new NotImplementedException("[data]");
    }

    public static IEnumerable<DataPoint> GetReportForPractice()
    {
        throw new NotImplementedException("[data]");
    }

    public static IEnumerable<DataPoint> GetReportForChallenge()
    {
        throw new NotImplementedException("[data]");
    }

    public static IEnumerable<DataPoint> GetReportForAll()
    {
        throw new NotImplementedException("[data]");
    }

    internal static DataSummary GetActivitiesReportForPractice()
    {
        throw new NotImplementedException("[data]");
    }

    internal static DataSummary GetActivitiesReportForNonPractice()
    {
        throw new NotImplementedException("[data]");
    }
}
