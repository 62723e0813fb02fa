/*
 * Fills one row of the shot history table, either from a single shot or from the averages of a
 * list of shots, and reports the row's selection toggle to its parent table. For a single shot,
 * values are converted to the user's units and rounded per column. Where a shot has a third-party
 * club value, that value takes precedence and is drawn in the partner colour. InitItem or
 * InitAvgItem must run before any selection callback, since both set the parent view that
 * OnRowSelectToggle calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShotHistoryRowView : MonoBehaviour
{
    /// <summary>
    /// Each Text holds one column of the row, and both Init methods write every one of them.
    /// </summary>
    [SerializeField] private Text _ballSpeed;
    [SerializeField] private Text _launchAngle;
    [SerializeField] private Text _backSpin;
    [SerializeField] private Text _sideSpin;
    [SerializeField] private Text _sideAngle;
    [SerializeField] private Text _offline;
    [SerializeField] private Text _carry;
    [SerializeField] private Text _roll;
    [SerializeField] private Text _total;
    [SerializeField] private Text _flightTime;
    [SerializeField] private Text _descentAngle;
    [SerializeField] private Text _height;
    [SerializeField] private Text _clubSpeed;
    [SerializeField] private Text _pti;
    [SerializeField] private Text _angleOfAttack;
    [SerializeField] private Text _dynamicLoft;
    [SerializeField] private Text _swingPath;
    [SerializeField] private Text _faceToPath;
    /// <summary>
    /// Its isOn state is the row's selection state, read by IsSelected and changed by SelectRow,
    /// DeselectRow and DeleteShot.
    /// </summary>
    [SerializeField] private Toggle _rowSelectionToggle;

    /// <summary>
    /// Null when no game manager exists, and then both Init methods keep the plain back spin and
    /// side spin values.
    /// </summary>
    private GameSettings _settings => CGameManager.instance != null ? CGameManager.instance.UiHolder.GameSettings : null;

    /// <summary>
    /// For a shot row this is the shot shown; for the average row it is the first shot of the
    /// averaged list.
    /// </summary>
    public TFlightData FlightData { get; private set; }
    public string ShotNumber { get; private set; }
    public bool IsAvg { get; private set; }

    public bool IsSelected { get { return _rowSelectionToggle.isOn; } }
    /// <summary>
    /// Returns the displayed text rather than a number, so for shot rows it is already rounded and
    /// converted.
    /// </summary>
    public string TotalDistance { get { return _total.text; } }

    // By default it is politically incorrect, since it contradicts the work of regular colorBlock but non-interactable items interpret normalColor as disabledColor
    private readonly ColorBlock _oddColors = new ColorBlock {colorMultiplier = 1, normalColor = new Color(1, 1, 1, 0.3f), highlightedColor = new Color(1, 1, 1, 0.3f), disabledColor = new Color(0.6f, 0.6f, 0.6f, 0.5f), pressedColor = new Color(0.6f, 0.6f, 0.6f, 0.5f), fadeDuration = 0.1f};
    /// <summary>
    /// Even rows use darker greys than odd rows, so alternating rows stay distinguishable; both
    /// schemes fade over 0.1 seconds.
    /// </summary>
    private readonly ColorBlock _evenColors = new ColorBlock {colorMultiplier = 1, normalColor = new Color(0.7f, 0.7f, 0.7f, 0.3f), highlightedColor = new Color(0.7f, 0.7f, 0.7f, 0.3f), disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f), pressedColor = new Color(0.5f, 0.5f, 0.5f, 0.5f), fadeDuration = 0.1f};

    /// <summary>
    /// Every third-party-capable column is recoloured on each InitItem, so a column without a
    /// third-party value goes back to this dark grey.
    /// </summary>
    private readonly Color32 _defaultTextColor = new Color32(50, 50, 50, 255);

    private IShotHistoryTableView _parentView;

    /// <summary>
    /// The list must not be empty, since its first shot becomes FlightData; the numbers come from
    /// AvgShotsData.Get and are shown without unit conversion here.
    /// </summary>
    public void InitAvgItem(IShotHistoryTableView parentView, IList<TFlightData> shotList)
    {
        _parentView = parentView;

        FlightData = shotList[0];
        var avgShotsData = AvgShotsData.Get(shotList);

        // Spin data based on prefferences
        int backSpinAvg = avgShotsData.backSpinAvg;
        int sideSpinAvg = avgShotsData.sideSpinAvg;
        if (_settings)
        {
            // With spin axis active, the back spin column shows total spin and the side spin
            // column shows spin axis, as InitItem does for single shots.
            backSpinAvg = _settings.IsSpinAxisActive ? avgShotsData.totalSpinAvg : avgShotsData.backSpinAvg;
            sideSpinAvg = _settings.IsSpinAxisActive ? avgShotsData.spinAxisAvg : avgShotsData.sideSpinAvg;
        }

        _ballSpeed.text = avgShotsData.ballSpdAvg.ToString();
        _clubSpeed.text = avgShotsData.clubSpdAvg.ToString();
        _launchAngle.text = avgShotsData.launchAngleAvg.ToString("F1");
        _sideAngle.text = avgShotsData.sideAngleAvg.ToString("F1");
        _backSpin.text = backSpinAvg.ToString();
        _sideSpin.text = sideSpinAvg.ToString();
        _offline.text = avgShotsData.offlineAvg.ToString();
        _carry.text = avgShotsData.carryAvg.ToString();
        _roll.text = avgShotsData.rollAvg.ToString();
        _flightTime.text = avgShotsData.flightAvg.ToString("F1");
        _descentAngle.text = avgShotsData.descentAvg.ToString();
        _height.text = avgShotsData.heightAvg.ToString();
        _pti.text = avgShotsData.ptiAvg.ToString("F2");
        _angleOfAttack.text = avgShotsData.attackAngleAvg.ToString("F1");
        _dynamicLoft.text = avgShotsData.dynamicLoftAvg.ToString("F1");
        _swingPath.text = avgShotsData.swingPathAvg.ToString("F1");
        _faceToPath.text = avgShotsData.faceToPathAvg.ToString("F1");
        _total.text = (avgShotsData.carryAvg + avgShotsData.rollAvg).ToString();

        // Just for the record
        ShotNumber = "AVG";
        // IsAvg lets the table tell the average row apart from shot rows, whose ShotNumber is a
        // row index.
        IsAvg = true;
    }


    /// <summary>
    /// rowNumber sets both the ShotNumber label and the stripe colour of the selection toggle.
    /// </summary>
    public void InitItem(IShotHistoryTableView parentView, TFlightData data, int rowNumber)
    {
        _parentView = parentView;

        // Temporary fix for mixed data
        Color32 textColor = ClubData3pSettings.GetTextColorByPartnerId(data.partnerId3p);

       
        // Spin data based on prefferences
        float backSpinValue = data.backSpin;
        float sideSpinValue = data.sideSpin;
        if (_settings != null)
        {
            backSpinValue = _settings.IsSpinAxisActive ? data.totalSpin : data.backSpin;
            sideSpinValue = _settings.IsSpinAxisActive ? data.spinAxis : data.sideSpin;
        }


        // Temporary fix for mixed data
        _ballSpeed.text = UnitsConverter.Instance.GetSpeed(data.totalSpeedMPH).ToString("F0");
        // Club speed prefers the third-party value and falls back to the shot's own club speed;
        // both go through the speed converter and are rounded to whole numbers.
        _clubSpeed.text = UnitsConverter.Instance.GetSpeed((data.clubHeadSpeed3p ?? data.clubSpeed)).ToString("F0");
        // A third-party value is drawn in the partner colour so it stands out from the shot's own
        // data.
        _clubSpeed.color = data.clubHeadSpeed3p == null ? _defaultTextColor : textColor;

        _launchAngle.text = data.launchAngle.ToString("F1");
        _sideAngle.text = data.side.ToString("F1");
        _backSpin.text = backSpinValue.ToString("F0");
        _sideSpin.text = sideSpinValue.ToString("F0");
        // Distances are converted to the current distance unit and rounded to whole numbers;
        // height below keeps one decimal instead.
        _offline.text = Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(data.offline)).ToString();

        float carry = UnitsConverter.Instance.GetDistance(data.carry);
        _carry.text = Mathf.RoundToInt(carry).ToString();

        float roll = UnitsConverter.Instance.GetDistance(data.roll);
        _roll.text = Mathf.RoundToInt(roll).ToString();
        _flightTime.text = data.travelTime.ToString("F1");
        _descentAngle.text = data.descentAngle.ToString("F0");
        _height.text = UnitsConverter.Instance.GetDistance(data.maxHeight).ToString("F1");

        // Fix incorrect PTI display due missing values
        float pti = data.clubHeadSpeed3p == null ? data.smashFactor : data.totalSpeedMPH / data.clubHeadSpeed3p.Value;
        // With a third-party club speed, PTI is recomputed as ball speed over that club speed, so
        // 150 over 100 gives 1.50; otherwise the stored smash factor is shown.
        _pti.text = pti.ToString("F2");
        _pti.color = data.clubHeadSpeed3p == null ? _defaultTextColor : textColor;

        // Temporary fix for mixed data
        _angleOfAttack.text = (data.attackAngle3p ?? data.attackAngle).ToString("F1");
        _angleOfAttack.color = data.attackAngle3p == null ? _defaultTextColor : textColor;

        _dynamicLoft.text = (data.dynamicLoft3p ?? data.dynamicLoft).ToString("F1");
        _dynamicLoft.color = data.dynamicLoft3p == null ? _defaultTextColor : textColor;

        _swingPath.text = (data.swingPath3p ?? data.swingPath).ToString("F1");
        _swingPath.color = data.swingPath3p == null ? _defaultTextColor : textColor;

        // Without a third-party value this column falls back to faceAngle.
        _faceToPath.text = (data.faceToPath3p ?? data.faceAngle).ToString("F1");
        _faceToPath.color = data.faceToPath3p == null ? _defaultTextColor : textColor;

        // Total is the sum of the rounded carry and roll, so it always matches the two displayed
        // columns: carry 150.6 and roll 10.6 show 151, 11 and 162, not 161.
        _total.text = (Mathf.RoundToInt(carry) + Mathf.RoundToInt(roll)).ToString();

        ShotNumber = rowNumber.ToString();
        FlightData = data;
        // Even row numbers get the darker scheme, so row 2 is darker than rows 1 and 3.
        ChangeSelectionToggleColorScheme(rowNumber % 2 == 0);

        IsAvg = false;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Writes only when the state differs, so an already selected row is left untouched.
    /// </summary>
    public void SelectRow()
    {
        if (!_rowSelectionToggle.isOn)
            _rowSelectionToggle.isOn = true;
    }

    public void DeselectRow()
    {
        if (_rowSelectionToggle.isOn)
            _rowSelectionToggle.isOn = false;
    }

    /// <summary>
    /// Selection is cleared before destruction so that anything watching the toggle sees the row
    /// deselected first.
    /// </summary>
    public void DeleteShot()
    {
        if (IsSelected)
            _rowSelectionToggle.isOn = false;

        Destroy(gameObject);
    }

    /// <summary>
    /// Passes the new state and this row to the parent table; _parentView is set only by the Init
    /// methods.
    /// </summary>
    public void OnRowSelectToggle(bool state)
    {
        _parentView.OnShotSelected(state, this);
    }

    private void ChangeSelectionToggleColorScheme(bool isEven)
    {
        _rowSelectionToggle.colors = isEven ? _evenColors : _oddColors;
    }
}
