/*
 * Draws a flight path as a LineRenderer polyline inside a UI rect, with an end-dot sprite at the
 * final point. RenderLine stores the points and places each one relative to the first point. It
 * scales each point to the rect, can sample every tenth point, and stops once the sideways offset
 * leaves the rect. It then applies the unselected width. SetSelected and SetGraphColor restyle a
 * line that is already drawn and use the LineRenderer that RenderLine creates, so they need a
 * prior RenderLine call. SetZDepth only takes effect on the next RenderLine, which writes the
 * negative depth into local z.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class GraphCurve : MonoBehaviour
{
    public enum ViewType
    {
        FrontView,
        TopView
    }

    [SerializeField] private GameObject _endDot;
    [SerializeField] private RectTransform _graphTransform;
    [SerializeField] private CoordinateAxisTextureUGUI.AxisDirection _axisDirection;

    [SerializeField] public ViewType _viewType;

    [SerializeField] private bool _clipGraph;
    
    [SerializeField] private string _sortingLayer;
    
    /// <summary>
    /// Set by the full RenderLine overload even when the list is empty, and reused by the two short
    /// overloads to redraw.
    /// </summary>
    public IList<TFlightPoint> FlightData { get; private set; }

    private const float NormalDotThickness = 3f;
    private const float UnselectedLineThickness = 0.5f;
    private const float NormalLineThickness = 1f;
    private const float SelectedLineThickness = 1.5f;
    private const int SamplingThrottle = 10;
    private const float OriginLRScale = 4.3f;
                                  
    private LineRenderer lr = null;
    private Color _defaultColor = Color.green;
    private float _dotsScale = 1;
    /// <summary>
    /// RenderLine writes this into the object's local z as a negative value, so call SetZDepth
    /// before drawing.
    /// </summary>
    private float zDepth = 1;

    public void RenderLine()
    {
        if (FlightData != null && FlightData.Count > 0)
        {
            RenderLine(FlightData, _defaultColor, false);
        }
    }

    public void RenderLine(Color color, bool isAverage)
    {
        if (FlightData != null && FlightData.Count > 0)
            RenderLine(FlightData, color, isAverage);
    }

    public void RenderLine(IList<TFlightPoint> flightData, bool isAverage, float scale = 1f, float dotsScale = 1,
        bool useSamplingThrottle = true)
    {
        RenderLine(flightData, _defaultColor, isAverage, scale, dotsScale, useSamplingThrottle);
    }

    /// <summary>
    /// Rebuilds the line. Each position is the point minus the first point, multiplied by scale,
    /// the unit coefficient and coef, so the line starts at the object's local origin. The
    /// LineRenderer is created on the first call, and its sorting layer and the end dot's are set
    /// only then.
    /// </summary>
    public void RenderLine(IList<TFlightPoint> flightData, Color color, bool isAverage, float scale = 1f, float dotsScale = 1,
        bool useSamplingThrottle = true, int maxDistance = 350)
    {
        FlightData = flightData;
        _dotsScale = dotsScale;
        
        // An empty list returns before anything is drawn and leaves the previous line in place;
        // flightData[0] below depends on this.
        if (FlightData.Count <= 0) return;
        
        // Integer division: 25 points with throttling give 2 positions, from indices 0 and 10.
        // Fewer than 10 points give none, so only the end dot is placed.
        var positionCount = useSamplingThrottle ? flightData.Count / SamplingThrottle : flightData.Count;

        gameObject.transform.localPosition = new Vector3
        (gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, - zDepth);
        if (lr != null)
        {
            lr.positionCount = positionCount;
            lr.startColor = color;
            lr.endColor = color;
        }
        else
        {
            lr = gameObject.AddMissingComponent<LineRenderer>();
            lr.sortingLayerName = _sortingLayer;
            _endDot.GetComponent<SpriteRenderer>().sortingLayerName = _sortingLayer;

            lr.startColor = color;
            lr.endColor = color;
            lr.positionCount = positionCount;
        }

        TFlightPoint origin = flightData[0];
        Vector3 end = Vector3.zero;
        Vector3 newDot = Vector3.zero;
        
        // Distances are stretched by 1.09361 when metric units are off.
        float metricCoefficient = UnitsConverter.Instance.IsMetricsEnabled ? 1 : 1.09361f;
        // Clip limit on the cross axis: the rect side across the main axis times 0.98, or times
        // 0.49 in top view.
        var maxScaleWidthDistance = (_axisDirection == CoordinateAxisTextureUGUI.AxisDirection.Vertical ? 
                                        _graphTransform.rect.width :_graphTransform.rect.height) * 
                                     (_viewType != ViewType.TopView ? .98f : 0.49f);

        // Units per distance along the main axis; for example, a rect height of 700 with the
        // default maxDistance of 350 gives 2.
        var coef = (_axisDirection == CoordinateAxisTextureUGUI.AxisDirection.Vertical ?
            _graphTransform.rect.height : _graphTransform.rect.width) / maxDistance;
        
        var limitHit = false;

        for (int j = 0; j < positionCount; j++)
        {
            var pointIndex = useSamplingThrottle ? SamplingThrottle * j : j;
            newDot = flightData[pointIndex].location - origin.location;
            // Top view tests the x offset against the clip limit, and front view tests the y
            // offset.
            var sideDistance = (_viewType != ViewType.FrontView ? newDot.x : newDot.y);

            var offset = sideDistance * scale * metricCoefficient * coef;
            
            if (_clipGraph)
                if (offset > maxScaleWidthDistance || offset < -maxScaleWidthDistance)
                {
                    // Shortens the line so it ends on this first out-of-range point, drawn at its
                    // full unclipped position; limitHit then hides the end dot.
                    lr.positionCount = j + 1;
                    lr.SetPosition(j, new Vector3(newDot.x * scale * metricCoefficient * coef,
                        newDot.y * scale * metricCoefficient * coef, newDot.z * scale * metricCoefficient * coef));
                    limitHit = true;
                    break;
                }
            
            //In case we draw approx graph (need to draw whole graph)
            if (j + 1 == positionCount)
            {
                // The last drawn position uses the true last point, not the last sampled one; in
                // the 25-point case, j = 1 draws point 24.
                newDot = flightData[flightData.Count - 1].location - origin.location;
            }

            lr.SetPosition(j, new Vector3(newDot.x * scale * metricCoefficient * coef,
                newDot.y * scale * metricCoefficient * coef, newDot.z * scale * metricCoefficient * coef));
        }

        end = flightData[flightData.Count - 1].location - origin.location;

        _endDot.GetComponent<SpriteRenderer>().color = color;
        _endDot.SetActive(!limitHit);

        // The end dot keeps only x and z of the last point; its local y is forced to 0.
        _endDot.transform.localPosition = new Vector3(end.x * scale * metricCoefficient * coef, 0, end.z * scale * metricCoefficient * coef);
        SetLineThickness(UnselectedLineThickness, dotsScale * NormalDotThickness);
    }

    /// <summary>
    /// Needs a prior RenderLine, since lr is only created there. The line takes the selected or
    /// unselected colour, but the end dot always takes selectColor.
    /// </summary>
    public void SetGraphColor(Color selectColor, Color unselectColor, bool isSelected)
    {
        var color = isSelected ? selectColor : unselectColor;
        lr.startColor = color;
        lr.endColor = color;

        var endDotSR = _endDot.GetComponent<SpriteRenderer>();
        endDotSR.color = selectColor;

        if (isSelected)
        {
            _endDot.layer = LayerMask.NameToLayer("Graph");
        }
        else
        {
            _endDot.layer = LayerMask.NameToLayer("Graph");
        }
    }

    public void SetZDepth(float zDepth)
    {
        this.zDepth = zDepth;
    }

    /// <summary>
    /// Two keys with equal values give a constant width along the whole line, after which the end
    /// dot is rescaled.
    /// </summary>
    private void SetLineThickness(float lineThickness, float dotThickness)
    {
        if (lr != null)
        {
            // Set width along the length of a Line, using an AnimationCurve.
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0.0f, lineThickness);
            curve.AddKey(1.0f, lineThickness);
            lr.widthCurve = curve;
        }

        SetDotsSize(dotThickness);
    }

    public void SetSelected(bool isSelected)
    {
        if (isSelected)
            SetLineThickness(SelectedLineThickness, _dotsScale * NormalDotThickness);
        else
            SetLineThickness(UnselectedLineThickness, _dotsScale * NormalDotThickness);
    }

    private void SetDotsSize(float size)
    {
        var localScale = lr.transform.localScale;
        //get biggest axis for case if graphObject is rotated
        var scale = Math.Max(Math.Max(localScale.x, localScale.y), localScale.z);

        // Divides by the object's largest scale axis so the dot size does not follow the object's
        // scale. With _dotsScale 1, size 3 and a largest axis of 1, (3+1)/1/1*4.3 gives 17.2.
        var newScale = (size + _dotsScale) / _dotsScale / scale * OriginLRScale;

        if (_endDot != null)
        {
            _endDot.transform.localScale = new Vector3(newScale, newScale, newScale);
        }
    }
}
