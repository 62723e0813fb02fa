using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One club of a bag mapping: its shots, their averages and dispersion, and the gaps to the neighbouring clubs. The
/// values follow each change of the shots. Distances (averages, shortest and longest shots, gaps) are in the user's
/// units; offline, dispersion, the landing points and the ellipse are in yards.
/// </summary>
public class BagMappingPointSetup
{
    /// <summary>Below this side spin (rpm) a shot flies straight.</summary>
    private const float StraightSideSpin = 300f;
    /// <summary>Below this start direction (degrees) a shot starts straight.</summary>
    private const float StraightSideAngle = 1f;

    private readonly List<BagMappingShotData> _shots = new List<BagMappingShotData>();

    private float _avgCarryYards;
    private float _avgTotalYards;
    private float _shortestCarryYards;
    private float _shortestTotalYards;
    private float _longestCarryYards;
    private float _longestTotalYards;
    private float _gapCarryNextYards;
    private float _gapTotalNextYards;
    private float _gapCarryPrevYards;
    private float _gapTotalPrevYards;

    public string ClubName { get; set; }
    public IList<BagMappingShotData> Shots => _shots;

    public bool IsCalculated { get; private set; }
    public float AvgCarry => Units(_avgCarryYards);
    public float AvgTotal => Units(_avgTotalYards);
    public float AvgOffline { get; private set; }
    public float AvgTendency { get; private set; }
    public float AvgSideAngle { get; private set; }
    public string TendencyString { get; private set; }
    public float CarryDispersion { get; private set; }
    public float TotalDispersion { get; private set; }
    public float ShortestShotCarry => Units(_shortestCarryYards);
    public float ShortestShotTotal => Units(_shortestTotalYards);
    public float LongestShotCarry => Units(_longestCarryYards);
    public float LongestShotTotal => Units(_longestTotalYards);
    public Vector2 CarryCenterPoint { get; private set; }
    public Vector2 TotalCenterPoint { get; private set; }
    /// <summary>The ellipse's centre from the centre point.</summary>
    public Vector2 CarryEllipseCenterPoint { get; private set; }
    public Vector2 TotalEllipseCenterPoint { get; private set; }
    public float CarryEllipseAYards { get; private set; }
    public float CarryEllipseBYards { get; private set; }
    public float CarryEllipseAngle { get; private set; }
    public float TotalEllipseAYards { get; private set; }
    public float TotalEllipseBYards { get; private set; }
    public float TotalEllipseAngle { get; private set; }

    public bool HasNextPoint { get; private set; }
    public bool HasPrevPoint { get; private set; }
    public float GAPCarryNextPoint => Units(_gapCarryNextYards);
    public float GAPTotalNextPoint => Units(_gapTotalNextYards);
    public float GAPCarryPrevPoint => Units(_gapCarryPrevYards);
    public float GAPTotalPrevPoint => Units(_gapTotalPrevYards);

    /// <summary>The curve that a side spin gives: a right-hander's ball spinning right fades, spinning left draws.</summary>
    public static string GetTendency(float avgTendency, bool isLefty)
    {
        if (Mathf.Abs(avgTendency) < StraightSideSpin) return "STRAIGHT";
        return avgTendency > 0 != isLefty ? "FADE" : "DRAW";
    }

    /// <summary>The start direction: a right-hander's ball starting right is pushed, left pulled.</summary>
    public static string GetSideAngleString(float avgSideAngle, bool isLefty)
    {
        if (Mathf.Abs(avgSideAngle) < StraightSideAngle) return "STRAIGHT";
        return avgSideAngle > 0 != isLefty ? "PUSH" : "PULL";
    }

    public void AddShot(BagMappingShotData shot)
    {
        _shots.Add(shot);
        Calculate();
    }

    public void RemoveShot(BagMappingShotData shot)
    {
        _shots.Remove(shot);
        Calculate();
    }

    public void RemoveShotAt(int index)
    {
        _shots.RemoveAt(index);
        Calculate();
    }

