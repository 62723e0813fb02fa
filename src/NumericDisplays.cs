/*
 * Drives the shot-data dials for one selected shot and keeps a sibling static display in step with
 * it. Start wires up the game-manager shot events, the settings callbacks and the previous, next
 * and spin buttons. SetPanels then picks which panels serve as the offline and main distance dials
 * for the game type, and it initializes every dial. AnimateData counts the dials up to the
 * selected flight, while the previous and next buttons and deletions jump them with UpdateData.
 * FixedUpdate keeps the replay and delete buttons current and, during a shot, the distance panel
 * too. _selectedShot is a 1-based position among the stored flights, with 0 meaning none, so every
 * read uses _selectedShot - 1 as the index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NumericDisplays : MonoBehaviour
{
	[SerializeField] public NumericData backSpin;
	[SerializeField] public NumericData launchAngle;
	[SerializeField] public NumericData ballSpeed;
	[SerializeField] public NumericData clubSpeed;
	[SerializeField] public NumericData sideAngle;
	[SerializeField] public NumericData sideSpin;
	/// <summary>
	/// SetPanels replaces this serialized reference with the practice or leaderboard total-distance
	/// panel.
	/// </summary>
	[SerializeField] public NumericData mainDistanceDisplay;
	[SerializeField] public NumericData secondaryDistanceDisplay;
	[SerializeField] public NumericData avgTotal;
	/// <summary>
	/// This dial is kept hidden by SetDisplayForAvg; the avgTotal dial shows either average by
	/// changing its title.
	/// </summary>
	[SerializeField] public NumericData avgCarry;
	[SerializeField] public NumericData totalSpin,spinAxis;
	/// <summary>
	/// Not serialized: SetPanels points it at the practice panel or at the leaderboard view's
	/// panel, so it stays null until SetPanels has run for one of the game types it handles.
	/// </summary>
	private NumericData offline;
	public NumericData avgTotalDisplay {get {return avgTotal;}}
	public NumericData avgCarryDisplay {get {return avgCarry;}}
	public const string sTotal = "TOTAL";
	public const string sCarry = "CARRY";
	public const string sDistance = "DISTANCE";
	public const string sAvgTotal = "AVG TOTAL";
	public const string sAvgCarry = "AVG CARRY";
	public const string DegreeSymbol = "\xB0";
	private readonly Color32 defColor = Color.white;
	/// <summary>
	/// Chooses whether the single visible average dial shows the average total or the average
	/// carry.
	/// </summary>
	private bool isAvgTotalDisplay = true;
	private bool isMainDistanceTotalDistance = true;

	[SerializeField] private NumericData practiceOffline;
	[SerializeField] private NumericData practiceTotalYds;
	[SerializeField] private NumericData _shotHeight;
	[SerializeField] private NumericData _shotDescentAngle;
	/// <summary>
	/// Cached averages that SetDisplayForAvg shows when it does not count up; AnimateData and
	/// ResetDials(true) refresh them.
	/// </summary>
	private float lastKnownGoodAvgDistance = 0;
	private float lastKnownGoodAvgCarry = 0;
	[SerializeField] private Text _shotNumber;
	[SerializeField] private Button _nextShotButton;
	[SerializeField] private Button _prevShotButton;
	[SerializeField] private Button _spinAxisToggleButton;
	public GameObject[] practicePanels;
	public Button deleteShotButton;
	public Button replayShotButton;
	private NumericDisplayStatic siblingNumericDisplay;
	private ClubDataView _clubDataView;
	[SerializeField] private LineGraphManager lineGraphManager;
	/// <summary>
	/// Set by AnimateData and cleared by ResetDials; while it is set, SetDisplayForAvg counts the
	/// average dial up to the live stored average instead of showing the cached one.
	/// </summary>
	private bool animationIsRequested = false;
	/// <summary>
	/// When set through ForceDistanceDisplayZero, FixedUpdate shows zero distance during a shot
	/// instead of the newest flight.
	/// </summary>
	private bool totalDistanceVisualReset = false;
	/// <summary>
	/// The shot the dials show: set by AnimateData to the selected flight (and by SetPanels to the
	/// newest). FixedUpdate reads the newest flight into a local of its own.
	/// </summary>
	private TFlightData mostRecentFlight;
	/// <summary>
	/// Filled with the selected position and the shot count, e.g. "3 / 7".
	/// </summary>
	private const string ShotNumberTemplate = "{0} / {1}";
	private void Start()
	{
		// The sibling display and the line graph are initialized here, before any dial call
		// reaches them.
		siblingNumericDisplay = CGameManager.instance.UiHolder.NumericDisplaysStatic;
		siblingNumericDisplay.Initialize();
		lineGraphManager.Initialize(true);
		_leaderboardMenuView = CGameManager.instance.UiHolder.ChallengesGameView;
		_clubDataView = CGameManager.instance.UiHolder.ClubDataView;
		
		// These callbacks are assigned, not added, so they replace any handler already stored in
		// GameSettings.
		CGameManager.instance.UiHolder.GameSettings.OnMainDistanceSettingChanged = OnMainDistanceSettingChanged;
		CGameManager.instance.UiHolder.GameSettings.OnBallSpinSettingChanged = OnBallSpinSettingChanged;

		// Clean removes these two subscriptions again.
		CGameManager.instance.OnShotStarted += OnShotStarted;
		CGameManager.instance.OnShotEnded += OnShotEnded;

		_prevShotButton.onClick.AddListener(OnPrevShotButtonClick);
		_nextShotButton.onClick.AddListener(OnNextShotButtonClick);
		_spinAxisToggleButton.onClick.AddListener(OnSpinAxisToggleButtonClick);
	}
	public int SelectedShot { get { return _selectedShot; } }

	/// <summary>
	/// Upper bounds passed as each dial's range; the angle dials use their degree spans.
	/// </summary>
	public const int maxYardage = 400;
	public const int sideAngleEuler = 60;
	public const int launchAngleEuler = 90;
	public const int SpinMaxCap = 10000;
	public const int SpeedMaxCap = 250;
	public const int OfflineMaxCap = 200;
	public const int HeightMaxCap = 200;

	private LeaderboardMenuView _leaderboardMenuView;
	/// <summary>
	/// 1-based position of the shown shot among the stored flights; 0 when there are none.
	/// </summary>
	private int _selectedShot;
    private Coroutine _clubDataCoroutine;
	/// <summary>
	/// True between OnShotStarted and OnShotEnded; only then does FixedUpdate refresh the distance
	/// panel on each physics step.
	/// </summary>
	private bool _isUpdateDistancePanel = false;
	private void FixedUpdate()
	{
		var mostRecentFlight = CFlightDataStorage.instance.GetMostRecentFlight();
		if (mostRecentFlight != null)
		{
			// Only in Practice are the replay and delete buttons driven here; in other game types
			// with a stored flight they are left as they are.
			if(CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.Practice)
			{
				if (mostRecentFlight.isValid && CGameManager.instance.isReplayReady)
				{
					ToggleReplayShot(true);
					ToggleDeleteShot(true);
				}
				else
				{
					ToggleReplayShot(false);
					ToggleDeleteShot(false);
				}
			}
		}
		else 
		{
			// With no stored flight, both buttons are hidden and the distance refresh is skipped.
			ToggleReplayShot(false);
			ToggleDeleteShot(false);
			return;
			
		} 
		if(_isUpdateDistancePanel)
		{
			// A forced zero or a fresh session shows 0 on both distance dials, because
			// UpdateDistanceDisplay treats null as no shot.
			if (totalDistanceVisualReset || _isNewSession)
			{
				UpdateDistanceDisplay(null);
			}
			else
			{
				UpdateDistanceDisplay(mostRecentFlight);
			}
		}
		

	}

	public void Clean()
	{
		CGameManager.instance.OnShotStarted -= OnShotStarted;
		CGameManager.instance.OnShotEnded -= OnShotEnded;
	}

	public void AnimateData()
	{
		// The flag is set before the null check, so it stays set even when no flight is selected
		// and the method returns early; while it is set, SetDisplayForAvg below counts the average
		// dial up.
		animationIsRequested = true;
		mostRecentFlight = CFlightDataStorage.instance.GetFlightData(_selectedShot - 1);
		
		if (mostRecentFlight == null) return;
		backSpin.AnimateData(mostRecentFlight.backSpin, SpinMaxCap, defColor);
		totalSpin.AnimateData(mostRecentFlight.totalSpin, SpinMaxCap, defColor);
		launchAngle.AnimateData(mostRecentFlight.launchAngle, launchAngleEuler, defColor);
		var speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.totalSpeedMPH);
		ballSpeed.AnimateData(speed, SpeedMaxCap, defColor);
		sideAngle.AnimateData(mostRecentFlight.side, sideAngleEuler, defColor, 1.5f, true);
		sideSpin.AnimateData(mostRecentFlight.sideSpin, 5000, defColor, 200f, true);
		spinAxis.AnimateData(mostRecentFlight.spinAxis, 360, defColor, 3f,true);

		// Cached before SetDisplayForAvg so that later refreshes that skip the counter show these
		// values.
		lastKnownGoodAvgDistance = CFlightDataStorage.instance.GetAVGTotalDistance();
		lastKnownGoodAvgCarry = CFlightDataStorage.instance.GetAVGTotalCarry();

		SetDisplayForAvg();
		var offlineDistance = UnitsConverter.Instance.GetDistance(mostRecentFlight.offline);
		offline.AnimateData(offlineDistance, OfflineMaxCap, defColor);
		var shotHeight = UnitsConverter.Instance.GetDistance(mostRecentFlight.maxHeight);
		_shotHeight.AnimateData(shotHeight, HeightMaxCap, defColor);
		_shotDescentAngle.AnimateData(mostRecentFlight.descentAngle, launchAngleEuler, defColor);

		siblingNumericDisplay.AnimateData();

		if (offline != null)
		{
			// The graph is built from the selected flight and then drawn for the selected shot.
			lineGraphManager.CreateLineGraph(mostRecentFlight, CGameManager.instance.IsReplay);
			DrawLines();
		}
		// Stopping any running club coroutine first leaves only one coroutine waiting to write
		// clubSpeed.
		if (_clubDataCoroutine != null) StopCoroutine(_clubDataCoroutine);
		_clubDataCoroutine = StartCoroutine(AnimateClubData());

		UpdateShotNumber();
	}

	/// <summary>
	/// Polls every 0.1 s while the club source is SkyPro and a BLE read is in progress, then
	/// animates club speed. It reads the field after waiting, so it uses whichever shot is selected
	/// by then. A third-party club head speed takes precedence over the flight's own club speed and
	/// is tinted with the partner's color.
	/// </summary>
	private IEnumerator AnimateClubData()
	{
		var waitForSeconds = new WaitForSeconds(0.1f);
		while(_clubDataView.IsSkyProSource && SkyProBLEManager.IsReadInProgress)
		{
			yield return waitForSeconds;
		}
		// A reset to no shot (a new session, the last shot deleted) leaves the dial at zero.
		if (mostRecentFlight == null) yield break;
		Color32 partnerColor = ClubData3pSettings.GetTextColorByPartnerId(mostRecentFlight.partnerId3p);
		float speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.clubHeadSpeed3p ?? mostRecentFlight.clubSpeed);
		clubSpeed.AnimateData(speed, SpeedMaxCap, mostRecentFlight.clubHeadSpeed3p == null ? defColor : partnerColor);
	}

	private void UpdateDistanceDisplay(TFlightData data)
	{
		// Null stands for no shot and zeroes both dials. Carry and roll are rounded separately
		// before summing: carry 150.4 and roll 10.4 give 150 + 10 = 160, though the unrounded
		// 160.8 would round to 161.
		var carryDistance = data == null ? 0 : UnitsConverter.Instance.GetDistance(data.carry);
		var rollDistance = data == null ? 0 : UnitsConverter.Instance.GetDistance(data.roll);
		var carry = Mathf.RoundToInt(carryDistance);
		var roll = Mathf.RoundToInt(rollDistance);
		// Under the total setting, main shows total and secondary shows carry; otherwise the two
		// swap.
		if (isMainDistanceTotalDistance)
		{
			mainDistanceDisplay.UpdateData(carry+roll, maxYardage, defColor);
			secondaryDistanceDisplay.UpdateData(carry, maxYardage, defColor);
		}
		else
		{
			mainDistanceDisplay.UpdateData(carry, maxYardage, defColor);
			secondaryDistanceDisplay.UpdateData(carry + roll, maxYardage, defColor);
		}
	}

	private void OnMainDistanceSettingChanged(bool isTotal)
	{
		isMainDistanceTotalDistance = isTotal;
		// Main becomes "TOTAL DISTANCE" or "CARRY DISTANCE", and secondary gets the other word
		// alone.
		mainDistanceDisplay.SetTitle((isTotal ? sTotal : sCarry) + " DISTANCE");
		secondaryDistanceDisplay.SetTitle(isTotal ? sCarry : sTotal);
		siblingNumericDisplay.OnMainDistanceSettingChanged(isTotal);

		// The average dial follows the same total-or-carry choice.
		UpdateAvg(isTotal);
	}

	private void UpdateAvg(bool switchToTotal)
	{
		isAvgTotalDisplay = switchToTotal;
		SetDisplayForAvg();
	}

	public void UpdateCurrentAvg()
	{
		// Refreshes the average dial, then re-selects the flight and re-animates only ball speed
		// and club speed before updating the sibling.
		SetDisplayForAvg();
		// The selected shot, which previous and next change without animating.
		mostRecentFlight = CFlightDataStorage.instance.GetFlightData(_selectedShot - 1);
		if (mostRecentFlight != null)
		{
			var speed = UnitsConverter.Instance.GetSpeed(mostRecentFlight.totalSpeedMPH);
			ballSpeed.AnimateData(speed, SpeedMaxCap, defColor);
			if (_clubDataCoroutine != null) StopCoroutine(_clubDataCoroutine);
			_clubDataCoroutine = StartCoroutine(AnimateClubData());
		}
		siblingNumericDisplay.UpdateCurrentAvg();
	}

	public void SetOfflineLabel()
	{
		if (offline != null && mostRecentFlight != null)
		{
			var offlineDistance = UnitsConverter.Instance.GetDistance(mostRecentFlight.offline);
            // Shows the magnitude whatever the side, against a range of 500, where the other
            // offline calls use OfflineMaxCap.
            offline.UpdateData(Mathf.Abs(offlineDistance), 500, defColor);
		}
	}

	public void DrawLines()
	{
		lineGraphManager.DrawLines(_selectedShot);
	}

	public void ResetDials(bool resetAvglDisplays)
	{
		// After zeroing, the averages may be re-cached and shown without the counter (false).
		// AnimateData then sets the request flag and animates the average to the live value.
		ResetDials();

		if (resetAvglDisplays)
		{
			lastKnownGoodAvgDistance = CFlightDataStorage.instance.GetAVGTotalDistance();
			lastKnownGoodAvgCarry = CFlightDataStorage.instance.GetAVGTotalCarry();
			SetDisplayForAvg(false);
		} 

		AnimateData();
	}

	public void ResetDialsAfterReplay()
	{
		ResetDials();

		AnimateData();

		// FixedUpdate writes distance only during a shot and only from the newest flight, so after
		// a replay the distance dials are set here for the selected shot.
		UpdateDistanceDisplay(CFlightDataStorage.instance.GetFlightData(_selectedShot - 1));
	}

	public void ResetDials()
	{
		// Clears the new-session flag and the animation request, then zeroes every dial, including
		// the average total; the hidden avgCarry dial is not touched. The selection is kept and
		// the counter refreshed.
		_isNewSession = false;
		animationIsRequested = false;
		backSpin.Reset();
		totalSpin.Reset();
		launchAngle.Reset();
		ballSpeed.Reset();
		clubSpeed.Reset();
		sideAngle.Reset();
		sideSpin.Reset();
		spinAxis.Reset();
		offline.Reset();
		_shotHeight.Reset();
		_shotDescentAngle.Reset();
		mainDistanceDisplay.Reset();
		secondaryDistanceDisplay.Reset();
		avgTotalDisplay.Reset();

		// The line graph is touched only once SetPanels has given offline a panel.
		if (offline != null)
		{
			lineGraphManager.DisableAllLines();
			lineGraphManager.ResetReplayCurve();
		}

		UpdateShotNumber();
	}

	private bool _isNewSession = false;
	public void NewSession()
	{
		// ResetDials(true) animates with the old selection, and the selection is reset to 0 only
		// afterwards. _isNewSession must be set after that call because ResetDials clears it. It
		// stays set, making FixedUpdate show zero distance during shots, until the next
		// ResetDials.
		siblingNumericDisplay.NewSession();
		ResetDials(true);
		lineGraphManager.DeleteLines();
		ToggleReplayShot(false);
		ToggleDeleteShot(false);
		_clubDataView.UpdateView();
		_isNewSession = true;
		_selectedShot = 0;
		UpdateShotNumber();
	}

	public void ForceDistanceDisplayZero(bool force)
	{
		totalDistanceVisualReset = force;
	}
	public void SetPanels ()
	{

		// Practice-style modes use this view's own practice panels and hide the leaderboard view.
		// Leaderboard modes hide the practice panels and take offline and main distance from the
		// leaderboard view. Any other game type leaves both references as they were.
		switch (CGameManager.instance.currentGameType)
		{
				
			case CGameManager.GAME_RULES_TYPE.Practice:
			case CGameManager.GAME_RULES_TYPE.SkillsAssessment:
			case CGameManager.GAME_RULES_TYPE.BagMapping:
			case CGameManager.GAME_RULES_TYPE.WedgeMatrix:

				_leaderboardMenuView.SetAllActive(false);
				foreach(GameObject go in practicePanels)
				{
					go.SetActive(true);
				}
				offline = practiceOffline;
				mainDistanceDisplay = practiceTotalYds;
				break;
			
			case CGameManager.GAME_RULES_TYPE.LongDrive:
			case CGameManager.GAME_RULES_TYPE.ClosestToPin:
			case CGameManager.GAME_RULES_TYPE.Bullseye:
				foreach(GameObject go in practicePanels)
				{
					go.SetActive(false);
				}
				_leaderboardMenuView.SetButtonsActive(true);
				_leaderboardMenuView.SetDistancePanelsActive(false);
				offline = _leaderboardMenuView.GetOfflineDistanceNumericData();
				mainDistanceDisplay = _leaderboardMenuView.GetTotalDistanceNumericData();

				break;
		}
		mostRecentFlight = CFlightDataStorage.instance.GetMostRecentFlight();
		// Every dial starts at zero with its title, range and unit; the speed units follow the
		// converter's current setting.
		backSpin.Initialize(0, SpinMaxCap, "BACK SPIN", "RPM");
		launchAngle.Initialize(0, launchAngleEuler, "LAUNCH ANGLE", "DEG");
		ballSpeed.Initialize(0, SpeedMaxCap, "BALL SPEED", UnitsConverter.CurrentSpeedUnits);
		clubSpeed.Initialize(0, SpeedMaxCap, "CLUB SPEED", UnitsConverter.CurrentSpeedUnits);
		sideAngle.Initialize(0, sideAngleEuler, "SIDE ANGLE", "DEG", true);
		sideSpin.Initialize(0, SpinMaxCap, "SIDE SPIN", "RPM", true);
		spinAxis.Initialize(0, 360, "SPIN AXIS", "DEG", true);
		totalSpin.Initialize(0, SpinMaxCap, "TOTAL SPIN", "RPM");
		// The distance titles follow the main-distance setting, matching
		// OnMainDistanceSettingChanged.
		mainDistanceDisplay.Initialize(0, maxYardage, (isMainDistanceTotalDistance ? sTotal : sCarry) + " DISTANCE", "");
		secondaryDistanceDisplay.Initialize(0, maxYardage, isMainDistanceTotalDistance ? sCarry : sTotal, "");
		avgTotal.Initialize(0, maxYardage, sAvgTotal, "");
		avgCarry.Initialize(0, maxYardage, sAvgCarry, "");
		SetDisplayForAvg();
		offline.Initialize(0, OfflineMaxCap, UnitsConverter.Instance.GetUnits("OFFLINE (yd)"), "");
		_shotHeight.Initialize(0, HeightMaxCap, "", "");
		_shotDescentAngle.Initialize(0, launchAngleEuler, "", "");
		// The counter shows "0 / 0" here, though _selectedShot itself is not changed.
		_shotNumber.text = string.Format(ShotNumberTemplate, 0, 0);
	}

	public void ToggleAverageDisplay()
	{
		// Flips the choice and refreshes at once; SetAvgTotalDisplay below only stores it for the
		// next refresh.
		isAvgTotalDisplay = !isAvgTotalDisplay;
		SetDisplayForAvg();
	}

	public void SetAvgTotalDisplay(bool isTotalActive)
	{
		isAvgTotalDisplay = isTotalActive;
	}

	private void SetDisplayForAvg()
	{
		SetDisplayForAvg(true);
	}

	private void SetDisplayForAvg(bool allowRequestedAnimation)
	{
		// Both this view and the sibling always show avgTotal and hide avgCarry; one dial carries
		// both averages by swapping its title.
		avgTotal.gameObject.SetActive(true);
		siblingNumericDisplay.avgTotalDisplay.gameObject.SetActive(true);
		avgCarry.gameObject.SetActive(false);
		siblingNumericDisplay.avgCarryDisplay.gameObject.SetActive(false);
		siblingNumericDisplay.SetAvgTotalDisplay(isAvgTotalDisplay);
		avgTotal.SetTitle(isAvgTotalDisplay ? sAvgTotal : sAvgCarry);
		// Counts up to the live stored average only when allowed and requested; otherwise it jumps
		// to the cached value.
		if(allowRequestedAnimation && animationIsRequested)
		{
			avgTotal.AnimateData(isAvgTotalDisplay ? CFlightDataStorage.instance.GetAVGTotalDistance() : CFlightDataStorage.instance.GetAVGTotalCarry(), 
				maxYardage, 
				defColor);
		}
		else
		{
			// use basic update animation instad of counter when the displayed value is going to remain unchanged.
			avgTotal.UpdateData(isAvgTotalDisplay ? lastKnownGoodAvgDistance : lastKnownGoodAvgCarry, maxYardage, defColor);
		}
	
	}

	public void ReplayShot()
	{
		CGameManager.instance.RequestShotReplay();
	}

	public void DeleteSelectedShot()
	{
		// With no selection the lookup gives no flight, and DeleteShot ignores null.
		var flightData = CFlightDataStorage.instance.GetFlightData(_selectedShot - 1);
		DeleteShot(flightData);
	}

	public void DeleteShot(TFlightData flightData)
	{
		if (flightData == null) return;
		CFlightDataStorage.instance.DeleteFlight(flightData);
		ResetDisplayAfterDeleteShot();
	}

	public void DeleteCountOfShots(int count)
	{
		var allFlightData = CFlightDataStorage.instance.GetFlights();
		// The count is clamped to the number of flights: with 5 flights, a count of 3 deletes
		// indices 2, 1, 0, and a count of 10 deletes all five. A count of zero or less deletes
		// nothing, but the display is still reset. Counting down means the indices still to visit
		// stay valid should the returned list shrink.
		var numberToDelete = count >= allFlightData.Count ? allFlightData.Count : count;
		for(int i = numberToDelete - 1; i >= 0; i-- )
		{
			CFlightDataStorage.instance.DeleteFlight(allFlightData[i]);
		}
		ResetDisplayAfterDeleteShot();
	}

	public void ResetDisplayAfterDeleteShot()
	{
		// Both displays are reset and redrawn with the old selection first. The selection is then
		// clamped into the new range, and the dials, counter, tracer and lines are refreshed. For
		// example, with 4 shots and shot 4 selected, deleting it leaves 3 and the selection
		// becomes 3; with none left it becomes 0.
		ResetDials(true);
		siblingNumericDisplay.ResetDials(true);
		_clubDataView.UpdateView();

		DrawLines();
		siblingNumericDisplay.DrawLines();
		// The sibling's and club view's delete buttons are always hidden; this view's button is
		// hidden only when no shots remain.
		siblingNumericDisplay.ToggleDeleteShot(false);
		_clubDataView.ToggleDeleteShotButton(false);

		if (CFlightDataStorage.instance.ShotsCount == 0) ToggleDeleteShot(false);

		var minimumValue = CFlightDataStorage.instance.ShotsCount <= 0 ? 0 : 1;
		_selectedShot = Mathf.Clamp(_selectedShot, minimumValue, CFlightDataStorage.instance.ShotsCount);
		UpdateShotNumber();
		UpdateShotDials();
		CGameManager.instance.UiHolder.TracerManager.UpdateSelection(_selectedShot);
		DrawLines();
	}

	public void BlockButtonsDuringShot(bool block)
	{
		// Only previous and next are affected; replay and delete are driven elsewhere.
		var interactable = !block;
		_prevShotButton.interactable = interactable;
		_nextShotButton.interactable = interactable;
	}

	private void OnBallSpinSettingChanged(bool isSpinAxis)
	{
		ToggleSpinAxis(isSpinAxis);
		siblingNumericDisplay.OnBallSpinSettingChanged(isSpinAxis);
	}

	private void ToggleSpinAxis(bool spinAxisOn)
	{
		// Spin-axis mode shows spin axis and total spin; otherwise back spin and side spin are
		// shown. All four dials are re-animated from the selected shot, so whichever pair is now
		// visible carries its values.
		spinAxis.gameObject.SetActive(spinAxisOn);
		totalSpin.gameObject.SetActive(spinAxisOn);
		
		backSpin.gameObject.SetActive(!spinAxisOn);
		sideSpin.gameObject.SetActive(!spinAxisOn);
		var flightData = CFlightDataStorage.instance.GetFlightData(_selectedShot - 1);
		if(flightData != null)
		{
			backSpin.AnimateData(flightData.backSpin, SpinMaxCap, defColor);
			sideSpin.AnimateData(flightData.sideSpin, 5000, defColor, 200f, true);
			spinAxis.AnimateData(flightData.spinAxis, 360, defColor, 3f, true);
			totalSpin.AnimateData(flightData.totalSpin, SpinMaxCap, defColor);
		}
	}

	private void OnShotEnded()
	{
		_isUpdateDistancePanel = false;
	}

	private void OnShotStarted()
	{
		// A replay keeps the current selection; otherwise the selection jumps to the position
		// given by the current shot count, and the counter and tracer follow it.
		_isUpdateDistancePanel = true;
		if (CGameManager.instance.IsReplay) return;
		_selectedShot = CFlightDataStorage.instance.ShotsCount;
		UpdateShotNumber();
		CGameManager.instance.UiHolder.TracerManager.UpdateSelection(_selectedShot);
	}

	private void UpdateShotNumber()
	{
		_shotNumber.text = string.Format(ShotNumberTemplate, _selectedShot, CFlightDataStorage.instance.ShotsCount);
	}

	private void OnNextShotButtonClick()
	{
		var minimumValue = CFlightDataStorage.instance.ShotsCount <= 0 ? 0 : 1;
		// The += inside Clamp changes the field before clamping, and the result is assigned back.
		// With 5 shots and shot 5 selected, next gives 6, which is clamped back to 5. With no
		// shots the range is 0..0.
		_selectedShot = Mathf.Clamp(_selectedShot += 1, minimumValue, CFlightDataStorage.instance.ShotsCount);
		UpdateShotNumber();
		UpdateShotDials();
		CGameManager.instance.UiHolder.TracerManager.UpdateSelection(_selectedShot);
		DrawLines();
	}

	private void OnPrevShotButtonClick()
	{
		var minimumValue = CFlightDataStorage.instance.ShotsCount <= 0 ? 0 : 1;
		// With shots stored, going back from 1 gives 0, which is clamped back to 1.
		_selectedShot = Mathf.Clamp(_selectedShot -= 1, minimumValue, CFlightDataStorage.instance.ShotsCount);
		UpdateShotNumber();
		UpdateShotDials();
		CGameManager.instance.UiHolder.TracerManager.UpdateSelection(_selectedShot);
		DrawLines();
	}

	private void UpdateShotDials()
	{
		// Jumps every dial with UpdateData instead of counting up, and changes nothing when the
		// index holds no flight. Club speed follows the same third-party rule as AnimateClubData
		// but without waiting on a SkyPro read.
		var flightData = CFlightDataStorage.instance.GetFlightData(_selectedShot - 1);

		if (flightData != null)
		{
			backSpin.UpdateData(flightData.backSpin, SpinMaxCap, defColor);

			launchAngle.UpdateData(flightData.launchAngle, launchAngleEuler, defColor);
			ballSpeed.UpdateData(UnitsConverter.Instance.GetSpeed(flightData.totalSpeedMPH), SpeedMaxCap, defColor);
			sideAngle.UpdateData(flightData.side, sideAngleEuler, defColor, 1.5f, true);
			sideSpin.UpdateData(flightData.sideSpin, 5000, defColor, 200f, true);
			spinAxis.UpdateData(flightData.spinAxis, 360, defColor, 3f, true);
			totalSpin.UpdateData(flightData.totalSpin, SpinMaxCap, defColor);

			var offlineDistance = UnitsConverter.Instance.GetDistance(flightData.offline);
			offline.UpdateData(offlineDistance, OfflineMaxCap, defColor);
			var height = UnitsConverter.Instance.GetDistance(flightData.maxHeight);
			_shotHeight.UpdateData(height, HeightMaxCap, defColor);
			_shotDescentAngle.UpdateData(flightData.descentAngle, launchAngleEuler, defColor);
			Color32 partnerColor = ClubData3pSettings.GetTextColorByPartnerId(flightData.partnerId3p);
			float speed = UnitsConverter.Instance.GetSpeed(flightData.clubHeadSpeed3p ?? flightData.clubSpeed);
			clubSpeed.UpdateData(speed, SpeedMaxCap, flightData.clubHeadSpeed3p == null ? defColor : partnerColor);
			UpdateDistanceDisplay(flightData);
		}
		
	}

	public void ToggleDeleteShot(bool isActive)
	{
		deleteShotButton.gameObject.SetActive(isActive);
	}

	public void ToggleReplayShot(bool isActive)
	{
		replayShotButton.gameObject.SetActive(isActive);
	}

	private void OnSpinAxisToggleButtonClick()
	{
		// Writes the inverted spin-axis option to GameSettings instead of toggling the dials here.
		CGameManager.instance.UiHolder.GameSettings.SetSpinAxisOption(!CGameManager.instance.UiHolder.GameSettings.IsSpinAxisActive);
	}
}
