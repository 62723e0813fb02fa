/*
 * Aggregates shot history for display. AvgShotsData.Get averages a list of shots into one struct.
 * ChallengeHistoryData keeps a challenge session's per-shot scores and picks its best score by
 * challenge type. Distances and speeds are converted to the user's units before averaging, while
 * spins and angles are averaged as stored.
 */
using System.Collections.Generic;
using System.Linq;
using static Data.Activity;
using UnityEngine;

/// <summary>
/// Integer fields hold truncated averages of per-shot rounded values; float fields hold plain
/// means.
/// </summary>
public struct AvgShotsData
{
    public int ballSpdAvg;
    public int clubSpdAvg;
    public int backSpinAvg;
    public int sideSpinAvg;
    public int carryAvg;
    public int offlineAvg;
    public int rollAvg;
    public int spinAxisAvg;
    public int totalSpinAvg;
    public int descentAvg;
    public int heightAvg;

    public float launchAngleAvg;
    public float sideAngleAvg;
    public float ptiAvg;
    public float flightAvg;
    public float attackAngleAvg;
    public float dynamicLoftAvg;
    public float swingPathAvg;
    public float faceToPathAvg;

    public static AvgShotsData Get(IList<TFlightData> shotList)
    {
        var avgData = new AvgShotsData();
        // An empty list returns all zeros, which also keeps the divisions below from dividing by
        // zero.
        if (shotList.Count == 0) return avgData;

        var ballSpdAvg = 0;
        var clubSpdAvg = 0;
        var launchAngleAvg = 0f;
        var sideAngleAvg = 0f;
        var backSpinAvg = 0;
        var sideSpinAvg = 0;
        var carryAvg = 0;
        var offlineAvg = 0;
        var rollAvg = 0;
        var spinAxisAvg = 0;
        var totalSpinAvg = 0;
        var heightAvg = 0;
        var ptiAvg = 0f;
        var flightAvg = 0f;
        var descentAvg = 0;

        var attackAngleAvg = 0f;
        var dynamicLoftAvg = 0f;
        var swingPathAvg = 0f;
        var faceToPathAvg = 0f;

        foreach (var shotData in shotList)
        {
            var carry = UnitsConverter.Instance.GetDistance(shotData.carry);
            var offline = UnitsConverter.Instance.GetDistance(shotData.offline);
            var roll = UnitsConverter.Instance.GetDistance(shotData.roll);
            var ballSpeed = UnitsConverter.Instance.GetSpeed(shotData.totalSpeedMPH);
            // Values with the 3p suffix are used whenever present, here and in the club fields
            // below; otherwise the base field is used.
            var clubSpeed = UnitsConverter.Instance.GetSpeed(shotData.clubHeadSpeed3p ?? shotData.clubSpeed);
            var height = UnitsConverter.Instance.GetDistance(shotData.maxHeight);

            // Each shot is rounded before summing, and the sum is later integer-divided, so the
            // result truncates toward zero. Carries of 150.4 and 151.6 add as 150 + 152 = 302 and
            // average 151, while offlines of -3 and -2 give -5 / 2 = -2.
            ballSpdAvg += Mathf.RoundToInt(ballSpeed);
            clubSpdAvg += Mathf.RoundToInt(clubSpeed);
            backSpinAvg += Mathf.RoundToInt(shotData.backSpin);
            sideSpinAvg += Mathf.RoundToInt(shotData.sideSpin);
            carryAvg += Mathf.RoundToInt(carry);
            offlineAvg += Mathf.RoundToInt(offline);
            rollAvg += Mathf.RoundToInt(roll);
            spinAxisAvg += Mathf.RoundToInt(shotData.spinAxis);
            totalSpinAvg += Mathf.RoundToInt(shotData.totalSpin);
            descentAvg += Mathf.RoundToInt(shotData.descentAngle);
            launchAngleAvg += shotData.launchAngle;
            sideAngleAvg += shotData.side;
            flightAvg += shotData.travelTime;
            heightAvg += Mathf.RoundToInt(height);
            // With a 3p club speed, the ratio of ball speed to that club speed is used; otherwise
            // the stored smashFactor is used. The ball speed here is the raw mph value, not the
            // converted one.
            ptiAvg += shotData.clubHeadSpeed3p != null ? shotData.totalSpeedMPH / shotData.clubHeadSpeed3p.Value : shotData.smashFactor;

            attackAngleAvg += shotData.attackAngle3p ?? shotData.attackAngle;
            dynamicLoftAvg += shotData.dynamicLoft3p ?? shotData.dynamicLoft;
            swingPathAvg += shotData.swingPath3p ?? shotData.swingPath;
            // Face-to-path falls back to faceAngle when there is no 3p value.
            faceToPathAvg += shotData.faceToPath3p ?? shotData.faceAngle;
        }

        var count = shotList.Count;

        avgData.ballSpdAvg = ballSpdAvg / count;
        avgData.clubSpdAvg = clubSpdAvg / count;
        avgData.launchAngleAvg = launchAngleAvg / count;
        avgData.sideAngleAvg = sideAngleAvg / count;
        avgData.backSpinAvg = backSpinAvg / count;
        avgData.sideSpinAvg = sideSpinAvg / count;
        avgData.carryAvg = carryAvg / count;
        avgData.offlineAvg = offlineAvg / count;
        avgData.rollAvg = rollAvg / count;
        avgData.spinAxisAvg = spinAxisAvg / count;
        avgData.totalSpinAvg = totalSpinAvg / count;
        avgData.heightAvg = heightAvg / count;
        avgData.ptiAvg = ptiAvg / count;
        avgData.flightAvg = flightAvg / count;
        avgData.descentAvg = descentAvg / count;

        avgData.attackAngleAvg = attackAngleAvg / count;
        avgData.dynamicLoftAvg = dynamicLoftAvg / count;
        avgData.swingPathAvg = swingPathAvg / count;
        avgData.faceToPathAvg = faceToPathAvg / count;

        return avgData;
    }
}

public class ChallengeHistoryData
{
    public List<float> AllShotScores;
    public float DistanceToPin;
    public string ChallengeStartTime;

    public ChallengeHistoryData()
    {
        AllShotScores = new List<float>();
    }

    /// <summary>
    /// ClosestToPin takes the lowest score and LongestDrive the highest; both throw
    /// InvalidOperationException on an empty list. TargetPractice sums only non-negative scores, so
    /// [5, -1, 3] gives 8 and an empty list gives 0. Any other type returns 0.
    /// </summary>
    public float GetBestScore(ChallengesSubType challengeType)
    {
        switch (challengeType)
        {
            case ChallengesSubType.ClosestToPin:
            {
                return AllShotScores.Min();
            }
            case ChallengesSubType.LongestDrive:
            {
                return AllShotScores.Max();
            }
            case ChallengesSubType.TargetPractice:
            {
                return AllShotScores.Where(score => score >= 0).Sum();
            }
            default:
            {
                return 0;
            }
        }
    }
}
