/*
 * Draws two charts of one flight. The left chart plots height against forward distance, and the
 * right chart plots forward distance against sideways position. Setup clears the view, thins the
 * trajectory, applies the unit factor and picks rounded axis steps from the carry distance. It
 * then writes the axis labels and starts one coroutine per chart. Each coroutine sets the line
 * points at once, fades the line's group in over about one second of frames, and only then places
 * the marker points and shows the second group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ClubDataGraphView : MonoBehaviour
{
    [Header("Left Graph")]
    [SerializeField] private Text _maxHeight;
    [SerializeField] private Text _flightTime;

    [SerializeField] private RectTransform _leftGraphArea;
    [SerializeField] private CanvasGroup _leftGraphGroup1;
    [SerializeField] private CanvasGroup _leftGraphGroup2;
    [SerializeField] private UILineRenderer _leftGraph;
    [SerializeField] private RectTransform _maxHeightPoint;
    [SerializeField] private RectTransform _maxFlightPoint;
    [SerializeField] private RectTransform _xAxisLeftPrefab;
    [SerializeField] private Text[] _yAxisesLeft;

    /// <summary>
    /// Subtracted from every point's x before scaling on the right chart, so that chart's
    /// horizontal zero sits at this x.
    /// </summary>
    private const float xOffset = 118.54f;

    [Header("Right Graph")]
    [SerializeField] private RectTransform _rightGraphArea;
    [SerializeField] private CanvasGroup _rightGraphGroup1;
    [SerializeField] private CanvasGroup _rightGraphGroup2;
    [SerializeField] private UILineRenderer _rightGraph;
    [SerializeField] private RectTransform _totalPoint;
    [SerializeField] private Text[] _xAxisesRight;

    /// <summary>
    /// Gridline clones made by FillLeftGraphAxises, kept so the next call can destroy them before
    /// creating new ones.
    /// </summary>
    private readonly List<GameObject> _axises = new List<GameObject>();

    public void Setup(TFlightData flightData)
    {
        // Clearing first hides both charts and their markers until the coroutines fade them back
        // in.
        ResetView();

        var trajSubset = GetTrajectorySubset(flightData.GetFlightData(), 150);
        
        // Factor applied to carry and to every plotted coordinate: 1.09361 when metric units are
        // off, otherwise 1.
        float unitsConvertCoeff = UnitsConverter.Instance.IsMetricsEnabled == false ? 1.09361f : 1;

        // Carry is the forward z of the last sampled point, converted and truncated to int.
        // GetTrajectorySubset reads element 0, so an empty trajectory fails before reaching here.
        int carry = (int)(trajSubset.Last().location.z * unitsConvertCoeff);
        // The left chart's width spans _yAxisesLeft.Length + 1 steps, while the labels cover only
        // steps 1 through Length, so the right-edge value xD is never written as a label.
        int xStep = GetStep(carry, _yAxisesLeft.Length + 1, 5);
        int xD = xStep * (_yAxisesLeft.Length + 1);
        TFlightPoint maxHeightPoint = trajSubset.MaxBy(p => p.location.y);
        
        // Pixels per distance unit across the width; for example, a 500-pixel area with xD 250
        // gives 2. DrawLeftGraph receives this one factor for both axes, so height and distance
        // share a scale.
        float zoomSizeX = _leftGraphArea.rect.width / xD;
        // Area height expressed in distance units at that scale; dividing it by 8 spaces seven
        // gridlines (i = 1..7) below the top.
        float zoomSizeY = _leftGraphArea.rect.height / zoomSizeX;
        int yStep = (int)zoomSizeY / 8;
        FillLeftGraphAxises(xStep, yStep, zoomSizeX);
        StartCoroutine(DrawLeftGraph(flightData.maxHeight, flightData.travelTime, trajSubset, maxHeightPoint, trajSubset.Last(), zoomSizeX, zoomSizeX, unitsConvertCoeff));

        // The right chart also scales from carry, here over _xAxisesRight.Length + 1 steps, and
        // zoomSizeX now holds that whole span in units rather than pixels per unit.
        yStep = GetStep(carry, _xAxisesRight.Length + 1, 5);
        zoomSizeX = yStep * (_xAxisesRight.Length + 1);
        // Pixels per unit along the right chart's height, used for both of its axes.
        float zoomSizeY1 = _rightGraphArea.rect.height / zoomSizeX;
        FillRightGraphAxises(yStep);
        StartCoroutine(DrawRightGraph(trajSubset, trajSubset.Last(), zoomSizeY1, unitsConvertCoeff));
    }

    public void ResetView()
    {
        _maxHeight.text = "0.0";
        _flightTime.text = "0.0";

        _leftGraph.Points = null;
        _leftGraphGroup1.alpha = 0;
        _leftGraphGroup2.alpha = 0;

        _rightGraph.Points = null;
        _rightGraphGroup1.alpha = 0;
        _rightGraphGroup2.alpha = 0;

        _maxHeightPoint.anchoredPosition = new Vector2(0f, 0f);
        _maxFlightPoint.anchoredPosition = new Vector2(0f, 0f);
    }

    private IEnumerable<TFlightPoint> GetTrajectorySubset(IList<TFlightPoint> fullTrajectory, int maxCount)
    {
        // Keeps every divisor-th point. With integer division, 400 points and maxCount 150 give
        // divisor 2, which keeps indices 0, 2, ..., 398 (200 points) in addition to the explicitly
        // added first point.
        int divisor = 1;
        if (fullTrajectory.Count > maxCount)
            divisor = fullTrajectory.Count / maxCount;

        List<TFlightPoint> subset = new List<TFlightPoint>();
        subset.Add(fullTrajectory[0]);
        subset.AddRange(fullTrajectory.Where((point, idx) => idx % divisor == 0));
        return subset;
    }

    private int GetStep(int maxPoint, int sliceCount, int minStep)
    {
        // Yields the smallest multiple of minStep above maxPoint / sliceCount. For example, with
        // maxPoint 200, sliceCount 5 and minStep 5: 200/5/5 = 8, then (8+1)*25/5 = 45.
        int step = (maxPoint / sliceCount / minStep + 1) * sliceCount * minStep / sliceCount;
        // With fewer than 0.8 steps of room past maxPoint, one more minStep is added. Continuing
        // the example, 45*5 - 200 = 25 is below 36, so the step becomes 50.
        if (step * sliceCount - maxPoint < step * 0.8f)
            step += minStep;
        return step;
    }

    private void FillLeftGraphAxises(int xStep, int yStep, float zoomCoef)
    {
        foreach (var axis in _axises)
        {
            Destroy(axis);
        }
        _axises.Clear();

        // Gridline values are multiples of yStep in distance units, and zoomCoef turns them into
        // pixel heights.
        for (int i = 1; i < 8; i++)
        {
            int yPos = yStep * i;

            // Each line clones the template under the same parent, keeps its x and changes only
            // its height. The clone is then activated, and its first child's Text shows the value.
            RectTransform axis = Instantiate(_xAxisLeftPrefab, _xAxisLeftPrefab.parent);
            axis.anchoredPosition = new Vector2(_xAxisLeftPrefab.anchoredPosition.x, yPos * zoomCoef);
            axis.GetChild(0).GetComponent<Text>().text = yPos.ToString();
            axis.gameObject.SetActive(true);
            _axises.Add(axis.gameObject);
        }

        for (int i = 0; i < _yAxisesLeft.Length; i++)
        {
            _yAxisesLeft[i].text = (xStep * (i + 1)).ToString();
        }
    }

    private IEnumerator DrawLeftGraph(float maxHeight, float flightTime, IEnumerable<TFlightPoint> traj, TFlightPoint maxHeightPoint, TFlightPoint totalPoint,
        float xZoomCoeff, float yZoomCoeff, float unitsConvertCoeff)
    {
        _maxHeight.text = UnitsConverter.Instance.GetDistance(maxHeight).ToString("F1");
        _flightTime.text = flightTime.ToString("F1");
        // Uses the same scales as DrawMaxHeightAndCarryPoints, so the markers land on the line.
        Vector2[] points = traj.Select(point => new Vector2(point.location.z * xZoomCoeff * unitsConvertCoeff, point.location.y * yZoomCoeff * unitsConvertCoeff)).ToArray();
        _leftGraph.Points = points;
        // Adding Time.deltaTime each frame fades the line in over roughly one second, and the
        // markers appear only after this loop ends.
        while (_leftGraphGroup1.alpha < 1)
        {
            _leftGraphGroup1.alpha += Time.deltaTime;
            yield return null;
        }
        DrawMaxHeightAndCarryPoints(maxHeightPoint, totalPoint, xZoomCoeff, yZoomCoeff, unitsConvertCoeff);
    }

    private void DrawMaxHeightAndCarryPoints(TFlightPoint maxHeightPoint, TFlightPoint totalPoint, float xZoomCoeff, float yZoomCoeff, float unitsConvertCoeff)
    {
        _maxHeightPoint.anchoredPosition = new Vector2(maxHeightPoint.location.z * xZoomCoeff * unitsConvertCoeff, maxHeightPoint.location.y * yZoomCoeff * unitsConvertCoeff);
        _maxFlightPoint.anchoredPosition = new Vector2(totalPoint.location.z * xZoomCoeff * unitsConvertCoeff, totalPoint.location.y * yZoomCoeff * unitsConvertCoeff);
        _leftGraphGroup2.alpha = 1;
    }

    private void FillRightGraphAxises(int yStep)
    {
        for (int i = 0; i < _xAxisesRight.Length; i++)
        {
            _xAxisesRight[i].text = (yStep * (i + 1)).ToString();
        }
    }

    private IEnumerator DrawRightGraph(IEnumerable<TFlightPoint> traj, TFlightPoint totalPoint, float zoomCoeff, float unitsConvertCoeff)
    {
        // Sideways x, shifted by xOffset, becomes the horizontal coordinate and forward z the
        // vertical one, both at the same scale as DrawTotalPoint.
        var points = traj.Select(point => new Vector2((point.location.x - xOffset) * zoomCoeff * unitsConvertCoeff, point.location.z * zoomCoeff * unitsConvertCoeff)).ToArray();
        _rightGraph.Points = points;
        while (_rightGraphGroup1.alpha < 1)
        {
            _rightGraphGroup1.alpha += Time.deltaTime;
            yield return null;
        }
        DrawTotalPoint(totalPoint, zoomCoeff, unitsConvertCoeff);
    }

    private void DrawTotalPoint(TFlightPoint point, float zoomCoeff, float unitsConvertCoeff)
    {
        _totalPoint.anchoredPosition = new Vector2((point.location.x - xOffset) * zoomCoeff * unitsConvertCoeff, point.location.z * zoomCoeff * unitsConvertCoeff);
        _rightGraphGroup2.alpha = 1;
    }

    /// <summary>
    /// Fades both first groups together, but the loop stops on the left group's alpha alone.
    /// </summary>
    private IEnumerator AnimateGraphs()
    {
        while (_leftGraphGroup1.alpha < 1)
        {
            _leftGraphGroup1.alpha += Time.deltaTime;
            _rightGraphGroup1.alpha += Time.deltaTime;
            yield return null;
        }
    }
}
