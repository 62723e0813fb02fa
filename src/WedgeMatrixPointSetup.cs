using System;
using System.Collections.Generic;

/// <summary>
/// One wedge of a wedge matrix, played at each swing length in turn: its shots and averages per swing.
/// </summary>
public class WedgeMatrixPointSetup
{
    /// <summary>Average carry and roll of one swing length, in yards.</summary>
    public class AvgData
    {
        public float carryAvg;
        public float rollAvg;
    }

    public string ClubName { get; set; }
    public SwingTypes CurrentSwing { get; private set; }
    public bool IsLastSwing => CurrentSwing == SwingTypes.Full;

    public int ShotsCount
    {
        get { throw new NotImplementedException("[improve]"); }
    }

    public void NextSwing()
    {
        throw new NotImplementedException("[improve]");
    }

    public void AddShot(TFlightData shot)
    {
        throw new NotImplementedException("[improve]");
    }

    public void RemoveShot(TFlightData shot)
    {
        throw new NotImplementedException("[improve]");
    }

    public void RemoveShotAt(int index)
    {
        throw new NotImplementedException("[improve]");
    }

    public TFlightData GetRemotenessShot()
    {
        throw new NotImplementedException("[improve]");
    }

    public List<TFlightData> GetShots(SwingTypes swingType)
    {
        throw new NotImplementedException("[improve]");
    }

    public AvgData GetAvgData(SwingTypes swingType)
    {
        throw new NotImplementedException("[improve]");
    }

    public float MaxAvgDistance(bool isTotal)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Reset()
    {
        throw new NotImplementedException("[improve]");
    }
}
