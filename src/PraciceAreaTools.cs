/*
 * Static extension helpers that turn a flat list of practice shots into grouped statistics.
 * Deleted shots are filtered out, and the rest are bucketed by game-type data, target field, club
 * name and distance. GetPerformance then summarises one bucket into a PerformanceData. Each split
 * builds new containers and leaves its input list unchanged, so the splits can be chained, with
 * each bucket feeding the next split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PraciceAreaTools
{
    public static PerformanceData GetPerformance(this List<Data.Shot> shotList, int fieldTypeIdx, string activityAdditionalData)
    {
        // A hit is a shot whose ChallengeScoreDetail is exactly 1, and every other value counts as
        // a miss. Club and distance are read from the first shot, so the list must be non-empty.
        // For example, 3 hits out of 4 shots gives Accuracy 0.75.
        int hits = shotList.Count(shotData => shotData.ChallengeScoreDetail == 1);
        int misses = shotList.Count - hits;
        JSONObject js = new JSONObject(activityAdditionalData);
        string gameTypeStr = "";
        js.GetField(ref gameTypeStr, "GameType");
        // A missing or empty GameType falls back to PracticeGreens, while a name that is not a
        // PracticeAreaGameType member makes Enum.Parse throw.
        PracticeAreaGameType gameType = PracticeAreaGameType.PracticeGreens;
        if (!string.IsNullOrEmpty(gameTypeStr))
        {
            gameType = (PracticeAreaGameType)Enum.Parse(typeof(PracticeAreaGameType), gameTypeStr);
        }
        var result = new PerformanceData
        {
            FieldType = fieldTypeIdx.FromIndexToPracticeAreaField(),
            ClubName = shotList[0].ClubName,
            Distance = shotList[0].Activity.DistanceToTarget,
            Shots = shotList.Count,
            Hits = hits,
            Misses = misses,
            Accuracy = (float)hits / shotList.Count,
            GameType = gameType
        };
        return result;
    }

    public static List<Data.Shot> RemoveDeletedShots(this IEnumerable<Data.Shot> shotList)
    {
        return shotList.Where(shotData => !shotData.IsDeleted).ToList();
    }

    public static Dictionary<string, List<Data.Shot>> SplitShotsByGameType(this List<Data.Shot> shotList)
    {
        var sortedShots = new Dictionary<string, List<Data.Shot>>();
        foreach(Data.Shot shot in shotList)
        {
            // Shots with no additional data share the "Empty" bucket. Otherwise the stored text
            // has its backslash-escaped quotes turned back into plain quotes, so the key is JSON
            // that GetPerformance can parse.
            var key = "Empty";
            if(!string.IsNullOrEmpty(shot.Activity.AdditionalData))
                key = shot.Activity.AdditionalData.Replace("\\\"", "\"");
            if (!sortedShots.ContainsKey(key))
                sortedShots.Add(key, new List<Data.Shot>());
            sortedShots[key].Add(shot);
        }
        return sortedShots;
    }

    public static List<List<Data.Shot>> SplitShotsByTargetField(this List<Data.Shot> shotList, Dictionary<int, int> activitySubTypeToIndexMap)
    {
        // The list has one slot per map entry, all null at first, and a slot's list is created
        // only when a shot lands in it, so callers must skip null slots. The map's values must lie
        // in 0 to Count-1, and every shot's SubTypeId must be a key, or indexing throws.
        var arrayLength = activitySubTypeToIndexMap.Count;
        var sortedShots = new List<List<Data.Shot>>(arrayLength);
        for (int i = 0; i < arrayLength; i++)
        {
            sortedShots.Add(null);
        }
        foreach (Data.Shot shotData in shotList)
        {
            int fieldIndex = activitySubTypeToIndexMap[shotData.Activity.SubTypeId];
            if (sortedShots[fieldIndex] != null)
            {
                sortedShots[fieldIndex].Add(shotData);
            }
            else
            {
                sortedShots[fieldIndex] = new List<Data.Shot> { shotData };
            }
        }
        return sortedShots;
    }

    public static Dictionary<string, List<Data.Shot>> SplitShotsByClubName(this List<Data.Shot> shotList)
    {
        var sortedShots = new Dictionary<string, List<Data.Shot>>();
        foreach (Data.Shot shotData in shotList)
        {
            if (sortedShots.ContainsKey(shotData.ClubName))
                sortedShots[shotData.ClubName].Add(shotData);
            else
                sortedShots.Add(shotData.ClubName, new List<Data.Shot> { shotData });
        }

        return sortedShots;
    }

    public static Dictionary<int, List<Data.Shot>> SplitShotsByDistance(this List<Data.Shot> shotList)
    {
        var sortedShots = new Dictionary<int, List<Data.Shot>>();
        foreach (Data.Shot shotData in shotList)
        {
            // Shots are bucketed by the int value of their target distance, so shots whose
            // distances convert to the same whole number share one group.
            var distance = (int)shotData.Activity.DistanceToTarget;
            if (sortedShots.ContainsKey(distance))
                sortedShots[distance].Add(shotData);
            else
                sortedShots.Add(distance, new List<Data.Shot> { shotData });
        }
        return sortedShots;
    }
}
