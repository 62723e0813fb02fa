using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One wedge of a wedge matrix, played at each swing length in turn (quarter to full): its shots and averages per
/// swing. The shots added, removed or counted are those of the swing in play.
/// </summary>
public class WedgeMatrixPointSetup
{
    /// <summary>Average carry and roll of one swing length, in the user's distance units.</summary>
    public class AvgData
    {
        public float carryAvg;
        public float rollAvg;
    }

    private readonly Dictionary<SwingTypes, List<TFlightData>> _shots =
        Enum.GetValues(typeof(SwingTypes)).Cast<SwingTypes>().ToDictionary(swing => swing, swing => new List<TFlightData>());

    public string ClubName { get; set; }
    public SwingTypes CurrentSwing { get; private set; }
    public bool IsLastSwing => CurrentSwing == SwingTypes.Full;

    public int ShotsCount
    {
        get { return _shots[CurrentSwing].Count; }
    }

    public void NextSwing()
    {
        if (!IsLastSwing) CurrentSwing++;
    }

    public void AddShot(TFlightData shot)
    {
        _shots[CurrentSwing].Add(shot);
    }

    public void RemoveShot(TFlightData shot)
    {
        _shots[CurrentSwing].Remove(shot);
    }

    public void RemoveShotAt(int index)
    {
        _shots[CurrentSwing].RemoveAt(index);
    }

    /// <summary>The swing's shot that landed farthest from where its shots land on average.</summary>
    public TFlightData GetRemotenessShot()
    {
        var shots = _shots[CurrentSwing];
        if (shots.Count == 0) return null;
        var center = new Vector2(shots.Average(s => s.offline), shots.Average(s => s.carry));
        return shots.OrderByDescending(s => (new Vector2(s.offline, s.carry) - center).sqrMagnitude).First();
    }

    public List<TFlightData> GetShots(SwingTypes swingType)
    {
        return _shots[swingType];
    }

    public AvgData GetAvgData(SwingTypes swingType)
    {
        var shots = _shots[swingType];
        return new AvgData
        {
            carryAvg = UnitsConverter.Instance.GetDistance(shots.Select(s => s.carry).DefaultIfEmpty().Average()),
            rollAvg = UnitsConverter.Instance.GetDistance(shots.Select(s => s.roll).DefaultIfEmpty().Average())
        };
    }

    /// <summary>The longest of the swings' average distances (carry, or carry and roll).</summary>
    public float MaxAvgDistance(bool isTotal)
    {
        return _shots.Keys.Select(GetAvgData).Max(avg => isTotal ? avg.carryAvg + avg.rollAvg : avg.carryAvg);
    }

    /// <summary>No shots, and the quarter swing in play again.</summary>
    public void Reset()
    {
        foreach (var shots in _shots.Values) shots.Clear();
        CurrentSwing = SwingTypes.OneQuarter;
    }
}
