/*
 * Draws the shots selected in the history table as curves on a top and a bottom graph, and
 * optionally as translucent dispersion ellipses, one per club group. Init stores the groups and
 * precomputes an average trajectory for each. Each selection goes to the selected-shots view, then
 * to the group's dispersion data, then to the curves. Ellipses are redrawn only when
 * DrawDispersionEllipses runs. ClearView destroys every curve and clears the averages, so Init has
 * to run again before average rows are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryGraphView : MonoBehaviour, IShotHistoryGraphView
{
    /// <summary>
    /// Init sets its OnGraphShotSelectedAction, so highlights picked on that view reach the curves
    /// here.
    /// </summary>
    [SerializeField] private SelectedShotsGraphView _selectedShotsView;

    // top
    [SerializeField] private GameObject _topGraphPrefab;

    // bottom
    [SerializeField] private GameObject _bottomGraphPrefab;

    [SerializeField] private EllipseImage _ellipseImage;
    [SerializeField] private Toggle _showDispersionToggle;

    /// <summary>
    /// Set by Init and read by GroupOf and DrawDispersionEllipses; DrawDispersionEllipses needs it
    /// set before it runs.
    /// </summary>
    private List<SessionDataSort> _globalSortedData;
    /// <summary>
    /// Keyed by GetClubKey of each group's label and swing type; AddShotCurves looks up the average
    /// row's group under the same key.
    /// </summary>
    private readonly Dictionary<string, IList<TFlightPoint>> _averageTrajectories = new Dictionary<string, IList<TFlightPoint>>();

    /// <summary>
    /// Each row gets one top and one bottom curve on its first selection. After that they are only
    /// hidden or shown until ClearView destroys them.
    /// </summary>
    private readonly Dictionary<ShotHistoryRowView, ShotCurvesInfo> _graphCurveObjs = new Dictionary<ShotHistoryRowView, ShotCurvesInfo>();

    private void OnEnable()
    {
        DrawDispersionEllipses();
    }

    public void Init(List<SessionDataSort> globalSortedData)
    {
        _globalSortedData = globalSortedData;
        foreach (var group in globalSortedData)
        {
            // Dictionary.Add throws on a key already present, so two groups with the same club
            // key, or a second Init without ClearView, make this throw.
            IList<TFlightPoint> averageTrajectory = TFlightData.CalculateAverageTrajectory(group.dataListTFlightData, 100).TotalTrajectory;
            var key = GetClubKey(group.clubLabel, group.swingType);
            _averageTrajectories.Add(key, averageTrajectory);
        }

        _selectedShotsView.OnGraphShotSelectedAction = OnGraphShotSelected;
    }

    public void ClearView()
    {
        _selectedShotsView.ClearView();
        // Hidden curves are destroyed too. Both caches are then emptied so a later Init can add
        // the same keys again.
        foreach (var curveInfo in _graphCurveObjs.Values)
        {
            Destroy(curveInfo.TopCurve);
            Destroy(curveInfo.BottomCurve);
        }

        _graphCurveObjs.Clear();
        _averageTrajectories.Clear();
    }

    void IShotHistoryGraphView.OnShotSelected(bool isSelected, ShotHistoryRowView rowView)
    {
        _selectedShotsView.OnShotSelected(isSelected, rowView);
        AddShotDispersionData(isSelected, rowView);
        AddShotCurves(isSelected, rowView);
    }

    private void AddShotDispersionData(bool isAdd, ShotHistoryRowView rowView)
    {
        // A row with no matching group is ignored.
        var group = GroupOf(rowView);
        if (group == null) return;

        if (group.HistoryDispersionData.SelectedShotsDispData == null)
            group.HistoryDispersionData.SelectedShotsDispData = new ShotsDispersionData();
        // Selecting the average row adds no shot. It flags the group so the ellipse uses
        // FullDispersionData instead of the selected shots.
        if (rowView.IsAvg)
            group.HistoryDispersionData.IsAvgSelected = isAdd;
        else
        {
            if (isAdd)
                group.HistoryDispersionData.SelectedShotsDispData.AddShot(rowView.FlightData);
            else
                group.HistoryDispersionData.SelectedShotsDispData.DeleteShot(rowView.FlightData);
        }
    }

    public void DrawDispersionEllipses()
    {
        if (!_showDispersionToggle.isOn)
        {
            _ellipseImage.gameObject.SetActive(false);
            return;
        }

        // A group qualifies when its average row is selected or its selected shots report
        // IsDispersionAvailable, and the average wins when both hold. The query is deferred, so
        // Any and DrawEllipses each evaluate it again.
        IEnumerable<EllipseData> ellipseData = _globalSortedData.Where(data => data.HistoryDispersionData.IsAvgSelected ||
                (data.HistoryDispersionData.SelectedShotsDispData != null && data.HistoryDispersionData.SelectedShotsDispData.IsDispersionAvailable))
            .Select(data => GetEllipseData(data.swatchColor, data.HistoryDispersionData.IsAvgSelected ? data.HistoryDispersionData.FullDispersionData : data.HistoryDispersionData.SelectedShotsDispData));

        // With the toggle on but no group qualifying, the image is hidden rather than drawn empty.
        if (!ellipseData.Any())
        {
            _ellipseImage.gameObject.SetActive(false);
            return;
        }

        _ellipseImage.gameObject.SetActive(true);
        _ellipseImage.DrawEllipses(ellipseData);
    }

    private void AddShotCurves(bool isAdd, ShotHistoryRowView rowView)
    {
        if (isAdd)
        {
            // A row's first selection builds its curves; later selections only reactivate the
            // existing pair.
            if (!_graphCurveObjs.ContainsKey(rowView))
            {
                IList<TFlightPoint> data;
                // The average row draws its group's precomputed average through the key Init used;
                // other rows draw their own flight points.
                if (rowView.IsAvg)
                {
                    var group = GroupOf(rowView);
                    data = _averageTrajectories[GetClubKey(group.clubLabel, group.swingType)];
                }
                else
                    data = rowView.FlightData.GetFlightData();

                // top
                GameObject topGraphObj = Instantiate(_topGraphPrefab, _topGraphPrefab.transform.parent);
                GraphCurve topGraph = topGraphObj.GetComponent<GraphCurve>();
                // Each curve is a clone placed under its prefab's parent, drawn in the row's
                // flight color with the same settings on both graphs.
                topGraph.RenderLine(data,
                    rowView.FlightData.flightColor,
                    false,
                    1f,
                    1f,
                    true, 350);

                // bottom
                GameObject bottomGraphObj = Instantiate(_bottomGraphPrefab, _bottomGraphPrefab.transform.parent);
                GraphCurve bottomGraph = bottomGraphObj.GetComponent<GraphCurve>();
                bottomGraph.RenderLine(data,
                    rowView.FlightData.flightColor,
                    false,
                    1f,
                    1f,
                    true, 350);

                _graphCurveObjs.Add(rowView, new ShotCurvesInfo
                {
                    TopCurve = topGraphObj, 
                    BottomCurve = bottomGraphObj
                });
            }
            else
            {
                _graphCurveObjs[rowView].SetActive(true);
            }
        }
        else
        {
            if (_graphCurveObjs.ContainsKey(rowView))
            {
                _graphCurveObjs[rowView].SetActive(false);
            }
            else
            {
                // Deselecting a row that has no curves only logs an error.
                AppLog.LogError("Trying to remove graph obj tha is not exist", true);
            }
        }
    }

    private string GetClubKey(string clubName, SwingTypes swingType)
    {
        // Full swings use the bare club name. For another swing type, club "7i" becomes "7i (X
        // SWING)", where X is the text from GetSwingTypeString.
        return swingType == SwingTypes.Full ? clubName : $"{clubName} ({SwingTypesExtensions.GetSwingTypeString(swingType)}{(swingType == SwingTypes.Full ? "" : " SWING")})";
    }

    /// <summary>
    /// The group holding the row's shot. Groups are keyed by club name, or by club type when the
    /// shots have no name, so the row's club name alone does not always find its group.
    /// </summary>
    private SessionDataSort GroupOf(ShotHistoryRowView rowView)
    {
        // Returns the first group whose shot list contains the row's FlightData, or null.
        return _globalSortedData.FirstOrDefault(data => data.dataListTFlightData.Contains(rowView.FlightData));
    }

    private void OnGraphShotSelected(bool selected, ShotHistoryRowView rowView)
    {
        if (_graphCurveObjs.ContainsKey(rowView)) _graphCurveObjs[rowView].Select(selected);
    }

    private EllipseData GetEllipseData(Color clubColor, ShotsDispersionData dispData)
    {
        // Because this is true, the total center, axes and angle are used and the carry values are
        // not.
        bool useTotal = true;

        // The image width spans 350 converted distance units; a width of 700 gives a scale of 2.
        float distanceScale = _ellipseImage.Width / 350f;

        Vector2 centerPoint = !useTotal ? dispData.EllipseCarryCenterPoint : dispData.EllipseTotalCenterPoint;
        centerPoint = new Vector2(UnitsConverter.Instance.GetDistance(centerPoint.x), UnitsConverter.Instance.GetDistance(centerPoint.y));
        // With width 700, a converted center of (100, 10) scales to (200, 20), the offset gives
        // (200, -330), and the swap below yields (-330, -200).
        centerPoint = centerPoint * distanceScale - new Vector2(0, _ellipseImage.Width * 0.5f);
        centerPoint = new Vector2(centerPoint.y, -1 * centerPoint.x);

        var eA = (!useTotal ? UnitsConverter.Instance.GetDistance(dispData.EllipseCarryAYards) :
            UnitsConverter.Instance.GetDistance(dispData.EllipseTotalAYards)) * distanceScale;

        var eB = (!useTotal ? UnitsConverter.Instance.GetDistance(dispData.EllipseCarryBYards) :
            UnitsConverter.Instance.GetDistance(dispData.EllipseTotalBYards)) * distanceScale;

        // An ellipse angle of 10 becomes 260.
        float angle = 270 - (!useTotal ? dispData.EllipseCarryAngle : dispData.EllipseTotalAngle);

        var elData = new EllipseData(eA, eB, angle, centerPoint);
        elData.SetEliipseColor(new Color(clubColor.r, clubColor.g, clubColor.b, 0.2f));
        return elData;
    }

    /// <summary>
    /// Pairs a row's two curves so showing, hiding and highlighting act on both.
    /// </summary>
    private class ShotCurvesInfo
    {
        public GameObject TopCurve;

        public GameObject BottomCurve;

        public void SetActive(bool active)
        {
            TopCurve.SetActive(active);
            BottomCurve.SetActive(active);
        }

        public void Select(bool select)
        {
            TopCurve.GetComponent<GraphCurve>().SetSelected(select);
            BottomCurve.GetComponent<GraphCurve>().SetSelected(select);
        }
    }
}
