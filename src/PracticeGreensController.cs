using UnityEngine;

/// <summary>
/// The practice greens: places the chosen green target at the chosen distance from the tee and scores each shot on
/// it, as the fairways do.
/// </summary>
public class PracticeGreensController : ITargetHitResultReceiver
{
    public const string GameModeName = "PRACTICE GREENS";
    private const float YardToMeter = 0.9144f;

    private IPracticeAreaController _mainController;
    private HitMissView _hitMissView;
    private PracticeGreensTargetView[] _targetTemplates;
    private PracticeGreensTargetView _target;

    public bool IsTurnedOn { get; private set; }
    public PracticeAreaFieldType FieldType { get; private set; }
    public float Distance { get; private set; }

    /// <summary>Views and the nine green templates (in field order) come from the shared UI holder.</summary>
    public void Setup(IPracticeAreaController mainController)
    {
        _mainController = mainController;
        _hitMissView = CGameManager.instance.UiHolder.HitMissView;
        _targetTemplates = CGameManager.instance.UiHolder.PracticeGreensTargets;
        CGameManager.instance.UiHolder.PracticeGreensSettingsView.Setup(mainController);
        IsTurnedOn = false;
    }

    /// <summary>The distance is in yards, measured down the range from the tee.</summary>
    public void ApplySettings(PracticeGreenSettings settings)
    {
        AppLog.Log($"Practice greens, applied settings, field: {settings.FieldType} distance: {settings.Distance}", true);
        IsTurnedOn = true;
        FieldType = settings.FieldType;
        Distance = settings.Distance;
        _hitMissView.HideAll();

        RemoveTarget();
        var template = _targetTemplates[settings.FieldType.ToIndex()];
        _target = Object.Instantiate(template.gameObject, template.transform.parent).GetComponent<PracticeGreensTargetView>();
        _target.transform.position = new Vector3(TFlightData.TeePosition.x, template.transform.position.y, TFlightData.TeePosition.z + settings.Distance * YardToMeter);
        _target.gameObject.SetActive(true);
        _target.Init(this);
    }

    public void BallEndedFlight(Transform ballTrans)
    {
        if (IsTurnedOn)
            _target.CheckBall(ballTrans);
    }

    /// <summary>Shows the result; unless it is a replay or a guest's shot, the last stored shot gets 1 for a hit and 0
    /// for a miss and is saved through the controller and the database.</summary>
    public void SetBallHitResult(bool isHit)
    {
        if (isHit)
            _hitMissView.ShowHit();
        else
            _hitMissView.ShowMiss();

        if (CGameManager.instance.IsReplay || !LoginManager.IsUserLoggedIn)
            return;
        Data.Shot lastShot = SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();
        lastShot.ChallengeScoreDetail = isHit ? 1 : 0;
        lastShot.IsDirty = true;
        _mainController.SaveShotData(lastShot);
        DatabaseManager.Update(lastShot);
    }

    public void ShutDown()
    {
        IsTurnedOn = false;
        RemoveTarget();
    }

    private void RemoveTarget()
    {
        if (_target == null)
            return;
        _target.Remove();
        _target = null;
    }
}
