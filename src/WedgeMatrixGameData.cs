/*
 * Keeps the list of point setups and the game start time for one session. A later setup copies
 * only club names onto the existing points, matched by index. Reset clears every point and
 * restamps the start time. Sorting orders points by their full-swing average carry, or by carry
 * plus roll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class WedgeMatrixGameData
{
    private IList<WedgeMatrixPointSetup> _points;

    public WedgeMatrixGameData(IList<WedgeMatrixPointSetup> points, DateTime startTime)
    {
        _points = points;
        GameStartTime = startTime;
    }

    public DateTime GameStartTime { get; private set; }

    public IList<WedgeMatrixPointSetup> Points
    {
        get { return _points; }
    }

    public void UpdateSetup(IList<WedgeMatrixPointSetup> pointSetups)
    {
        if (_points == null)
        {
            _points = pointSetups;
            return;
        }

        // The loop runs over _points, so pointSetups must have at least as many entries. The
        // existing point objects and their recorded shots are kept; only ClubName changes.
        for (var i = 0; i < _points.Count; i++)
        {
            _points[i].ClubName = pointSetups[i].ClubName;
        }
    }

    public void Reset()
    {
        foreach(var point in _points)
        {
            point.Reset();
        }
        GameStartTime = DateTime.Now.ToLocalTime();
    }

    public IList<WedgeMatrixPointSetup> GetSortedPoints(bool isTotal)
    {
        var orderedPoints = _points.OrderBy(point =>
        {
            var avg = point.GetAvgData(SwingTypes.Full);
            return isTotal ? avg.carryAvg + avg.rollAvg : avg.carryAvg;
        });

        return orderedPoints.ToList();
    }
}
