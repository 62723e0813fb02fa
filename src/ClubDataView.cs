/*
 * Shows the latest shot's club metrics and ball-flight results in a panel, counting each number up
 * from zero. UpdateView calls UpdateClubData and UpdateFlightData. Each reads the most recent
 * flight from CFlightDataStorage, resets the half that lacks complete data, and restarts a
 * coroutine that waits half a second and then animates over AnimateTime. Club values prefer the
 * third-party (3p) fields when present and are tinted by partner. SkyPro readings arrive through
 * OnSkyProDataReady, are copied onto the latest flight and trigger UpdateClubData, while
 * LateUpdate polls twice a second to show or hide the delete-shot button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IShowable. Show activates the object, refreshes and plays the Show state, while Hide
/// only plays the Hide state and leaves the object active here.
/// </summary>
public class ClubDataView : MonoBehaviour, IShowable
{
    [SerializeField] private Animator _animator = default;
    [SerializeField] private CanvasGroup _dataContent;
    [SerializeField] private GameObject _spinnerObject;
    [SerializeField] private GameObject _blockWindow;
    [SerializeField] private GameObject _contentObject;
    [SerializeField] private Button _deleteShotButton = default;
    [SerializeField] private Button _closeButton = default;

    // Top Data
    [Header("Top Data")]
    [SerializeField] private Text _angleOfAttackValue = default;
    [SerializeField] private ArrowAnimation _angleOfAttackArrow;
    [SerializeField] private Text _dynamicLoftValue = default;
    [SerializeField] private Text _swingPathValue = default;
    [SerializeField] private Text _faceToPathValue = default;
    [SerializeField] private Text _attackOfAngleStringValue = default;
    [SerializeField] private Text _swingPathStringValue = default;
    [SerializeField] private Text _faceToPathStringValue = default;
    [SerializeField] private ClubDataLeftGraphicView _leftGraphView = default;
    [SerializeField] private ClubDataRightGraphicView _rightGraphView;
    /// <summary>
    /// Used for values that came from the launch monitor rather than a 3p source, and as the colour
    /// passed to every arrow animation.
    /// </summary>
    private readonly Color32 _defaultTextColor = new Color32(50, 50, 50, 255);

    // Launch Angle
    [Header("Launch Angle")]
    [SerializeField] private Text _launchAngle = default;
    [SerializeField] private Image _launchAngleBg = default;
    [SerializeField] private Text _launchAngleOptimalRange = default;

    // Back Spin
    [Header("Back Spin")]
    [SerializeField] private Text _backSpin = default;
    [SerializeField] private Image _backSpinBg = default;
    [SerializeField] private Text _backSpinOptimalRange = default;

    // Descent
    [Header("Descent Angle")]
    [SerializeField] private Text _descentAngle = default;
    [SerializeField] private Image _descentAngleBg = default;
    [SerializeField] private Text _descentAngleOptimalRange = default;

    // Bottom Data
    [Header("Bottom Data")]
    [SerializeField] private Text _clubSpeed = default;
    [SerializeField] private Text _ballSpeed = default;
    [SerializeField] private Text _sideSpinHeader = default;
    [SerializeField] private Text _sideSpinUnits = default;
    [SerializeField] private Text _sideSpin = default;
    [SerializeField] private ArrowAnimation _sideSpinArrow;
    [SerializeField] private Text _sideAngle = default;
    [SerializeField] private ArrowAnimation _sideAngleArrow;
    [SerializeField] private Text _offline = default;
    [SerializeField] private ArrowAnimation _offlineArrow;
    [SerializeField] private Text _carry = default;
    [SerializeField] private Text _roll = default;
    [SerializeField] private Text _total = default;

    // Side view
    [Header("GraphView")]
    [SerializeField] private ClubDataGraphView _graphView;

    // Settings
    [Header("Settings")]
    [SerializeField] private Dropdown _dataSourceDropdown = default;
    [SerializeField] private GameObject _readyStatus;
    [SerializeField] private SkyProInstructionsView _instructionsView;
    [SerializeField] private Button _skyProButton;
    [SerializeField] private Text _skyProButtonText;

    private const string DataSourceKey = "ClubDataSourceKey";
    private const string DalviRelSource = "DALVIREL";
    /// <summary>
    /// Written into partnerId3p on SkyPro readings, so it also selects the text colour through
    /// ClubData3pSettings.
    /// </summary>
    private const string SkyProSource = "SKYPRO";
    /// <summary>
    /// Compared against the selected dropdown option's text in IsIgorSource.
    /// </summary>
    private const string IgorsSource = "CLUB INSIGHTS";
    private const string RMotionSource = "R-MOTION";

    private const string ShowStateName = "Show";
    private const string HideStateName = "Hide";
    /// <summary>
    /// Length in seconds of every count-up loop and label fade-in.
    /// </summary>
    public const float AnimateTime = 1.5f;

    /// <summary>
    /// Handles to the running animations, kept so a new update can stop the old coroutine before
    /// two of them write the same texts. They are set back to null when an animation finishes or
    /// finds no flight.
    /// </summary>
    private Coroutine _animateFlightDataCoroutine;
    private Coroutine _animateClubDataCoroutine;

    /// <summary>
    /// Background colours for the optimal-range cells: grey after a reset, green inside the range,
    /// yellow within the close margin, red otherwise.
    /// </summary>
    private readonly Color32 _greyColor = new Color32(169, 169, 169, 255);
    private readonly Color32 _greenColor = new Color32(130, 183, 2, 255);
    private readonly Color32 _redColor = new Color32(184, 45, 45, 255);
    private readonly Color32 _yellowColor = new Color32(220, 196, 0, 255);

    /// <summary>
    /// Set by Init, which runs lazily on the first UpdateClubData or UpdateFlightData so the view
    /// starts from zeros.
    /// </summary>
    private bool _inited;

    public Action OnDataSourceWasChanged;

    /// <summary>
    /// _lastUpdateTime and this interval throttle the LateUpdate check to at most once per half
    /// second.
    /// </summary>
    private float _updateFrequency = 0.5f;
    private float _lastUpdateTime;

    public GameObject ContentGO => _contentObject;

    public bool IsSkyProInstructionsActive => _instructionsView.gameObject.activeSelf;

    public bool IsSkyProSource => SkyProBLEManager.IsRunning; 

    /// <summary>
    /// Decided purely by the text of the currently selected option, not by any stored setting.
    /// </summary>
    public bool IsIgorSource =>  _dataSourceDropdown.options[_dataSourceDropdown.value].text.Equals(IgorsSource);

    /// <summary>
    /// Both update paths stop here when the current club equals Club.UNDEFINED, leaving the
    /// previous numbers on screen.
    /// </summary>
    private bool IsClubSelected => !CGameManager.instance.GetCurrentClubName().Equals(Club.UNDEFINED);
    
    /// <summary>
    /// Clears both 3p flags, wires the buttons and hides the delete button until LateUpdate finds a
    /// usable flight. SkyPro is only enabled later, through the callback handed to the instructions
    /// view.
    /// </summary>
    private void Awake()
    { 
        ClubData3pSettings.IsSkyProActive = false;
        ClubData3pSettings.IsIgorsActive = false;
        
        _deleteShotButton.onClick.AddListener(OnDeleteShotButtonClick);
        ToggleDeleteShotButton(false);
        _closeButton.onClick.AddListener(OnCloseButtonClick);
        _skyProButton.onClick.AddListener(OnSkyProButtonClick);

        // Detached again in OnDestroy so the popup manager keeps no reference to a destroyed view.
        CGameManager.instance.UiHolder.ClubPopUpManager.OnClubWasChanged += OnClubWasChanged;

        _instructionsView.RegisterDalviRelEnablingCallback(OnSkyProEnableStatusChanged);
        UpdateReadyStatus();
        
        _skyProButton.interactable = true;
    }

    private void OnCloseButtonClick()
    {
        SlideInAndOutPanel.HideAll();
    }

    private void OnDestroy()
    {
        CGameManager.instance.UiHolder.ClubPopUpManager.OnClubWasChanged -= OnClubWasChanged;
        // SkyPro handlers are only removed, and the service stopped, if it is still running at
        // teardown.
        if (SkyProBLEManager.IsRunning)
        {
            SkyProBLEManager.OnStatusChanged -= OnSkyProStatusChanged;
            SkyProBLEManager.OnSkyProDataReady -= OnSkyProDataReady;
            SkyProBLEManager.StopService();
        }
    }

    private void LateUpdate()
    {
        if (Time.time - _lastUpdateTime > _updateFrequency)
        {
            TFlightData recentFlight = CFlightDataStorage.instance.GetMostRecentFlight();

            // The button appears only when a flight exists, is valid, the replay is ready and the
            // storage reports the last flight as OK.
            ToggleDeleteShotButton(recentFlight != null && recentFlight.isValid && CGameManager.instance.isReplayReady && CFlightDataStorage.instance.IsLastFlightOk);
            _lastUpdateTime = Time.time;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Refreshing before playing the animation means the panel slides in with the new values
        // already being animated.
        UpdateView();
        _animator.Play(ShowStateName);
    }

    public void Hide()
    {
        _animator.Play(HideStateName);
    }

    private void Init()
    {
        ResetView();
        _inited = true;
    }

    public void UpdateView()
    {
        // Restores full opacity of the data block before the coroutines start writing values.
        _dataContent.alpha = 1f;
        UpdateClubData();
        UpdateFlightData();
    }

    public void ToggleDeleteShotButton(bool isActive)
    {
        _deleteShotButton.gameObject.SetActive(isActive);
    }

    public void UpdateClubData()
    {
        if (!_inited)
            Init();
        
        GameSettings gameSettings = CGameManager.instance.UiHolder.GameSettings;
        // Header, units and arrow switch between side spin in RPM and spin axis in degrees. This
        // runs even when there is no flight.
        _sideSpinHeader.text = !gameSettings.IsSpinAxisActive ? "SIDE" : "AXIS";
        _sideSpinUnits.text = !gameSettings.IsSpinAxisActive ? "RPM" : "DEG";
        _sideSpinArrow.Arrow.gameObject.SetActive(!gameSettings.IsSpinAxisActive);

        TFlightData flight = CFlightDataStorage.instance.GetMostRecentFlight();

        // With no flight the top block is zeroed. Without a selected club or complete club data
        // the method returns and the displayed values stay as they were.
        if (flight == null)
        {
            ResetTopData();
            return;
        }

        if (!IsClubSelected)
            return;

        if (!flight.IsClubDataComplete)
            return;
        
        // Passing false writes zeros, not blanks, into the bottom block, because the club
        // coroutine will not fill it.
        if (!flight.IsFlightDataComplete) 
            ResetBottomData(false);

        // Restarting rather than letting the old coroutine run on ensures the count-up always
        // begins at zero for the latest shot.
        if (_animateClubDataCoroutine != null)
        {
            StopCoroutine(_animateClubDataCoroutine);
            _animateClubDataCoroutine = null;
        }

        _animateClubDataCoroutine = StartCoroutine(AnimateClubData());
    }

    /// <summary>
    /// Mirrors UpdateClubData for the flight half. Incomplete flight data returns untouched, while
    /// incomplete club data zeroes the top block.
    /// </summary>
    public void UpdateFlightData()
    {
        if (!_inited)
            Init();
        
        TFlightData flight = CFlightDataStorage.instance.GetMostRecentFlight();
        if (flight == null)
        {
            ResetBottomData(false);
            return;
        }

        if (!IsClubSelected)
            return;
        
        if (!flight.IsFlightDataComplete)
        {
            return;
        }

        if (!flight.IsClubDataComplete)
            ResetTopData();

        if (_animateFlightDataCoroutine != null)
        {
            StopCoroutine(_animateFlightDataCoroutine);
            _animateFlightDataCoroutine = null;
        }

        _animateFlightDataCoroutine = StartCoroutine(AnimateFlightData());
    }

    private IEnumerator AnimateFlightData()
    {
        // After the delay the panel content must still be active, and the flight is re-read so the
        // newest shot is used.
        yield return new WaitForSeconds(0.5f);
        if (!_contentObject.activeSelf)
            yield break;

        TFlightData flight = CFlightDataStorage.instance.GetMostRecentFlight();

        if (flight == null)
        {
            _animateFlightDataCoroutine = null;
            yield break;
        }

        _graphView.Setup(flight);

        // Offline is shown as a rounded absolute distance in display units, while the arrow
        // receives the signed value to show the direction.
        var offline = Math.Abs(Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flight.offline)));
        var carry = UnitsConverter.Instance.GetDistance(flight.carry);
        var roll = UnitsConverter.Instance.GetDistance(flight.roll);

        _offlineArrow.AnimateArrow(flight.offline,  _defaultTextColor, 0.01f, true);

        var time = 0f;

        // normTime is clamped at 1, so the pass after time exceeds AnimateTime writes the exact
        // final values. With AnimateTime 1.5 and time 0.75, normTime is 0.5, so a carry of 150
        // shows 75.
        while (time <= AnimateTime)
        {
            time += Time.deltaTime;
            var normTime = time / AnimateTime;

            if (normTime > 1)
                normTime = 1;

            _offline.text = (offline * normTime).ToString("F0");
            _carry.text = (Mathf.RoundToInt(carry * normTime)).ToString();
            _roll.text = (Mathf.RoundToInt(roll * normTime)).ToString();
            // Total adds the two rounded values, so it always equals the carry and roll digits
            // shown beside it.
            _total.text = (Mathf.RoundToInt(carry * normTime) + Mathf.RoundToInt(roll * normTime)).ToString();

            yield return null;
        }
        
        _animateFlightDataCoroutine = null;
    }

    private IEnumerator AnimateClubData()
    {
        yield return new WaitForSeconds(0.5f);
        if (!_contentObject.activeSelf)
            yield break;

        TFlightData flight = CFlightDataStorage.instance.GetMostRecentFlight();

        if (flight == null)
        {
            _animateClubDataCoroutine = null;
            yield break;
        }

        // Each ?? takes the 3p value when it is non-null, otherwise the launch-monitor value.
        // Face-to-path falls back to faceAngle.
        var clubSpeed = flight.clubHeadSpeed3p ?? flight.clubSpeed;
        var dynamicLoft = flight.dynamicLoft3p ?? flight.dynamicLoft;
        var attackAngle = flight.attackAngle3p ?? flight.attackAngle;
        var swingPath = flight.swingPath3p ?? flight.swingPath;
        var faceToPath = flight.faceToPath3p ?? flight.faceAngle;

        var textColor = ClubData3pSettings.GetTextColorByPartnerId(flight.partnerId3p);

        // Only the fields actually supplied by the partner are tinted. Missing ones keep the
        // default colour.
        _clubSpeed.color = flight.clubHeadSpeed3p == null ? _defaultTextColor : textColor;
        _dynamicLoftValue.color = flight.dynamicLoft3p == null ? _defaultTextColor : textColor;
        _angleOfAttackValue.color = flight.attackAngle3p == null ? _defaultTextColor : textColor;
        _swingPathValue.color = flight.swingPath3p == null ? _defaultTextColor : textColor;
        _faceToPathValue.color = flight.faceToPath3p == null ? _defaultTextColor : textColor;

        _leftGraphView.SetClub(flight.clubName, flight.isLefty);
        _rightGraphView.SetClub(flight.clubName, flight.isLefty);

        // A zero-duration fade hides these labels at once, so they can fade back in over
        // AnimateTime after their text changes.
        _attackOfAngleStringValue.CrossFadeAlpha(0, 0, true);
        _swingPathStringValue.CrossFadeAlpha(0, 0, true);
        _faceToPathStringValue.CrossFadeAlpha(0, 0, true);
        _launchAngleOptimalRange.CrossFadeAlpha(0, 0, true);
        _backSpinOptimalRange.CrossFadeAlpha(0, 0, true);
        _descentAngleOptimalRange.CrossFadeAlpha(0, 0, true);

        // Zero counts as positive, so an attack angle of 0 reads UPWARD, a swing path of 0 reads
        // INSIDE/OUT and a face of 0 reads OPEN.
        _attackOfAngleStringValue.text = attackAngle < 0 ? "DOWNWARD" : "UPWARD";
        _attackOfAngleStringValue.CrossFadeAlpha(1, AnimateTime, true);

        _swingPathStringValue.text = swingPath < 0 ? "OUTSIDE/IN" : "INSIDE/OUT";
        _swingPathStringValue.CrossFadeAlpha(1, AnimateTime, true);

        _faceToPathStringValue.text = faceToPath < 0 ? "CLOSED" : "OPEN";
        _faceToPathStringValue.CrossFadeAlpha(1, AnimateTime, true);

        var clubId = Club.GetClubIDFromName(flight.clubName);
        // Ranges depend on the club and the ball speed. A null result turns into a 0-0 range
        // through the ?? 0 defaults below.
        var optimalRanges = Club.GetClubOptimalShotRanges(clubId, flight.totalSpeedMPH);

        // The last argument is the yellow margin: 2 degrees for launch and descent, 500 rpm for
        // backspin.
        UpdateOptimalRanges(_launchAngleOptimalRange, _launchAngleBg, flight.launchAngle, optimalRanges?.MinLaunch ?? 0, optimalRanges?.MaxLaunch ?? 0, 2);
        UpdateOptimalRanges(_backSpinOptimalRange, _backSpinBg, flight.backSpin, optimalRanges?.MinBackspin ?? 0, optimalRanges?.MaxBackspin ?? 0, 500);
        UpdateOptimalRanges(_descentAngleOptimalRange, _descentAngleBg, flight.descentAngle, optimalRanges?.MinLanding ?? 0, optimalRanges?.MaxLanding ?? 0, 2);

        _angleOfAttackArrow.AnimateArrow(attackAngle, _defaultTextColor, 0.01f, true);
        // The side-spin arrow always follows sideSpin, even in spin-axis mode, where the arrow is
        // hidden by UpdateClubData.
        _sideSpinArrow.AnimateArrow(flight.sideSpin, _defaultTextColor, 0.01f, true);
        _sideAngleArrow.AnimateArrow(flight.side, _defaultTextColor, 0.01f, true);

        var gameSettings = CGameManager.instance.UiHolder.GameSettings;

        // The setting chooses which value the side-spin cell counts up to, and that value is
        // displayed as an absolute number.
        var sideSpin = !gameSettings.IsSpinAxisActive ? flight.sideSpin : flight.spinAxis;

        var time = 0f;

        while (time <= AnimateTime)
        {
            time += Time.deltaTime;
            var normTime = time/AnimateTime;

            if (normTime > 1)
                normTime = 1;

            _dynamicLoftValue.text = (dynamicLoft * normTime).ToString("F1");
            // Angle of attack is displayed unsigned, and its direction is carried by the text
            // label and the arrow. The graph below still receives the signed value.
            _angleOfAttackValue.text = (Mathf.Abs(attackAngle) * normTime).ToString("F1");
            _swingPathValue.text = (swingPath * normTime).ToString("F1");
            _faceToPathValue.text = (faceToPath * normTime).ToString("F1");

            _launchAngle.text = $"{flight.launchAngle * normTime:F0}°";
            _backSpin.text = (flight.backSpin * normTime).ToString("F0");
            _descentAngle.text = $"{flight.descentAngle * normTime:F0}°";

            _leftGraphView.UpdateView(dynamicLoft * normTime, attackAngle * normTime, flight.isLefty);
            _rightGraphView.UpdateView(swingPath * normTime, faceToPath * normTime, flight.isLefty);

            _clubSpeed.text = UnitsConverter.Instance.GetSpeed(clubSpeed * normTime).ToString("F0");
            _ballSpeed.text = UnitsConverter.Instance.GetSpeed(flight.totalSpeedMPH * normTime).ToString("F0");
            _sideSpin.text = Math.Abs(sideSpin * normTime).ToString("F0");
            _sideAngle.text = Math.Abs(flight.side * normTime).ToString("F0");

            yield return null;
        }

        _animateClubDataCoroutine = null;
    }

    /// <summary>
    /// Compares rounded values so the colour matches the digits shown. With a range of 10-14 and
    /// closeRange 2: 12 is green, 9 and 16 are yellow, 7 and 17 are red. A 0-0 range makes 0 green,
    /// 2 yellow and 3 red.
    /// </summary>
    private void UpdateOptimalRanges(Text range, Image bg, float val, float minVal, float maxVal, float closeRange)
    {
        range.text = $"{minVal:F0}-{maxVal:F0}";
        range.CrossFadeAlpha(1f, AnimateTime, true);

        var color = _redColor;
        var shownVal = Mathf.RoundToInt(val);
        var minRange = Mathf.RoundToInt(minVal);
        var maxRange = Mathf.RoundToInt(maxVal);

        // && binds tighter than ||, so each side pairs "outside the range" with "within closeRange
        // of that edge".
        if (shownVal < minRange && minRange - shownVal <= closeRange ||
            shownVal > maxRange && shownVal - maxRange <= closeRange)
        {
            color = _yellowColor;
        }
        else if (shownVal >= minRange && shownVal <= maxRange)
            color = _greenColor;

        bg.color = color;
    }

    /// <summary>
    /// Handlers are attached before the service starts, so an early reading or status change is not
    /// lost. The shared flag and the button text follow the new state.
    /// </summary>
    private void OnSkyProEnableStatusChanged(bool enabled)
    {
        if (enabled)
        {
            SkyProBLEManager.OnSkyProDataReady += OnSkyProDataReady;
            SkyProBLEManager.OnStatusChanged += OnSkyProStatusChanged;
            SkyProBLEManager.StartService();
        }
        else
        {
            SkyProBLEManager.OnSkyProDataReady -= OnSkyProDataReady;
            SkyProBLEManager.OnStatusChanged -= OnSkyProStatusChanged;
            SkyProBLEManager.StopService();
        }

        ClubData3pSettings.IsSkyProActive = enabled;
        UpdateReadyStatus();
    }

    private void OnSkyProDataReady(SkyProClubData skyProClubData)
    {
        // Readings are ignored during a replay so the replayed shot is not overwritten.
        if(CGameManager.instance.IsReplay)
            return;
        
        TFlightData flightData = CFlightDataStorage.instance.GetMostRecentFlight();
        // The reading is applied to whichever flight is most recent. Only attack angle, club speed
        // and dynamic loft come from SkyPro, so swing path and face keep their launch-monitor
        // values.
        if (ClubData3pSettings.IsSkyProActive && flightData != null)
        {
            if (LoginManager.IsUserLoggedIn)
            {
                // When logged in, the stored shot record gets the same 3p values and is saved
                // through DatabaseManager.
                Shot lastShot = SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();
                
                lastShot.RemoteId3p = "SKYPRO_REMOTE";
                lastShot.PartnerId3p = SkyProSource;
                lastShot.AttackAngle3p = skyProClubData.AngleOfAttack;
                lastShot.ClubHeadSpeed3p = skyProClubData.ClubSpeed;
                lastShot.DynamicLoft3p = skyProClubData.DynamicLoft;
                
                DatabaseManager.Update(lastShot);
            }
            
            flightData.remoteId3p = "SKYPRO_REMOTE";
            flightData.partnerId3p = SkyProSource;
            flightData.attackAngle3p = skyProClubData.AngleOfAttack;
            flightData.clubHeadSpeed3p = skyProClubData.ClubSpeed;
            flightData.dynamicLoft3p = skyProClubData.DynamicLoft;
            // Forcing the club data complete lets UpdateClubData pass its guard and re-animate
            // with the new values.
            flightData.IsClubDataComplete = true;
            UpdateClubData();
        }

        // Logging runs whether or not the reading was applied.
        AppLog.Log("+++++++ SKYPRO CLUB DATA ++++++++", true);
        AppLog.Log($"Angle of Attack: {skyProClubData.AngleOfAttack:F2}", true);
        AppLog.Log($"Clubhead Speed: {skyProClubData.ClubSpeed:F2}", true);
        AppLog.Log($"Dynamic Loft: {skyProClubData.DynamicLoft:F2}", true);
        AppLog.Log("+++++++ END ++++++++", true);
    }

    private void UpdateReadyStatus()
    {
        // Ready requires the service to be both running and reporting ready. The button text
        // offers the opposite of the current running state.
        _instructionsView.SetReadyStatus(SkyProBLEManager.IsRunning && SkyProBLEManager.IsReady);
        _skyProButtonText.text = !SkyProBLEManager.IsRunning ? "ENABLE SKYPRO" : "DISABLE SKYPRO";
    }

    private void ResetView()
    {
        ResetTopData();
        ResetBottomData();
    }

    /// <summary>
    /// Despite the name, this also zeroes launch, backspin, descent, club speed, ball speed and
    /// side angle, because AnimateClubData is what fills them. It ends by calling OnClubWasChanged
    /// so the block window and graph clubs are refreshed.
    /// </summary>
    private void ResetTopData()
    {
        _dynamicLoftValue.text = "0.0";
        _angleOfAttackValue.text = "0.0";
        _swingPathValue.text = "0.0";
        _faceToPathValue.text = "0.0";

        _leftGraphView.SetClub(Club.UNDEFINED, false);
        _rightGraphView.SetClub(Club.UNDEFINED, false);
        _leftGraphView.UpdateView(0, 0, false);
        _rightGraphView.UpdateView(0, 0, false);
        
        _attackOfAngleStringValue.text = "";
        _swingPathStringValue.text = "";
        _faceToPathStringValue.text = "";
        
        _launchAngleOptimalRange.text = $"{0f:F0}-{0f:F0}";
        _backSpinOptimalRange.text = $"{0f:F0}-{0f:F0}";
        _descentAngleOptimalRange.text = $"{0f:F0}-{0f:F0}";

        _launchAngleBg.color = _greyColor;
        _backSpinBg.color = _greyColor;
        _descentAngleBg.color = _greyColor;
        
        _launchAngle.text = $"{0f:F0}°";
        _backSpin.text = "0";
        _descentAngle.text = $"{0f:F0}°";

        _clubSpeed.text = "0";
        _sideAngle.text = "0";
        _sideSpin.text = "0";
        _ballSpeed.text = "0";

        _sideAngleArrow.ResetArrow();
        _sideSpinArrow.ResetArrow();
        _angleOfAttackArrow.ResetArrow();

        OnClubWasChanged();
    }

    /// <summary>
    /// hide true blanks the cells, false shows zeros. The graph and the offline arrow are reset
    /// either way.
    /// </summary>
    private void ResetBottomData(bool hide = false)
    {
        _total.text = !hide ? "0" : "";
        _roll.text = !hide ? "0" : "";
        _carry.text = !hide ? "0" : "";
        _offline.text = !hide ? "0" : "";
        _graphView.ResetView();
        _offlineArrow.ResetArrow();
    }

    private void OnDeleteShotButtonClick()
    {
        // Deletes the flight that is most recent at the moment of the click.
        TFlightData flight = CFlightDataStorage.instance.GetMostRecentFlight();
        CGameManager.instance.UiHolder.NumericDisplays.DeleteShot(flight);
    }


    /// <summary>
    /// Shows the spinner, polls every half second while a SkyPro read is in progress, then hides it
    /// and refreshes both halves of the view.
    /// </summary>
    private IEnumerator WaitForSkyProData(float windowDuration = default)
    {
        _spinnerObject.SetActive(true);

        while (SkyProBLEManager.IsReadInProgress)
        {
            yield return new WaitForSeconds(0.5f);
        }

        _spinnerObject.SetActive(false);
        UpdateView();
    }

    private void OnClubWasChanged()
    {
        // The block window covers the panel whenever no club is selected.
        _blockWindow.SetActive(!IsClubSelected);
        TFlightData recentFlight = CFlightDataStorage.instance.GetMostRecentFlight();
        
        // Graphs show the currently chosen club only before any shot. Afterwards AnimateClubData
        // sets them from the flight's club.
        if (recentFlight == null)
        {
            _leftGraphView.SetClub(CGameManager.instance.GetCurrentClubName(), false);
            _rightGraphView.SetClub(CGameManager.instance.GetCurrentClubName(), false);
        }
    }

    private void OnSkyProStatusChanged(bool status)
    {
        UpdateReadyStatus();
    }

    private void OnSkyProButtonClick()
    {
        // Enabling goes through the instructions view, whose callback was registered in Awake.
        // Disabling calls the same handler directly.
        if (!SkyProBLEManager.IsRunning)
        {
            _instructionsView.gameObject.SetActive(true);
        }
        else
        {
            OnSkyProEnableStatusChanged(false);
        }
    }

}
