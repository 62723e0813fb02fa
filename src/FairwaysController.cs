/*
 * Runs the fairways practice mode. FairwaysSettings turns a field type into a width and a tilt
 * angle. FairwaysController pushes those values to the field view and the offline panel view, then
 * judges each landed ball and records the result. Setup must run first to fetch the views.
 * ApplySettings turns the mode on and hides the centerline, remembering its previous state.
 * BallEndedFlight only acts while the mode is on. ShutDown turns the mode off and restores the
 * remembered centerline state.
 */
using UnityEngine;

public struct FairwaysSettings
{
    public PracticeAreaFieldType FieldType;
    public float Distance;

    /// <summary>
    /// Width in yards by difficulty: easy 65, medium 40, hard 20. Any other value falls back to 65.
    /// </summary>
    public float Width {
        get
        {
            switch (FieldType)
            {
                case PracticeAreaFieldType.Easy1:
                case PracticeAreaFieldType.Easy2:
                case PracticeAreaFieldType.Easy3:
                    return 65;

                case PracticeAreaFieldType.Med1:
                case PracticeAreaFieldType.Med2:
                case PracticeAreaFieldType.Med3:
                    return 40;

                case PracticeAreaFieldType.Hard1:
                case PracticeAreaFieldType.Hard2:
                case PracticeAreaFieldType.Hard3:
                    return 20;

                default:
                    return 65;
            }
        }
    }

    /// <summary>
    /// Variant 1 of every difficulty tilts by -30, variant 3 by +30, and everything else, including
    /// variant 2, is 0.
    /// </summary>
    public static float GetAngle(PracticeAreaFieldType field)
    {
        switch (field)
        {
            case PracticeAreaFieldType.Easy1:
            case PracticeAreaFieldType.Med1:
            case PracticeAreaFieldType.Hard1:
                return -30;

            case PracticeAreaFieldType.Easy3:
            case PracticeAreaFieldType.Med3:
            case PracticeAreaFieldType.Hard3:
                return 30;

            default:
                return 0;
        }
    }

    public float Angle {
        get
        {
            return GetAngle(FieldType);
        }
    }
}

public class FairwaysController
{
    public const string GameModeName = "FAIRWAYS";

    private FairwaysSettingsView _settingsView;
    private FairwaysOfflineView _offlinePanelTargetView;
    private HitMissView _hitMissView;
    private GolfFieldFairwaysView _golfFieldFairways;
    private GreensDetectService _detectService;
    private FairwaysSettings _settings;
    /// <summary>
    /// This flag gates BallEndedFlight. It is set only by ApplySettings and cleared by Setup and
    /// ShutDown.
    /// </summary>
    private bool _isFairwayTurnedOn = false;
    private bool _savedCenterlineSetting;

    private IPracticeAreaController _mainController;

    public PracticeAreaFieldType FieldType {
        get { return _settings.FieldType; }
    }

    public float Distance {
        get { return _settings.Distance; }
    }

    public void Setup(IPracticeAreaController mainController)
    {
        _mainController = mainController;
        // Offline panel target view
        _offlinePanelTargetView = CGameManager.instance.UiHolder.FairwaysOfflineView;

        // Status of hit or miss
        _hitMissView = CGameManager.instance.UiHolder.HitMissView;

        // grass offline field
        _golfFieldFairways = CGameManager.instance.UiHolder.FairwaysFieldView;

        // settings view
        _settingsView = CGameManager.instance.UiHolder.FairwaysSettingsView;
        _settingsView.Setup(mainController);

        // Initially disable target
        _isFairwayTurnedOn = false;
    }

    public void BallEndedFlight(Transform ballTrans)
    {
        if (_isFairwayTurnedOn)
        {
			// The detect service is looked up lazily and cached. If none exists in the scene, the
			// search repeats on each landing and no hit or miss is shown.
			if (_detectService == null)
				_detectService = (GreensDetectService)Object.FindObjectOfType(typeof(GreensDetectService));

			if(_detectService != null)
			{
				// The hit test uses the ball's world position at the moment the flight ends.
				bool hit = _detectService.CheckIsHit(ballTrans.position);
	
				if (hit)
					_hitMissView.ShowHit();
	
				else
					_hitMissView.ShowMiss();

				// Replays and guests leave stored results alone. Otherwise the activity's last shot gets 1
				// for a hit and 0 for a miss, is marked dirty, and is saved through the controller
				// and the database.
				if (!CGameManager.instance.IsReplay && LoginManager.IsUserLoggedIn)
				{
					Data.Shot lastShot = SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();
					lastShot.ChallengeScoreDetail = hit ? 1 : 0;
					lastShot.IsDirty = true;
                    _mainController.SaveShotData(lastShot);

                    DatabaseManager.Update(lastShot);
				}
			}
		}
    }

    public bool IsTurnedOn
    {
        get { return _isFairwayTurnedOn; }
    }

    /// <summary>
    /// Restores the centerline state saved by ApplySettings. If ApplySettings never ran, the saved
    /// state is false.
    /// </summary>
    public void ShutDown()
    {
        _isFairwayTurnedOn = false;
        _golfFieldFairways.ShowFairways(false);
        _offlinePanelTargetView.Show(false);

        CGameManager.instance.UiHolder.GameSettings.EnableCenterline(true, _savedCenterlineSetting);
    }

    public void ApplySettings(FairwaysSettings settings)
	{
        // The second argument to AppLog.Log is passed as true.
        AppLog.Log($"Fairway, applied settings, field: {settings.FieldType} distance: {settings.Distance}", true);
		_isFairwayTurnedOn = true;
		_settings = settings;

        _hitMissView.HideAll();

        // The field view receives metres. Yards are converted with 0.9144, so a 65-yard width
        // becomes 59.436 m. The angle is passed as is.
        _golfFieldFairways.SetDogTargetParams(settings.Width * 0.9144f, settings.Distance * 0.9144f, _settings.Angle);
        // The offline panel receives the same width and distance, converted by UnitsConverter into
        // the user's display units.
        _offlinePanelTargetView.SetDogTargetParams(UnitsConverter.Instance.GetDistance(settings.Width), UnitsConverter.Instance.GetDistance(settings.Distance), _settings.Angle);

        _golfFieldFairways.ShowFairways(true);
        _offlinePanelTargetView.Show(true);

        // The current state is saved before the centerline is disabled, so ShutDown can restore
        // it. Calling ApplySettings twice in a row saves the already-changed state.
        _savedCenterlineSetting = CGameManager.instance.UiHolder.GameSettings.IsCenterlineEnabled;
        CGameManager.instance.UiHolder.GameSettings.EnableCenterline(false, _savedCenterlineSetting);
	}
}
