/*
 * Keeps the club points of a bag-mapping session and computes, on demand, averages across them
 * plus the closest and farthest gap between neighbouring clubs. The average getters call Calculate
 * through CheckCalculated. Calculate sorts the points by carry or by total, has each point work
 * out its gaps to its sorted neighbours, then sums and averages the per-point values.
 * _isCalculated caches the result: setting IsTotalSelected, UpdateSetup and Reset clear it, so the
 * next read recomputes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BagMappingGameData
{
    /// <summary>
    /// When true, sorting and the closest and farthest gaps use total distance instead of carry.
    /// </summary>
    private bool _isTotalSelected = false;
    private bool _isCalculated = false;

    private IList<BagMappingPointSetup> _points;
    /// <summary>
    /// Rebuilt as a new list by each Calculate that has points, so it stays null until the first
    /// such run.
    /// </summary>
    private IList<BagMappingPointSetup> _sortedPoints;

    //general gap ranges
    private ClubsGap _closestGap = null;
    /// <summary>
    /// Stays null until CalculateGapValues runs with two or more points. ClosestGap and FarthestGap
    /// substitute an empty ClubsGap.
    /// </summary>
    private ClubsGap _farthestGap = null;

    //general values
    private float _avgCarryGAP = 0;
    private float _avgTotalGAP = 0;
    private float _avgTotalDispersion = 0;
    private float _avgCarryDispersion = 0;
    private float _avgOffline = 0;
    private float _avgTendency = 0;     //right/left
    private float _avgSideAngle = 0;    //right/left
    /// <summary>
    /// These two strings are read without CheckCalculated, so they are null before the first
    /// Calculate and empty after a reset.
    /// </summary>
    private string _avgTendencyString;
    private string _avgSideAngleString;

    //intended gap setup values
    private float _intendedGap;
    private float _gapTolerance;

    /// <summary>
    /// Raised after the recalculation that follows a changed IsTotalSelected, so handlers read
    /// fresh values.
    /// </summary>
    public event Action OnIsTotalChanged = null;

    public BagMappingGameData(IList<BagMappingPointSetup> points, float intendedGap, float gapTolerance, DateTime startTime)
    {
        _points = points;
        GameStartTime = startTime;
        _intendedGap = intendedGap;
        _gapTolerance = gapTolerance;
        _isCalculated = false;
    }


    public DateTime GameStartTime { get; private set; }
    public IList<BagMappingPointSetup> Points { get { return _points; } }
    public IList<BagMappingPointSetup> SortedPoints { get { return _sortedPoints; } }

    public bool IsLefty
    {
        get
        {
            if (Points.Count == 0 || Points[0].Shots.Count == 0 || Points[0].Shots[0].ShotFlightData == null) return false;
            else return Points[0].Shots[0].ShotFlightData.isLefty;
        }
    }

    public float IntendedGap { get { return _intendedGap; } }
    public float GapTolerance { get { return _gapTolerance; } }
    

    public bool IsTotalSelected
    {
        get
        {
            return _isTotalSelected;
        }

        set
        {
            // Assigning the current value does not recalculate or raise the event.
            if (value == _isTotalSelected) return;

            _isTotalSelected = value;
            // The flag must be cleared first, because Calculate returns at once while it is set.
            _isCalculated = false;
            Calculate();

            if (OnIsTotalChanged != null) OnIsTotalChanged();
        }
    }

    public float AvgCarryGAP
    {
        get
        {
            CheckCalculated();
            return _avgCarryGAP;
        }
    }

    public float AvgTotalGAP
    {
        get
        {
            CheckCalculated();
            return _avgTotalGAP;
        }
    }

    public float AvgTotalDispersion
    {
        get
        {
            CheckCalculated();
            return _avgTotalDispersion;
        }
    }

    public float AvgCarryDispersion
    {
        get
        {
            CheckCalculated();
            return _avgCarryDispersion;
        }
    }

    public float AvgOffline
    {
        get
        {
            CheckCalculated();
            return _avgOffline;
        }
    }

    public string AvgTendencyString { get { return _avgTendencyString; } }

    public string AvgSideAngleString { get { return _avgSideAngleString; } }

    /// <summary>
    /// Callers always get an object; before any gaps exist it has blank club names and a distance
    /// of 0.
    /// </summary>
    public ClubsGap ClosestGap { get { return _closestGap == null ? new ClubsGap() : _closestGap;} }
    public ClubsGap FarthestGap { get { return _farthestGap == null ? new ClubsGap() : _farthestGap; } }
    
    public void UpdateSetup(IList<BagMappingPointSetup> pointSetups)
    {
        if (_points == null)
        {
            _points = pointSetups;
        }
        else
        {
            // Only club names are copied, matched by index, so pointSetups needs at least as many
            // entries as _points. Shots and other point data are kept.
            for (int i = 0; i < _points.Count; i++)
            {
                _points[i].ClubName = pointSetups[i].ClubName;
            }
        }

        _isCalculated = false;
    }

    public void Calculate()
    {
        if (_isCalculated) return;

        // Resetting before the empty check makes an empty list read as zeros and empty strings.
        // The sorted list and the gap results keep their earlier values.
        ResetLocalValues();

        if (_points == null || _points.Count == 0) return;

        // Must come before CalculateGapValues, which walks _sortedPoints and sets each point's gap
        // values that the loop below sums.
        SortPoints();
        CalculateGapValues();

        foreach(var point in _points)
        {
            // Each point computes its own averages first, so the sums below read current values.
            if (!point.IsCalculated) point.Calculate();

            _avgCarryGAP += point.GAPCarryNextPoint;
            _avgTotalGAP += point.GAPTotalNextPoint;
            _avgTotalDispersion += point.TotalDispersion;
            _avgCarryDispersion += point.CarryDispersion;
            _avgTendency += point.AvgTendency;
            _avgOffline += point.AvgOffline;
            _avgSideAngle += point.AvgSideAngle;
        }

        // Gaps are divided by Count - 1 because n clubs have n - 1 gaps: gaps of 10 and 12 across
        // 3 clubs average 11. One club has no gap, and its average stays 0.
        _avgCarryGAP /= Math.Max(_points.Count - 1, 1);
        _avgTotalGAP /= Math.Max(_points.Count - 1, 1);
        // Dispersion, offline, tendency and side angle average over every club. For example,
        // dispersions of 6, 8 and 10 give 8.
        _avgTotalDispersion /= _points.Count;
        _avgCarryDispersion /= _points.Count;
        _avgOffline /= _points.Count;
        _avgTendency /= _points.Count;
        _avgSideAngle /= _points.Count;

        _avgTendencyString = BagMappingPointSetup.GetTendency(_avgTendency, IsLefty);
        _avgSideAngleString = BagMappingPointSetup.GetSideAngleString(_avgSideAngle, IsLefty);

        _isCalculated = true;
    }

    private void ResetLocalValues()
    {
        // Chained assignment zeroes all seven sums before they are added up again.
        _avgCarryGAP = _avgTotalGAP = _avgTotalDispersion = _avgCarryDispersion = _avgOffline = _avgTendency = _avgSideAngle = 0;
        _avgTendencyString = _avgSideAngleString = string.Empty;
    }

    public void Reset()
    {
        ResetLocalValues();
        foreach(var setup in _points)
        {
            setup.Reset();
        }

        // Restamps the start time with the current local time. The next read recomputes from the
        // cleared points.
        GameStartTime = DateTime.Now.ToLocalTime();
        _isCalculated = false;
    }

    private void CheckCalculated()
    {
        if (!_isCalculated) Calculate();
    }

    private void SortPoints()
    {
        // OrderBy is stable, so clubs with equal distances keep their order from _points.
        if (_isTotalSelected)
            _sortedPoints = _points.OrderBy(setup => setup.AvgTotal).ToList();
        else
            _sortedPoints = _points.OrderBy(setup => setup.AvgCarry).ToList();
    }

    private void CalculateGapValues()
    {
        // One club has no neighbour, so no gaps are set and the closest and farthest gaps keep
        // their old values.
        if (_points.Count == 1) return;

        // The sentinels let the first real gap set both extremes. For example, gaps of 12, 8 and
        // 15 give 8 as closest and 15 as farthest. The strict comparisons mean a tie keeps the
        // earlier pair.
        float closestDistance = float.MaxValue;
        string closestFirstClub = "";
        string closestSecondClub = "";

        float farthestDistance = float.MinValue;
        string farthestFirstClub = "";
        string farthestSecondClub = "";

        for (int i = 0; i < _sortedPoints.Count; i++ )
        {
            // The longest club is last and is given null as its next point.
            BagMappingPointSetup nextPointInList = (i == _sortedPoints.Count - 1) ? null : _sortedPoints[i + 1];
            _sortedPoints[i].CalculateNextPointGAPValues(nextPointInList);

            if(i > 0)
            {
                // Each club's previous gap is measured against the shorter neighbour. The first
                // club gets null.
                _sortedPoints[i].SetPrevPointGapValues(_sortedPoints[i - 1]);

                // The gap is read from carry or total to match the order used in SortPoints.
                float gap = IsTotalSelected ? _sortedPoints[i].GAPTotalPrevPoint : _sortedPoints[i].GAPCarryPrevPoint;
                if (gap < closestDistance)
                {
                    closestDistance = gap;
                    closestFirstClub = _sortedPoints[i-1].ClubName;
                    closestSecondClub = _sortedPoints[i].ClubName;
                }
                if (gap > farthestDistance)
                {
                    farthestDistance = gap;
                    farthestFirstClub = _sortedPoints[i -1].ClubName;
                    farthestSecondClub = _sortedPoints[i].ClubName;
                }
            }
            else
            {
                _sortedPoints[i].SetPrevPointGapValues(null);
            }
        }

        // New objects on each run, so a ClubsGap that a caller already holds is not changed.
        _closestGap = new ClubsGap()
        {
            FirstClub = closestFirstClub,
            SecondClub = closestSecondClub,
            GapDistance = closestDistance
        };

        _farthestGap = new ClubsGap()
        {
            FirstClub = farthestFirstClub,
            SecondClub = farthestSecondClub,
            GapDistance = farthestDistance
        };
    }

    /// <summary>
    /// Names the two neighbouring clubs in sorted order, with the gap between them.
    /// </summary>
    public class ClubsGap
    {
        public string FirstClub;
        public string SecondClub;
        public float GapDistance;

        public ClubsGap()
        {
            FirstClub = "";
            SecondClub = "";
            GapDistance = 0;
        }
    }
}
