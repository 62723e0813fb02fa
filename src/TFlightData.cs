using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One shot as the launch monitor reports it: ball and club values (distances in yards, speeds in mph, angles in
/// degrees), landing positions and the flight's trajectory (scene coordinates in metres, from the tee).
/// </summary>
public class TFlightData
{
    /// <summary>The mean of several flights' trajectories.</summary>
    public class AverageTrajectory
    {
        public IList<TFlightPoint> TotalTrajectory;
    }

    /// <summary>The ball's place on the range's tee; trajectories start there.</summary>
    public static readonly Vector3 TeePosition = new Vector3(118.5399f, 0.06167692f, 0f);

    private const int GeneratedPointsCount = 100;
    private const float YardToMeter = 0.9144f;

    public int esnShotId;
    public float timeOfHit;
    public DateTime dateOfHit;
    public string clubTypeID;
    public string clubName;
    public bool isLefty;
    public bool isValid;
    public int swingLength = (int)SwingTypes.Full;
    public Color flightColor;

    public float totalSpeedMPH;
    public float launchAngle;
    public float horizontalAngle;
    public float side;
    public float descentAngle;
    public float backSpin;
    public float sideSpin;
    public float totalSpin;
    public float spinAxis;
    public float carry;
    public float roll;
    public float offline;
    public float maxHeight;
    public float travelTime;
    public float smashFactor;

    public float clubSpeed;
    public float attackAngle;
    public float dynamicLoft;
    public float faceAngle;
    public float swingPath;

    public float carryPosX;
    public float carryPosY;
    public float totalPosX;
    public float totalPosY;
    public int courseConditionId;
    public string weatherDataJson;

    public string remoteId3p;
    public string partnerId3p;
    public float? clubHeadSpeed3p;
    public float? attackAngle3p;
    public float? dynamicLoft3p;
    public float? swingPath3p;
    public float? faceToPath3p;

    public List<TFlightPoint> trajectory;

    public bool IsFlightDataComplete { get; set; }
    public bool IsClubDataComplete { get; set; }

    /// <summary>The recorded trajectory, or one worked out from the summary values when none was recorded.</summary>
    public IList<TFlightPoint> GetFlightData()
    {
        return trajectory != null && trajectory.Count > 0 ? trajectory : GenerateMissingTrajectory(this);
    }

    /// <summary>
    /// A parabola from the tee up to maxHeight that lands at carry and offline, the side drift growing with the
    /// square of the way travelled.
    /// </summary>
    public static List<TFlightPoint> GenerateMissingTrajectory(TFlightData flightData)
    {
        var points = new List<TFlightPoint>(GeneratedPointsCount);
        for (int i = 0; i < GeneratedPointsCount; i++)
        {
            float t = i / (GeneratedPointsCount - 1f);
            var offset = new Vector3(flightData.offline * t * t, 4f * flightData.maxHeight * t * (1f - t), flightData.carry * t);
            points.Add(new TFlightPoint { location = TeePosition + offset * YardToMeter });
        }
        return points;
    }

    /// <summary>Each flight's trajectory sampled at the same fractions of its length, then averaged point by point.</summary>
    public static AverageTrajectory CalculateAverageTrajectory(List<TFlightData> flights, int samples)
    {
        var trajectories = flights.Select(f => f.GetFlightData()).ToList();
        var average = new List<TFlightPoint>(samples);
        for (int i = 0; i < samples && trajectories.Count > 0; i++)
        {
            float t = samples > 1 ? i / (samples - 1f) : 0f;
            var sum = Vector3.zero;
            foreach (var points in trajectories)
                sum += points[Mathf.RoundToInt(t * (points.Count - 1))].location;
            average.Add(new TFlightPoint { location = sum / trajectories.Count });
        }
        return new AverageTrajectory { TotalTrajectory = average };
    }

    public static void SortTFlightDataListByESN(ref List<TFlightData> flights)
    {
        flights.Sort((a, b) => a.esnShotId.CompareTo(b.esnShotId));
    }
}
