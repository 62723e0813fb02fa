/*
 * Drives a static shot-data panel of dials. Awake sets each NumericData dial's range and title and
 * subscribes to shot start and end events. Show plays the animator and, 0.2 s later, AnimateData
 * pushes the most recent stored flight into the dials, the average dials, the line graph and,
 * through a coroutine, the club speed dial. FixedUpdate polls flight storage each physics step to
 * keep the delete button and the carry and total distance dials current. It does this continuously
 * during a shot and once after each AnimateData. Shared flags (animationIsRequested, _isNewSession
 * and the distance-update pair) tie these paths together, and Clean drops the event subscriptions
 * made in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NumericDisplayStatic : MonoBehaviour, IShowable
{
    /// <summary>
    /// Visibility follows the background object in the hierarchy, not the animator state.
    /// </summary>
    public bool IsActive => _bgObj.activeInHierarchy;

    /// <summary>
    /// Read-only access to the two average dials; only one of them is active at a time, chosen by
    /// isAvgTotalDisplay.
    /// </summary>
    public NumericData avgTotalDisplay => avgTotal;
    public NumericData avgCarryDisplay => avgCarry;

    [SerializeField] private Animator _animator;
    private const string ShowStateName = "Show";
    private const string HideStateName = "Hide";

    [SerializeField] private GameObject _bgObj;

    [SerializeField] private NumericData backSpin;
    [SerializeField] private NumericData launchAngle;
    [SerializeField] private NumericData ballSpeed;
    [SerializeField] private NumericData clubSpeed;
    [SerializeField] private NumericData sideAngle;
    [SerializeField] private NumericData sideSpin;
    [SerializeField] private NumericData mainDistanceDisplay;
    [SerializeField] private NumericData secondaryDistanceDisplay;
    [SerializeField] private NumericData avgTotal;
    [SerializeField] private NumericData avgCarry;
    [SerializeField] private NumericData offline;
    [SerializeField] private NumericData spinAxis;
    [SerializeField] private NumericData totalSpin;
    
    public Button deleteShotButton;

    /// <summary>
    /// Refreshed from storage by FixedUpdate and AnimateData; AnimateClubData reads it after its
    /// wait, so by then it may hold a newer flight or null.
    /// </summary>
    private TFlightData mostRecentFlight;

    /// <summary>
    /// True puts total distance on the main dial and carry on the secondary;
    /// OnMainDistanceSettingChanged sets it.
    /// </summary>
    private bool isMainDistanceTotalDistance = true;
    /// <summary>
    /// Range top passed to the distance, average and offline dial setups.
    /// </summary>
    private const int maxYardage = 400;
    
    public LineGraphManager lineGraphManager;
    
    private NumericDisplays _numericDisplays;

    private Coroutine _clubDataCoroutine;
    [SerializeField] private Button _closeButton;
    
    /// <summary>
    /// Set by AnimateData and cleared by ResetDials; while false, SetDisplayForAvg only snaps the
    /// average dials to the captured values.
    /// </summary>
    bool animationIsRequested = false;

    private readonly Color32 defColor = Color.white;
    
    void Awake()
    {
        _numericDisplays = CGameManager.instance.UiHolder.NumericDisplays;
        backSpin.Initialize(0, NumericDisplays.SpinMaxCap, "BACK SPIN", "", false);
        launchAngle.Initialize(0, NumericDisplays.launchAngleEuler, "LAUNCH ANGLE", "", false);
        // Called in the middle of setup so the speed and offline dials carry the current units
        // from the start.
        OnUnitsChanged();
        sideAngle.Initialize(0, NumericDisplays.sideAngleEuler, "SIDE ANGLE", "", true);
        sideSpin.Initialize(0, 5000, "SIDE SPIN", "", true);
        mainDistanceDisplay.Initialize(0, maxYardage, "TOTAL DISTANCE", "", false);
        secondaryDistanceDisplay.Initialize(0, maxYardage, "CARRY", "", false);
        avgTotal.Initialize(0, maxYardage, "AVG TOTAL", "", false);
        avgCarry.Initialize(0, maxYardage, "AVG CARRY", "", false);
        spinAxis.Initialize(0, 360, "SPIN AXIS", "", true);
        totalSpin.Initialize(0, NumericDisplays.SpinMaxCap, "TOTAL SPIN", "", false);

        // Runs before any shot is animated, so animationIsRequested is still false and both
        // average dials show the zero captured values.
        SetDisplayForAvg();

        ToggleDeleteShot(false);

        ResetDials();

        OnMainDistanceSettingChanged(isMainDistanceTotalDistance);
        
        deleteShotButton.onClick.AddListener(DeleteCurrentShot);
        _closeButton.onClick.AddListener(OnCloseButtonClick);

        // Shot events toggle continuous distance updates in FixedUpdate; Clean removes these
        // handlers.
        CGameManager.instance.OnShotStarted += OnShotStarted;
        CGameManager.instance.OnShotEnded += OnShotEnded;
    }

    /// <summary>
    /// Titles the speed and offline dials in the current units; CGameManager calls it again when
    /// they change.
    /// </summary>
    public void OnUnitsChanged()
    {
        ballSpeed.Initialize(0, NumericDisplays.SpeedMaxCap, "BALL SPEED", UnitsConverter.CurrentSpeedUnits, false);
        clubSpeed.Initialize(0, NumericDisplays.SpeedMaxCap, "CLUB SPEED", UnitsConverter.CurrentSpeedUnits, false);
        offline.Initialize(0, maxYardage, UnitsConverter.Instance.GetUnits("OFFLINE (yd)"), "", false);
    }

    public void Clean()
    {
        CGameManager.instance.OnShotStarted -= OnShotStarted;
        CGameManager.instance.OnShotEnded -= OnShotEnded;
    }
    
    void OnCloseButtonClick()
    {
        SlideInAndOutPanel.HideAll();
    }

    public void Show()
    {
        _animator.Play(ShowStateName);
        ResetDials();
        // AnimateData is looked up by name, so renaming the method silently stops this call; it
        // runs 0.2 s after the show animation starts, over dials ResetDials has just zeroed.
        Invoke("AnimateData", 0.2f);
    }

    public void Hide()
    {
        _animator.Play(HideStateName);
    }

    public void Initialize()
    {
        lineGraphManager.Initialize(false);
    }

    public void ToggleAverageDisplay()
    {
        // Flips between the total and carry average dial: true becomes false, activating avgCarry.
        isAvgTotalDisplay = !isAvgTotalDisplay;
        SetDisplayForAvg();
    }
    
    public void SetAvgTotalDisplay(bool isTotalActive)
    {
        isAvgTotalDisplay = isTotalActive;
        SetDisplayForAvg(true);
    }

    /// <summary>
    /// Starts true; OnMainDistanceSettingChanged also overwrites it, so the average shown follows
    /// the main distance setting.
    /// </summary>
    bool isAvgTotalDisplay = true;

    /// <summary>
    /// Averages captured in AnimateData and ResetDials(true); the hidden average dial is snapped to
    /// these while the visible one animates to a fresh storage value.
    /// </summary>
    float lastKnownGoodAvgDistance = 0;
    float lastKnownGoodAvgCarry = 0;
    public void UpdateCurrentAvg()
    {
        // Refreshes the averages, then, for an existing flight, re-animates ball speed in the
        // current units and restarts the club speed coroutine, stopping any earlier one so only
        // one runs.
        SetDisplayForAvg(true);

        if (mostRecentFlight != null)
        {
            var speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.totalSpeedMPH);

            ballSpeed.AnimateData(speed, NumericDisplays.SpeedMaxCap, defColor);

            if (_clubDataCoroutine != null)
                StopCoroutine(_clubDataCoroutine);
            _clubDataCoroutine = StartCoroutine(AnimateClubData());
        }
    }

    void SetDisplayForAvg()
    {
        SetDisplayForAvg(true);
    }

    void SetDisplayForAvg(bool allowRequestedAnimation)
    {
        // Exactly one of the two average dials is active.
        avgTotal.gameObject.SetActive(isAvgTotalDisplay);
        avgCarry.gameObject.SetActive(!isAvgTotalDisplay);

        avgTotal.SetTitle(!isAvgTotalDisplay ? "AVG CARRY" : "AVG TOTAL");

        //animate only when shot animation was played to avoid bugs when new shot animated to early
        if (allowRequestedAnimation && animationIsRequested)
        {
            if (isAvgTotalDisplay)
            {
                // The visible dial animates from a fresh storage read; the hidden one snaps to its
                // last captured value.
                avgTotal.AnimateData(CFlightDataStorage.instance.GetAVGTotalDistance(), maxYardage, defColor);
                avgCarry.UpdateData(lastKnownGoodAvgCarry, maxYardage, defColor);
            }
            else
            {
                avgTotal.UpdateData(lastKnownGoodAvgDistance, maxYardage, defColor);
                avgCarry.AnimateData(CFlightDataStorage.instance.GetAVGTotalCarry(), maxYardage, defColor);
            }
        }
        else
        {
            // Both dials snap to the captured values, which are zero until AnimateData or
            // ResetDials(true) first captures them.
            avgTotal.UpdateData(lastKnownGoodAvgDistance, maxYardage, defColor);
            avgCarry.UpdateData(lastKnownGoodAvgCarry, maxYardage, defColor);
        }
    }

    private void FixedUpdate()
    {
        // Polled every physics step, so deletions and new shots in storage show up without an
        // event.
        mostRecentFlight = CFlightDataStorage.instance.GetMostRecentFlight();

        if (mostRecentFlight != null)
        {
            // Delete is offered only for a valid flight once replay is ready and storage reports
            // the last flight as ok; this overrides any earlier ToggleDeleteShot call on the next
            // step.
            if (mostRecentFlight.isValid && CGameManager.instance.isReplayReady &&
                CFlightDataStorage.instance.IsLastFlightOk)
                ToggleDeleteShot(true);
            else
                ToggleDeleteShot(false);
        }
        else
        {
            ToggleDeleteShot(false);
            // With no flight the distance dials keep their last values.
            return;
        }
        // Continuous while a shot is in flight (between OnShotStarted and OnShotEnded), or a
        // single pass after AnimateData.
        if (_isUpdateDistancePanel || _isUpdateDistancePanelOnce)
        {
            // After NewSession the panel shows zeros until the next shot starts or ResetDials
            // clears the flag.
            if (_isNewSession)
            {
                UpdateDistanceDisplay(null);
            }
            else
            {
                UpdateDistanceDisplay(mostRecentFlight);
            }
            // The once flag is consumed here; the continuous one only changes on shot events.
            _isUpdateDistancePanelOnce = false;
        }
    }

    private bool _isUpdateDistancePanel = false;
    private bool _isUpdateDistancePanelOnce = false;
    private bool _isNewSession = false;
    /// <summary>
    /// Converts carry and roll to display units, rounds each and sums them, so the total is a sum
    /// of rounded parts: carry 150.6 and roll 10.6 give 151 + 11 = 162, not 161. A null flight
    /// shows 0 on both dials.
    /// </summary>
    private void UpdateDistanceDisplay(TFlightData data)
    {
        var carryDistance = data == null ? 0 : UnitsConverter.Instance.GetDistance(data.carry);
        var rollDistance = data == null ? 0 : UnitsConverter.Instance.GetDistance(data.roll);

        var carry = Mathf.RoundToInt(carryDistance);
        var roll = Mathf.RoundToInt(rollDistance);

        if (isMainDistanceTotalDistance)
        {
            mainDistanceDisplay.UpdateData(carry + roll, maxYardage, defColor);
            secondaryDistanceDisplay.UpdateData(carry, maxYardage, defColor);
        }
        else
        {
            mainDistanceDisplay.UpdateData(carry, maxYardage, defColor);
            secondaryDistanceDisplay.UpdateData(carry + roll, maxYardage, defColor);
        }
    }

    public void NewSession()
    {
        // Zeroes the dials, captures the averages and re-animates the latest stored flight if
        // there is one.
        ResetDials(true);
        lineGraphManager.DeleteLines();
        ToggleDeleteShot(false);
        // Set last because ResetDials clears it; FixedUpdate then keeps the distance dials at zero
        // until a shot starts.
        _isNewSession = true;
    }
    
    public void AnimateData()
    {
        // Both flags are set before the null check, so even with empty storage the next
        // SetDisplayForAvg animates and FixedUpdate makes one distance pass.
        animationIsRequested = true;
        _isUpdateDistancePanelOnce = true;
        
        mostRecentFlight = CFlightDataStorage.instance.GetMostRecentFlight();
        if (mostRecentFlight == null) return;

        backSpin.AnimateData(mostRecentFlight.backSpin, NumericDisplays.SpinMaxCap, defColor);
        launchAngle.AnimateData(mostRecentFlight.launchAngle, NumericDisplays.launchAngleEuler, defColor);

        var speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.totalSpeedMPH);

        ballSpeed.AnimateData(speed, NumericDisplays.SpeedMaxCap, defColor);

        sideAngle.AnimateData(mostRecentFlight.side, NumericDisplays.sideAngleEuler, defColor, 1.5f, true);
        sideSpin.AnimateData(mostRecentFlight.sideSpin, 5000, defColor, 200f, true);

        totalSpin.AnimateData(mostRecentFlight.totalSpin, NumericDisplays.SpinMaxCap, defColor);
        spinAxis.AnimateData(mostRecentFlight.spinAxis, 360, defColor, 3f, true);

        // Captured before SetDisplayForAvg so the snapped average dial shows current values.
        lastKnownGoodAvgDistance = CFlightDataStorage.instance.GetAVGTotalDistance();
        lastKnownGoodAvgCarry = CFlightDataStorage.instance.GetAVGTotalCarry();
        SetDisplayForAvg();

        var offlineDistance = UnitsConverter.Instance.GetDistance(mostRecentFlight.offline);
        
        offline.AnimateData(offlineDistance, NumericDisplays.OfflineMaxCap, defColor);

        // The graph line is built with the replay flag, then DrawLines shows as many lines as
        // storage holds shots.
        lineGraphManager.CreateLineGraph(mostRecentFlight, CGameManager.instance.IsReplay);
        DrawLines();
        
        // Stops any running club speed wait so two coroutines never animate the same dial.
        if (_clubDataCoroutine != null)
            StopCoroutine(_clubDataCoroutine);
        _clubDataCoroutine = StartCoroutine(AnimateClubData());
    }

    IEnumerator AnimateClubData()
    {
        var waitOneTenthTime = new WaitForSeconds(0.1f);
        // Polls every 0.1 s while the club data view's source flag and the BLE manager's
        // read-in-progress flag are both set, so club speed is read only after that read finishes.
        while (CGameManager.instance.UiHolder.ClubDataView.IsSkyProSource && SkyProBLEManager.IsReadInProgress)
        {
            yield return waitOneTenthTime;
        }
        // Storage emptied meanwhile (a new session, the last shot deleted): the dial stays at zero.
        if (mostRecentFlight == null)
            yield break;
        
        var color = ClubData3pSettings.GetTextColorByPartnerId(mostRecentFlight.partnerId3p);

        // clubHeadSpeed3p takes precedence over clubSpeed when present, and only then is the
        // partner colour used; otherwise the dial is white.
        var speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.clubHeadSpeed3p ??  mostRecentFlight.clubSpeed);
        clubSpeed.AnimateData(speed, NumericDisplays.SpeedMaxCap, mostRecentFlight.clubHeadSpeed3p == null ? defColor : color);
    }

    public void OnMainDistanceSettingChanged(bool isTotal)
    {
        isMainDistanceTotalDistance = isTotal;
        // For false, the main dial is titled CARRY DISTANCE and the secondary TOTAL;
        // UpdateDistanceDisplay swaps the values to match.
        mainDistanceDisplay.SetTitle((isTotal ? "TOTAL" : "CARRY") + " DISTANCE");
        secondaryDistanceDisplay.SetTitle(isTotal ? "CARRY" : "TOTAL");
        // Only the flag changes here; the average dials switch on the next SetDisplayForAvg call.
        isAvgTotalDisplay = isTotal;
    }

    public void DrawLines()
    {
        lineGraphManager.DrawLines(CFlightDataStorage.instance.ShotsCount);
    }
    
    /// <summary>
    /// Runs ResetDials and, when asked, recaptures and snaps the averages; it always ends by
    /// re-animating the latest flight, which sets animationIsRequested again.
    /// </summary>
    public void ResetDials(bool resetAvglDisplays)
    {
        ResetDials();
        if (resetAvglDisplays)
        {
            lastKnownGoodAvgDistance = CFlightDataStorage.instance.GetAVGTotalDistance();
            lastKnownGoodAvgCarry = CFlightDataStorage.instance.GetAVGTotalCarry();
            // False snaps both averages, matching the animationIsRequested flag ResetDials has
            // just cleared.
            SetDisplayForAvg(false);
        }
        AnimateData();
    }
    
    /// <summary>
    /// Zeroes the shot dials and hides the graph lines but leaves the average dials as they are; it
    /// also clears the new-session and animation flags.
    /// </summary>
    public void ResetDials()
    {
        _isNewSession = false;
        animationIsRequested = false;
        
        backSpin.Reset();
        launchAngle.Reset();
        ballSpeed.Reset();
        clubSpeed.Reset();
        sideAngle.Reset();
        sideSpin.Reset();
        offline.Reset();

        spinAxis.Reset();
        totalSpin.Reset();
        
        mainDistanceDisplay.Reset();
        secondaryDistanceDisplay.Reset();

        lineGraphManager.DisableAllLines();
        lineGraphManager.ResetReplayCurve();
    }

    public void ReplayShot()
    {
        CGameManager.instance.RequestShotReplay();
    }

    public void DeleteCurrentShot()
    {
        // Removes the most recent stored flight, not the one picked by SelectedShot.
        var flight = CFlightDataStorage.instance.GetMostRecentFlight();
        _numericDisplays.DeleteShot(flight);
    }

    public void DeleteLineFor(TFlightData flightData)
    {
        lineGraphManager.DeleteLineFor(flightData);
    }

    public void OnBallSpinSettingChanged(bool isSpinAxis)
    {
        ToggleSpinAxis(isSpinAxis);
    }

    void ToggleSpinAxis(bool spinAxisOn)
    {
        // Shows either spin axis with total spin, or back spin with side spin.
        spinAxis.gameObject.SetActive(spinAxisOn);
        totalSpin.gameObject.SetActive(spinAxisOn);
        backSpin.gameObject.SetActive(!spinAxisOn);
        sideSpin.gameObject.SetActive(!spinAxisOn);

        // SelectedShot minus one indexes storage (SelectedShot 3 reads index 2). All four spin
        // dials are re-animated, hidden ones included, so a later toggle shows current values;
        // with no flight they keep theirs.
        var data = CFlightDataStorage.instance.GetFlightData(_numericDisplays.SelectedShot - 1);
        if (data != null)
        {
            backSpin.AnimateData(data.backSpin, NumericDisplays.SpinMaxCap, defColor);

            sideSpin.AnimateData(data.sideSpin, 5000, defColor, 200f, true);

            spinAxis.AnimateData(data.spinAxis, 360, defColor, 3f, true);
            totalSpin.AnimateData(data.totalSpin, NumericDisplays.SpinMaxCap, defColor);
        }
    }

    public void ToggleDeleteShot(bool isActive)
    {
        deleteShotButton.gameObject.SetActive(isActive);
    }

    private void OnShotEnded()
    {
        _isUpdateDistancePanel = false;
    }

    private void OnShotStarted()
    {
        // Live distance updates start and any new-session zeroing ends.
        _isUpdateDistancePanel = true;
        _isNewSession = false;
    }
}
