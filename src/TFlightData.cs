using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shot as the launch monitor reports it: ball and club values (distances in yards, speeds in mph, angles in
/// degrees), landing positions and the flight's trajectory.
/// </summary>
public class TFlightData
{
    /// <summary>The mean of several flights' trajectories.</summary>
    public class AverageTrajectory
    {
        public IList<TFlightPoint> TotalTrajectory;
    }

    public int esnShotId;
    public float timeOfHit;
    public DateTime dateOfHit;
    public string clubTypeID;
    public string clubName;
    public bool isLefty;
    public bool isValid;
    public int swingLength;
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

    public IList<TFlightPoint> GetFlightData()
    {
        throw new NotImplementedException("[range]");
    }

    public static List<TFlightPoint> GenerateMissingTrajectory(TFlightData flightData)
    {
        throw new NotImplementedException("[range]");
    }

    public static AverageTrajectory CalculateAverageTrajectory(List<TFlightData> flights, int samples)
    {
        throw new NotImplementedException("[range]");
    }

    public static void SortTFlightDataListByESN(ref List<TFlightData> flights)
    {
        flights.Sort((a, b) => a.esnShotId.CompareTo(b.esnShotId));
    }
}
