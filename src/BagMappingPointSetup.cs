using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One club of a bag mapping: its shots, their averages and dispersion, and the gaps to the neighbouring clubs.
/// Calculate fills the values.
/// </summary>
public class BagMappingPointSetup
{
    private readonly List<BagMappingShotData> _shots = new List<BagMappingShotData>();

    public string ClubName { get; set; }
    public IList<BagMappingShotData> Shots => _shots;

    public bool IsCalculated { get; private set; }
    public float AvgCarry { get; private set; }
    public float AvgTotal { get; private set; }
    public float AvgOffline { get; private set; }
    public float AvgTendency { get; private set; }
    public float AvgSideAngle { get; private set; }
    public string TendencyString { get; private set; }
    public float CarryDispersion { get; private set; }
    public float TotalDispersion { get; private set; }
    public float ShortestShotCarry { get; private set; }
    public float ShortestShotTotal { get; private set; }
    public float LongestShotCarry { get; private set; }
    public float LongestShotTotal { get; private set; }
    public Vector2 CarryCenterPoint { get; private set; }
    public Vector2 TotalCenterPoint { get; private set; }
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
    public float GAPCarryNextPoint { get; private set; }
    public float GAPTotalNextPoint { get; private set; }
    public float GAPCarryPrevPoint { get; private set; }
    public float GAPTotalPrevPoint { get; private set; }

    public static string GetTendency(float avgTendency, bool isLefty)
    {
        throw new NotImplementedException("[improve]");
    }

    public static string GetSideAngleString(float avgSideAngle, bool isLefty)
    {
        throw new NotImplementedException("[improve]");
    }

    public void AddShot(BagMappingShotData shot)
    {
        throw new NotImplementedException("[improve]");
    }

    public void RemoveShot(BagMappingShotData shot)
    {
        throw new NotImplementedException("[improve]");
    }

    public void RemoveShotAt(int index)
    {
        throw new NotImplementedException("[improve]");
    }

    public BagMappingShotData GetRemotenessShot()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Calculate()
    {
        throw new NotImplementedException("[improve]");
    }

    public void CalculateNextPointGAPValues(BagMappingPointSetup nextPoint)
    {
        throw new NotImplementedException("[improve]");
    }

    public void SetPrevPointGapValues(BagMappingPointSetup prevPoint)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Reset()
    {
        throw new NotImplementedException("[improve]");
    }
}