    /// <summary>The shot that landed farthest from where the club's shots land on average.</summary>
    public BagMappingShotData GetRemotenessShot()
    {
        var center = CarryCenterPoint;
        return _shots.OrderByDescending(shot => (shot.CarryBallPosition - center).sqrMagnitude).FirstOrDefault();
    }

    public void Calculate()
    {
        var flights = _shots.Select(shot => shot.ShotFlightData).ToList();
        var carries = flights.Select(f => f.carry).DefaultIfEmpty().ToList();
        var totals = flights.Select(f => f.carry + f.roll).DefaultIfEmpty().ToList();
        _avgCarryYards = carries.Average();
        _avgTotalYards = totals.Average();
        _shortestCarryYards = carries.Min();
        _shortestTotalYards = totals.Min();
        _longestCarryYards = carries.Max();
        _longestTotalYards = totals.Max();
        AvgOffline = flights.Select(f => f.offline).DefaultIfEmpty().Average();
        AvgTendency = flights.Select(f => f.sideSpin).DefaultIfEmpty().Average();
        AvgSideAngle = flights.Select(f => f.side).DefaultIfEmpty().Average();
        TendencyString = GetTendency(AvgTendency, flights.Count > 0 && flights[0].isLefty);
        CarryCenterPoint = Center(_shots.Select(shot => shot.CarryBallPosition));
        TotalCenterPoint = Center(_shots.Select(shot => shot.TotalBallPosition));

        // The landing points go through the session's dispersion calculation (an ellipse needs three shots).
        var dispersion = new ShotsDispersionData();
        foreach (var shot in _shots)
            dispersion.AddShot(new TFlightData
            {
                carryPosX = shot.CarryBallPosition.x, carryPosY = shot.CarryBallPosition.y,
                totalPosX = shot.TotalBallPosition.x, totalPosY = shot.TotalBallPosition.y
            });
        bool hasEllipse = dispersion.IsDispersionAvailable;
        CarryDispersion = dispersion.ShotCarryDispersion;
        TotalDispersion = dispersion.ShotTotalDispersion;
        CarryEllipseAYards = dispersion.EllipseCarryAYards;
        CarryEllipseBYards = dispersion.EllipseCarryBYards;
        CarryEllipseAngle = dispersion.EllipseCarryAngle;
        TotalEllipseAYards = dispersion.EllipseTotalAYards;
        TotalEllipseBYards = dispersion.EllipseTotalBYards;
        TotalEllipseAngle = dispersion.EllipseTotalAngle;
        CarryEllipseCenterPoint = hasEllipse ? dispersion.EllipseCarryCenterPoint - CarryCenterPoint : Vector2.zero;
        TotalEllipseCenterPoint = hasEllipse ? dispersion.EllipseTotalCenterPoint - TotalCenterPoint : Vector2.zero;
        IsCalculated = true;
    }

    /// <summary>The gap up to the next longer club (none for the longest).</summary>
    public void CalculateNextPointGAPValues(BagMappingPointSetup nextPoint)
    {
        HasNextPoint = nextPoint != null;
        _gapCarryNextYards = HasNextPoint ? nextPoint._avgCarryYards - _avgCarryYards : 0f;
        _gapTotalNextYards = HasNextPoint ? nextPoint._avgTotalYards - _avgTotalYards : 0f;
    }

    /// <summary>The gap down to the next shorter club: that club's gap to this one (none for the shortest).</summary>
    public void SetPrevPointGapValues(BagMappingPointSetup prevPoint)
    {
        HasPrevPoint = prevPoint != null;
        _gapCarryPrevYards = HasPrevPoint ? prevPoint._gapCarryNextYards : 0f;
        _gapTotalPrevYards = HasPrevPoint ? prevPoint._gapTotalNextYards : 0f;
    }

    public void Reset()
    {
        _shots.Clear();
        Calculate();
    }

    private static float Units(float yards)
    {
        return UnitsConverter.Instance.GetDistance(yards);
    }

    private static Vector2 Center(IEnumerable<Vector2> points)
    {
        var list = points.ToList();
        return list.Count == 0 ? Vector2.zero : list.Aggregate(Vector2.zero, (sum, p) => sum + p) / list.Count;
    }
}
