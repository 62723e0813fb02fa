/*
 * Fills one club's result page: average distance, dispersion, offline and shape tendency, gaps to
 * the neighbouring clubs, a shot table and a graph of landing points. Init stores the point data
 * and calls UpdateView, which can be called again with isTotal to switch between carry and total
 * figures. DrawGraphGrid runs first and sets _graphYLow and yardsToPixelsKoef; the average-point,
 * shot and ellipse drawing all read them. Label and shot-point clones are tracked so the next
 * update can destroy them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagMappingIndividualResultsView : MonoBehaviour
{
    [SerializeField]
    private Text _pointInfoLabel;

    [SerializeField]
    private Text _clubNameLabel;

    [SerializeField]
    private Image _clubIcon;

    [SerializeField]
    private Text _avgDistanceValue;
    [SerializeField]
    private Text _avgDistanceUnits;
    [SerializeField]
    private Text _avgDistanceHeader;

    [SerializeField]
    private Text _shotDispersionValue;
    [SerializeField]
    private Text _shotDispersionUnits;

    [SerializeField]
    private Text _offlineTendencyValue;
    [SerializeField]
    private Text _offlineTendencyUnits;
    [SerializeField]
    private Image _offlineTendencyImageLeft;
    [SerializeField]
    private Image _offlineTendencyImageRight;

    [SerializeField]
    private Text _shotShapeTendencyLabel;
    [SerializeField]
    private Image _shotShapeTendencyImageLeft;
    [SerializeField]
    private Image _shotShapeTendencyImageRight;

    [SerializeField]
    private Text _gapToNextClubValue;
    [SerializeField]
    private Text _gapToNextClubUnits;
    [SerializeField]
    private Image _gapToNextClubImageOk;
    [SerializeField]
    private Image _gapToNextClubImageWarn;

    [SerializeField]
    private Text _gapToPrevClubValue;
    [SerializeField]
    private Text _gapToPrevClubUnits;
    [SerializeField]
    private Image _gapToPrevClubImageOk;
    [SerializeField]
    private Image _gapToPrevClubImageWarn;

    [SerializeField]
    private BagMappingResultsShotView[] _shotInfos;

    [SerializeField]
    private BagMappingResultsShotView _averageShotInfo;

    [SerializeField]
    private Text _shotTableDistanceHeader;

    [SerializeField]
    private RectTransform _fullGraphTransform;

    [SerializeField]
    private RectTransform _graphTransform;
    [SerializeField]
    private EllipseImage _dispersionEllipse;

    [SerializeField]
    private Image _shotPoint;
    [SerializeField]
    private Image _tendencyPoint;

    [SerializeField]
    private Text _graphDistanceMarker;

    [SerializeField]
    private CoordinateAxisTextureUGUI _axisTexture;

    /// <summary>
    /// Pixels per distance unit, set by DrawGraphGrid from the graph height and the vertical range.
    /// For a 400-pixel graph over 40 to 120 it is 5. It also scales the horizontal offsets.
    /// </summary>
    private float yardsToPixelsKoef;

    private BagMappingPointSetup _pointSetup; // Model.
    private int _pointNumber;
    private int _maxPoints;
    private float _intendedGap;
    private float _gapTolerance;

    /// <summary>
    /// Vertical range of the graph in current distance units, set by DrawGraphGrid and used to
    /// place points and the ellipse.
    /// </summary>
    private int _graphYLow;
    private int _graphYHigh;

    /// <summary>
    /// Padding added beyond the farthest shot in DrawGraphGrid, and the label step used when the
    /// computed step rounds to zero.
    /// </summary>
    private const int MinStep = 5;

    /// <summary>
    /// Label and shot-point clones made while drawing, destroyed by ClearObjects before the next
    /// draw.
    /// </summary>
    private readonly List<GameObject> _objectForClear = new List<GameObject>();


    #region Unity

    public RectTransform GraphTransform
    {
        get
        {
            return _fullGraphTransform;
        }
    }


    /// <summary>
    /// The view is filled before returning, and viewIsDoneAction runs right after, on the same
    /// call.
    /// </summary>
    public void Init(BagMappingPointSetup setup, int pointNumber, int maxPoints, bool isTotal,
                    float intendedGap, float gapTolerance, Action viewIsDoneAction)
    {
        _pointSetup = setup;
        _pointNumber = pointNumber;
        _maxPoints = maxPoints;
        _intendedGap = intendedGap;
        _gapTolerance = gapTolerance;

        UpdateView(isTotal);

        viewIsDoneAction.Invoke();
    }

    public void Deinit()
    {
        _axisTexture.CleanUp();
    }

    #endregion


    /// <summary>
    /// Old clones are cleared and the table rows hidden first, so switching between carry and total
    /// leaves no rows from the previous mode.
    /// </summary>
    public void UpdateView(bool isTotal)
    {
        ClearObjects();

        string distUnits = UnitsConverter.CurrentDistanceUnitsShort;
        string distLongUnits = UnitsConverter.CurrentDistanceUnitsLong;

        _pointInfoLabel.text = string.Format("CLUB {0} OF {1} : {2}", _pointNumber.ToString(), _maxPoints.ToString(),
                                                _pointSetup.ClubName);

        _clubNameLabel.text = _pointSetup.ClubName;
        _clubIcon.sprite = Resources.Load<Sprite>("_Textures/clubs/" + Club.GetClubHighresSpriteName(_pointSetup.ClubName));

        // AvgTotal and AvgCarry are already in the current units; the dispersion and offline
        // values below are in yards and converted here.
        float avgDistance = isTotal ? _pointSetup.AvgTotal : _pointSetup.AvgCarry;
        _avgDistanceValue.text = avgDistance.ToString("F0");
        _avgDistanceUnits.text = distLongUnits;

        string avgHeaderText = isTotal ? "TOTAL" : "CARRY";
        _avgDistanceHeader.text = string.Format("AVG {0}:", avgHeaderText);

        float shotDispersion = isTotal ? _pointSetup.TotalDispersion : _pointSetup.CarryDispersion;
        _shotDispersionValue.text = UnitsConverter.Instance.GetDistance(shotDispersion).ToString("F0");
        _shotDispersionUnits.text = distLongUnits;


        float avgOffline = _pointSetup.AvgOffline;
        _offlineTendencyValue.text = UnitsConverter.Instance.GetDistance(avgOffline).ToString("F1");
        _offlineTendencyUnits.text = distUnits;

        // Zero offline counts as right, so exactly one arrow is shown.
        _offlineTendencyImageLeft.gameObject.SetActive(avgOffline < 0);
        _offlineTendencyImageRight.gameObject.SetActive(avgOffline >= 0);

        _shotShapeTendencyLabel.text = _pointSetup.TendencyString;

        float avgTendency = _pointSetup.AvgTendency;
        _shotShapeTendencyImageLeft.gameObject.SetActive(avgTendency < 0);
        _shotShapeTendencyImageRight.gameObject.SetActive(avgTendency >= 0);

        float gapToNextClub = isTotal ? _pointSetup.GAPTotalNextPoint : _pointSetup.GAPCarryNextPoint;
        // With no next club, the value reads "N/A", the units are blank and neither icon is shown.
        _gapToNextClubValue.text = _pointSetup.HasNextPoint ? gapToNextClub.ToString("F1") : "N/A";
        _gapToNextClubUnits.text = _pointSetup.HasNextPoint ? distUnits : "";
        bool isGapToNextOk = IsGapOk(gapToNextClub);
        _gapToNextClubImageOk.gameObject.SetActive(_pointSetup.HasNextPoint && isGapToNextOk);
        _gapToNextClubImageWarn.gameObject.SetActive(_pointSetup.HasNextPoint && !isGapToNextOk);


        float gapToPrevClub = isTotal ? _pointSetup.GAPTotalPrevPoint : _pointSetup.GAPCarryPrevPoint;
        _gapToPrevClubValue.text = _pointSetup.HasPrevPoint ? gapToPrevClub.ToString("F1") : "N/A";
        _gapToPrevClubUnits.text = _pointSetup.HasPrevPoint ? distUnits : "";
        bool isGapToPrevOk = IsGapOk(gapToPrevClub);
        _gapToPrevClubImageOk.gameObject.SetActive(_pointSetup.HasPrevPoint && isGapToPrevOk);
        _gapToPrevClubImageWarn.gameObject.SetActive(_pointSetup.HasPrevPoint && !isGapToPrevOk);

        FillShotsTable(isTotal);

        DrawGraph(isTotal);
    }

    /// <summary>
    /// Rows are filled by shot index, so _shotInfos must have at least as many entries as the point
    /// has shots. Carry and roll are rounded before adding: carry 150.6 and roll 10.4 give 151 + 10
    /// = 161.
    /// </summary>
    private void FillShotsTable(bool isTotal)
    {
        _shotTableDistanceHeader.text = isTotal ? "TOTAL" : "CARRY";

        // With no shots, the average row stays hidden from ClearObjects.
        if (_pointSetup.Shots.Count == 0)
            return;

        for (int i=0; i< _pointSetup.Shots.Count; i++)
        {
            BagMappingShotData shotData = _pointSetup.Shots[i];
            BagMappingResultsShotView shotView = _shotInfos[i];
            shotView.ShotNumber.text = (i+1).ToString();

            var carry = Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(shotData.ShotFlightData.carry));
            var roll = Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(shotData.ShotFlightData.roll));
            shotView.Distance.text = isTotal ? (carry + roll).ToString() : carry.ToString();
            shotView.Offline.text = UnitsConverter.Instance.GetDistance(shotData.ShotFlightData.offline).ToString("F1");
            shotView.Shape.text = shotData.GetTendency();

            shotView.gameObject.SetActive(true);
        }

        _averageShotInfo.Distance.text = isTotal ? _pointSetup.AvgTotal.ToString("F0") : _pointSetup.AvgCarry.ToString("F0");
        _averageShotInfo.Offline.text = UnitsConverter.Instance.GetDistance(_pointSetup.AvgOffline).ToString("F1");
        _averageShotInfo.Shape.text = _pointSetup.TendencyString;
        _averageShotInfo.gameObject.SetActive(true);
    }

    private void ClearObjects()
    {
        foreach (GameObject obj in _objectForClear)
        {
            Destroy(obj);
        }
        _objectForClear.Clear();

        foreach (BagMappingResultsShotView shotInfo in _shotInfos)
        {
            shotInfo.gameObject.SetActive(false);
        }

        _averageShotInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Inclusive band around the intended gap, both converted to current units: intended 10 and
    /// tolerance 3 accept 7 to 13.
    /// </summary>
    private bool IsGapOk(float gapValue)
    {
        float intendedGapYards = UnitsConverter.Instance.GetDistance(_intendedGap);
        float gapToleranceYards = UnitsConverter.Instance.GetDistance(_gapTolerance);

        return (intendedGapYards + gapToleranceYards >= gapValue)
            && (gapValue >= intendedGapYards - gapToleranceYards);
    }

    private void DrawGraph(bool isTotal)
    {
        DrawGraphGrid(isTotal);
        DrawAvgPoint(isTotal);
        DrawShots(isTotal);
        DrawDispersionEllipse(isTotal);
    }

    /// <summary>
    /// The vertical range is the centre plus or minus the larger distance to the shortest or
    /// longest shot, plus MinStep. For example, centre 150, shortest 140 and longest 165 give
    /// maxDist 20 and a range of 130 to 170.
    /// </summary>
    private void DrawGraphGrid(bool isTotal)
    {
        float shortestShotYards = isTotal ? _pointSetup.ShortestShotTotal : _pointSetup.ShortestShotCarry;
        float longestShotYards = isTotal ? _pointSetup.LongestShotTotal : _pointSetup.LongestShotCarry;
        Vector2 centerPointYards = isTotal
            ? _pointSetup.TotalCenterPoint
            : _pointSetup.CarryCenterPoint;

        float centerPointYardsY = UnitsConverter.Instance.GetDistance(centerPointYards.y);
        float shortestFromCenter = Mathf.Abs(centerPointYardsY - shortestShotYards);
        float longestFromCenter = Mathf.Abs(centerPointYardsY - longestShotYards);
        float maxDist = Mathf.Max(longestFromCenter, shortestFromCenter) + MinStep;

        // The lower bound is clamped at zero.
        int yLow = Mathf.Max((int)(centerPointYardsY - maxDist), 0);
        int yHigh = (int)(centerPointYardsY + maxDist);
        CorrectHighAndLowValues(ref yLow, ref yHigh);

        _graphYLow = yLow;
        _graphYHigh = yHigh;

        yardsToPixelsKoef = _graphTransform.rect.height / (_graphYHigh - _graphYLow);

        // The step is about an eighth of the range, rounded to a multiple of 5: a range of 120
        // gives 15, and a range of 40 gives 5.
        int step = Mathf.RoundToInt((yHigh - yLow) / 8f);
        step = Mathf.RoundToInt(step / 5f) * 5;
        if (step == 0)
            step = MinStep;

        List<int> values = new List<int>();

        // Labels start at the first multiple of 5 above yLow (132 gives 135) and sit at (k - yLow)
        // * yardsToPixelsKoef + 10 pixels.
        for (int k = yLow / 5 * 5 + 5; k < yHigh; k += step)
        {
            values.Add(k);

            GameObject go = Instantiate(_graphDistanceMarker.gameObject, _graphDistanceMarker.transform.parent);
            go.GetComponent<Text>().text = k.ToString();

            (go.transform as RectTransform).anchoredPosition = new Vector2(10,
                k * yardsToPixelsKoef - yLow * yardsToPixelsKoef + 10);

            _objectForClear.Add(go);
            go.SetActive(true);
        }

        // axis
        _axisTexture.DrawTexture((int)_graphTransform.rect.width, (int)_graphTransform.rect.height, yLow, yHigh,
                                values.ToArray(), CoordinateAxisTextureUGUI.AxisDirection.Vertical,
                                new Color(0.95f, 0.95f, 0.95f, 1f), 2);
    }

    /// <summary>
    /// Widens the range by 5 on each side until it spans at least 40. Since low is clamped at zero,
    /// low 2 and high 20 step through (0,25), (0,30), (0,35) and (0,40).
    /// </summary>
    private void CorrectHighAndLowValues(ref int low, ref int high)
    {
        // High and low values should not be so close, so they should differ by at least 40 yards.
        while (high - low < 40)
        {
            high = high + 5;
            low = low - 5;
            if (low < 0)
                low = 0;
        }
    }

    /// <summary>
    /// The x position is the sideways offset times the scale, centred at zero; y is measured up
    /// from _graphYLow. The marker is hidden when there are no shots or it falls outside.
    /// </summary>
    private void DrawAvgPoint(bool isTotal)
    {
        if (_pointSetup.Shots.Count == 0)
        {
            _tendencyPoint.gameObject.SetActive(false);
            return;
        }

        Vector2 avgPoint = isTotal ? _pointSetup.TotalCenterPoint : _pointSetup.CarryCenterPoint;
        Vector3 position = new Vector3(UnitsConverter.Instance.GetDistance(avgPoint.x) * yardsToPixelsKoef,
                                       (UnitsConverter.Instance.GetDistance(avgPoint.y) - _graphYLow) * yardsToPixelsKoef);

        // Points can't be drawn outside the graph.
        if (!IsPointInGraphArea(position))
        {
            _tendencyPoint.gameObject.SetActive(false);
            return;
        }

        (_tendencyPoint.transform as RectTransform).anchoredPosition = position;
        _tendencyPoint.gameObject.SetActive(true);
    }

    /// <summary>
    /// Accepts x within half the graph width either side of centre and an absolute y of at most the
    /// full graph height.
    /// </summary>
    private bool IsPointInGraphArea(Vector3 point)
    {
        return Mathf.Abs(point.x) <= _graphTransform.rect.width / 2
               && Mathf.Abs(point.y) <= _graphTransform.rect.height;
    }

    /// <summary>
    /// Clones the shot template for each shot inside the graph area, placed the same way as the
    /// average point; shots outside are skipped.
    /// </summary>
    private void DrawShots(bool isTotal)
    {
        foreach (BagMappingShotData shot in _pointSetup.Shots)
        {
            Vector2 shotOffset = isTotal ? shot.TotalBallPosition : shot.CarryBallPosition;
            Vector3 position = new Vector3(UnitsConverter.Instance.GetDistance(shotOffset.x) * yardsToPixelsKoef,
                                           (UnitsConverter.Instance.GetDistance(shotOffset.y) - _graphYLow) * yardsToPixelsKoef);

            // Points can't be drawn outside the graph.
            if (!IsPointInGraphArea(position))
            {
                continue;
            }

            GameObject go = Instantiate(_shotPoint.gameObject, _shotPoint.transform.parent);
            (go.transform as RectTransform).anchoredPosition = position;
            go.SetActive(true);
            _objectForClear.Add(go);
        }
    }

    /// <summary>
    /// The ellipse is drawn only with three or more shots; otherwise it is hidden.
    /// </summary>
    private void DrawDispersionEllipse(bool isTotal)
    {
        if (_pointSetup.Shots.Count < 3)
        {
            _dispersionEllipse.gameObject.SetActive(false);
            return;
        }

        _dispersionEllipse.DrawEllipse(GetEllipseData(isTotal));
        _dispersionEllipse.gameObject.SetActive(true);
    }

    /// <summary>
    /// The axes a and b are converted to current units and scaled to pixels. The angle is passed
    /// through unchanged.
    /// </summary>
    private EllipseData GetEllipseData(bool isTotal)
    {
        if (_pointSetup.Shots.Count < 3)
            return new EllipseData(0, 0, 0, Vector2.zero);

        Vector2 avgPoint = isTotal ? _pointSetup.TotalCenterPoint : _pointSetup.CarryCenterPoint;

        float avgX = UnitsConverter.Instance.GetDistance(avgPoint.x) * yardsToPixelsKoef;
        float avgY = UnitsConverter.Instance.GetDistance(avgPoint.y) * yardsToPixelsKoef;

        Vector2 ellipseCenterPoint = isTotal ? _pointSetup.TotalEllipseCenterPoint : _pointSetup.CarryEllipseCenterPoint;
        float a = (isTotal ? UnitsConverter.Instance.GetDistance(_pointSetup.TotalEllipseAYards)
                        : UnitsConverter.Instance.GetDistance(_pointSetup.CarryEllipseAYards)) * yardsToPixelsKoef;
        float b = (isTotal ? UnitsConverter.Instance.GetDistance(_pointSetup.TotalEllipseBYards)
                        : UnitsConverter.Instance.GetDistance(_pointSetup.CarryEllipseBYards)) * yardsToPixelsKoef;
        float angle = isTotal ? _pointSetup.TotalEllipseAngle : _pointSetup.CarryEllipseAngle;

        // The ellipse's rotation centre is the average point shifted down by half the graph
        // height, plus the ellipse centre offset scaled to pixels. The second step then moves it
        // down to the graph's lower bound. ellipseCenterPoint is converted to the current units,
        // as a and b are.
        Vector2 orientation = new Vector2(avgX, avgY) - new Vector2(0f, _graphTransform.rect.height * 0.5f)
                            + new Vector2(UnitsConverter.Instance.GetDistance(ellipseCenterPoint.x),
                                          UnitsConverter.Instance.GetDistance(ellipseCenterPoint.y)) * yardsToPixelsKoef; // rotation center

        orientation = new Vector2(orientation.x, orientation.y - _graphYLow * yardsToPixelsKoef);

        return new EllipseData(a, b, angle, orientation);
    }
}
