/*
 * Collects shot landing data and lazily derives dispersion ellipses, one for total positions and
 * one for carry positions. AddShot and DeleteShot only mark the results stale. Any ellipse getter
 * then runs Calculate: it averages the points, finds the two points farthest apart, and sizes and
 * angles the ellipse around them. With fewer than three shots nothing is computed, so getters
 * return the previous values, or zeros, and retry on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotsDispersionData
{
    /// <summary>
    /// The farthest-pair indices point into this list, so they only hold until the next add or
    /// delete.
    /// </summary>
    private List<TFlightData> _shotList = new List<TFlightData>();

    /// <summary>
    /// A is half the greatest distance between two shots; B comes from SearchMaxEllipseB.
    /// </summary>
    private float _ellipseTotalAYards;
    private float _ellipseTotalBYards;

    private float _ellipseCarryAYards;
    private float _ellipseCarryBYards;

    private float _ellipseTotalAngle;
    private float _ellipseCarryAngle;

    private float _farthestTotalDistance;
    private float _farthestCarryDistance;

    private int _farthestTotalShotIndex1;
    private int _farthestTotalShotIndex2;

    private int _farthestCarryShotIndex1;
    private int _farthestCarryShotIndex2;

    private Vector2 _ellipseTotalCenterPoint;
    private Vector2 _ellipseCarryCenterPoint;

    /// <summary>
    /// The centroids serve as the origin for the distance and B searches.
    /// </summary>
    private Vector2 _shotsTotalAvgPoint;
    private Vector2 _shotsCarryAvgPoint;

    private bool _isCalculated;


    public int ShotsCount
    {
        get { return _shotList.Count; }
    }

    public float EllipseTotalAYards
    {
        get
        {
            CheckCalculated();
            return _ellipseTotalAYards;
        }
    }

    public float EllipseCarryAYards
    {
        get
        {
            CheckCalculated();
            return _ellipseCarryAYards;
        }
    }

    public float EllipseTotalBYards
    {
        get
        {
            CheckCalculated();
            return _ellipseTotalBYards;
        }
    }

    public float EllipseCarryBYards
    {
        get
        {
            CheckCalculated();
            return _ellipseCarryBYards;
        }
    }

    public float EllipseTotalAngle
    {
        get
        {
            CheckCalculated();
            return _ellipseTotalAngle;
        }
    }

    public float EllipseCarryAngle
    {
        get
        {
            CheckCalculated();
            return _ellipseCarryAngle;
        }
    }

    public Vector2 EllipseTotalCenterPoint
    {
        get
        {
            CheckCalculated();
            return _ellipseTotalCenterPoint;
        }
    }

    public Vector2 EllipseCarryCenterPoint
    {
        get
        {
            CheckCalculated();
            return _ellipseCarryCenterPoint;
        }
    }

    /// <summary>
    /// Reports the longer axis as a full width: with A = 10 and B = 6 it returns 20.
    /// </summary>
    public float ShotTotalDispersion
    {
        get
        {
            CheckCalculated();
            return Mathf.Max(_ellipseTotalAYards, _ellipseTotalBYards) * 2;
        }
    }

    public float ShotCarryDispersion
    {
        get
        {
            CheckCalculated();
            return Mathf.Max(_ellipseCarryAYards, _ellipseCarryBYards) * 2;
        }
    }

    /// <summary>
    /// Two shots fix A, and at least one more is needed to derive B.
    /// </summary>
    public bool IsDispersionAvailable
    {
        get { return _shotList.Count >= 3; }
    }

    public void AddShot(TFlightData flightData)
    {
        _shotList.Add(flightData);
        _isCalculated = false;
    }

    /// <summary>
    /// Staleness is only flagged when the list actually changed.
    /// </summary>
    public void DeleteShot(TFlightData flightData)
    {
        bool hasRemoved = _shotList.Remove(flightData);
        if ( hasRemoved )
            _isCalculated = false;
    }


    private void CheckCalculated()
    {
        if ( _isCalculated )
            return;

        Calculate();
    }

    private void Calculate()
    {
        // Leaving _isCalculated false here makes every later getter try again.
        if ( _shotList.Count < 3 )
            return;

        CalculateAvgPoint();
        SearchFarthestShots();
        CalculateDispersionEllipse();
        _isCalculated = true;
    }

    private void CalculateAvgPoint()
    {
        _shotsTotalAvgPoint = Vector2.zero;
        _shotsCarryAvgPoint = Vector2.zero;

        foreach ( TFlightData flightData in _shotList )
        {
            _shotsTotalAvgPoint += new Vector2(flightData.totalPosX, flightData.totalPosY);
            _shotsCarryAvgPoint += new Vector2(flightData.carryPosX, flightData.carryPosY);
        }

        // Calculate guarantees at least three shots, so this never divides by zero.
        _shotsTotalAvgPoint /= _shotList.Count;
        _shotsCarryAvgPoint /= _shotList.Count;
    }

    private void SearchFarthestShots()
    {
        _farthestTotalDistance = _farthestCarryDistance = 0;
        _farthestTotalShotIndex1 = _farthestTotalShotIndex2 = 0;
        _farthestCarryShotIndex1 = _farthestCarryShotIndex2 = 0;

        // Each pair is visited as both (i, j) and (j, i); because the test is strict, the first
        // ordering found, with i < j, is kept.
        for ( int i = 0; i < _shotList.Count; i++ )
        {
            for ( int j = 0; j < _shotList.Count; j++ )
            {
                if ( i == j )
                    continue;

                Vector2 point1 = new Vector2(_shotList[i].totalPosX, _shotList[i].totalPosY);
                Vector2 point2 = new Vector2(_shotList[j].totalPosX, _shotList[j].totalPosY);

                // Subtracting the centroid from both points leaves their distance unchanged, so
                // this is the plain distance between the two shots. If every shot lands on the
                // same spot, the distance stays 0 and both indices stay 0.
                float distance = Vector2.Distance(point1 - _shotsTotalAvgPoint, point2 - _shotsTotalAvgPoint);
                if ( distance > _farthestTotalDistance )
                {
                    _farthestTotalDistance = distance;
                    _farthestTotalShotIndex1 = i;
                    _farthestTotalShotIndex2 = j;
                }

                //Carry points
                point1 = new Vector2(_shotList[i].carryPosX, _shotList[i].carryPosY);
                point2 = new Vector2(_shotList[j].carryPosX, _shotList[j].carryPosY);

                distance = Vector2.Distance(point1 - _shotsCarryAvgPoint, point2 - _shotsCarryAvgPoint);

                if ( distance > _farthestCarryDistance )
                {
                    _farthestCarryDistance = distance;
                    _farthestCarryShotIndex1 = i;
                    _farthestCarryShotIndex2 = j;
                }
            }
        }
    }


    private void CalculateDispersionEllipse()
    {
        //Total
        _ellipseTotalAYards = _farthestTotalDistance / 2;
        //Carry
        _ellipseCarryAYards = _farthestCarryDistance / 2;

        /////////Total two shots - larger ellipse size setup

        Vector2 point1 = new Vector2(_shotList[_farthestTotalShotIndex1].totalPosX, _shotList[_farthestTotalShotIndex1].totalPosY);
        Vector2 point2 = new Vector2(_shotList[_farthestTotalShotIndex2].totalPosX, _shotList[_farthestTotalShotIndex2].totalPosY);

        Vector2 line = point2 - point1;
        // The centre is the midpoint of the farthest pair, so shots at (0,0) and (10,4) give a
        // centre of (5,2).
        _ellipseTotalCenterPoint = point1 + line / 2;

        float angle = EllipseImage.CalculateAngle(line);
        // The stored angle is 360 minus the computed one, while the unadjusted angle goes to
        // SearchMaxEllipseB.
        _ellipseTotalAngle = 360 - angle;

        // The centre is made relative to the centroid to match the centroid-relative shot points
        // used inside SearchMaxEllipseB.
        _ellipseTotalBYards = SearchMaxEllipseB(_ellipseTotalCenterPoint - _shotsTotalAvgPoint, _ellipseTotalAYards, angle, true);


        /////////Carry two shots - larger ellipse size setup

        point1 = new Vector2(_shotList[_farthestCarryShotIndex1].carryPosX, _shotList[_farthestCarryShotIndex1].carryPosY);
        point2 = new Vector2(_shotList[_farthestCarryShotIndex2].carryPosX, _shotList[_farthestCarryShotIndex2].carryPosY);

        line = point2 - point1;
        _ellipseCarryCenterPoint = point1 + line / 2;

        angle = EllipseImage.CalculateAngle(line);
        _ellipseCarryAngle = 360 - angle;

        _ellipseCarryBYards = SearchMaxEllipseB(_ellipseCarryCenterPoint - _shotsCarryAvgPoint, _ellipseCarryAYards, angle, false);
    }

    /// <summary>
    /// For every shot other than the farthest pair, asks EllipseImage.CalcEllipseB for a B from
    /// that point, the centre, the angle and A, and returns the largest one.
    /// </summary>
    private float SearchMaxEllipseB(Vector2 ellipseCenterPoint, float ellipseA, float angle, bool isTotal)
    {
        // If every candidate is skipped as non-finite, float.MinValue is returned as B.
        float maxB = float.MinValue;

        for ( int i = 0; i < _shotList.Count; i++ )
        {
            // When both farthest indices are 0, only one shot is excluded.
            if ( isTotal && (i == _farthestTotalShotIndex1 || i == _farthestTotalShotIndex2) )
                continue;

            if ( !isTotal && (i == _farthestCarryShotIndex1 || i == _farthestCarryShotIndex2) )
                continue;

            Vector2 pointPos = isTotal
                ? new Vector2(_shotList[i].totalPosX, _shotList[i].totalPosY)
                : new Vector2(_shotList[i].carryPosX, _shotList[i].carryPosY);

            Vector2 shotsAvgPointToCheck = isTotal ? _shotsTotalAvgPoint : _shotsCarryAvgPoint;

            Vector2 pointToCheck = pointPos - shotsAvgPointToCheck;
            float ellipseB = EllipseImage.CalcEllipseB(pointToCheck.x, pointToCheck.y, ellipseCenterPoint.x, ellipseCenterPoint.y, angle, ellipseA);

            // Infinite or NaN results are dropped so they cannot become the maximum.
            if ( float.IsInfinity(ellipseB) || float.IsNaN(ellipseB) )
            {
                continue;
            }

            if ( ellipseB > maxB )
            {
                maxB = ellipseB;
            }
        }

        return maxB;
    }
}
