using System;
using Converters;
using Data;

/// <summary>
/// Keeps the current session's activity and sub-activities and their shots in the database. Only a signed-in user
/// has a session: for a guest there is no activity and nothing is stored.
/// </summary>
public class SessionAndActivityManager
{
    public static SessionAndActivityManager Instance { get; } = new SessionAndActivityManager();

    private readonly ShotFlightDataConverter _converter = new ShotFlightDataConverter();
    private CGameManager _activityGame;
    private CFlightDataStorage _watchedStorage;
    private Activity _subActivity;
    private Shot _lastShot;

    public event Action OnShotWasDeleted;

    /// <summary>The session's main activity; null before the first one starts and for a guest.</summary>
    public Activity CurrentActivity { get; private set; }

    /// <summary>Ends the activity in progress and starts the game's main activity; null for a guest.</summary>
    public Activity StartActivity(CGameManager.GAME_RULES_TYPE gameType)
    {
        CloseActivity();
        if (!LoginManager.IsUserLoggedIn)
            return null;

        CurrentActivity = NewActivity(null);
        CurrentActivity.SetGameRulesType(gameType);
        DatabaseManager.InsertOrUpdate(CurrentActivity);
        _activityGame = CGameManager.instance;
        return CurrentActivity;
    }

    /// <summary>Ends the activity in progress: the next shot or sub-activity starts a new one.</summary>
    public void CloseActivity()
    {
        CloseSubActivity();
        CurrentActivity = null;
        _lastShot = null;
    }

    /// <summary>A sub-activity of the session's activity, which takes the next shots until it is closed; null for a
    /// guest. The caller sets its type and data, which are stored with its shots and when it closes.</summary>
    public Activity CreateSubActivity()
    {
        var parent = GetActivity();
        _subActivity = parent == null ? null : NewActivity(parent);
        return _subActivity;
    }

    public void CloseSubActivity()
    {
        if (_subActivity == null)
            return;

        _subActivity.EndTime = DateTime.Now;
        DatabaseManager.InsertOrUpdate(_subActivity);
        _subActivity = null;
    }

    /// <summary>
    /// Stores a received flight as a shot of the open sub-activity, or else of the session's activity (started for the
    /// current game when there is none in this scene). The flight's esnShotId becomes the shot's id. Null for a guest.
    /// </summary>
    public Shot AddShot(TFlightData flightData)
    {
        var activity = _subActivity ?? GetActivity();
        if (activity == null)
            return null;

        WatchDeletedFlights();
        var shot = DatabaseManager.Create<Shot>();
        flightData.esnShotId = shot.Id;
        _converter.Convert(flightData);
        shot.Activity = activity;
        shot.IsDirty = true;
        DatabaseManager.InsertOrUpdate(shot);

        for (var owner = activity; owner != null; owner = owner.Parent)
        {
            owner.EndTime = DateTime.Now;
            DatabaseManager.InsertOrUpdate(owner);
        }

        _lastShot = shot;
        return shot;
    }

    /// <summary>The shot stored last in this activity; null for a guest or before the first shot.</summary>
    public Shot GetLastShotFromCurrentActivity()
    {
        return _lastShot;
    }

    private Activity GetActivity()
    {
        if (CurrentActivity == null || _activityGame != CGameManager.instance)
            StartActivity(CGameManager.instance.currentGameType);
        return CurrentActivity;
    }

    private static Activity NewActivity(Activity parent)
    {
        var activity = DatabaseManager.Create<Activity>();
        activity.Parent = parent;
        activity.UserId = LoginManager.UserData.Id.ToString();
        activity.StartTime = activity.EndTime = DateTime.Now;
        activity.IsDirty = true;
        DatabaseManager.InsertOrUpdate(activity);
        return activity;
    }

    private void WatchDeletedFlights()
    {
        var storage = CFlightDataStorage.instance;
        if (ReferenceEquals(storage, _watchedStorage))
            return;

        if (!ReferenceEquals(_watchedStorage, null))
            _watchedStorage.OnFlightWasDeleted -= OnFlightWasDeleted;
        _watchedStorage = storage;
        if (!ReferenceEquals(storage, null))
            storage.OnFlightWasDeleted += OnFlightWasDeleted;
    }

    /// <summary>A deleted flight of a signed-in session marks its stored shot deleted.</summary>
    private void OnFlightWasDeleted(TFlightData flightData)
    {
        if (!LoginManager.IsUserLoggedIn)
            return;

        var shot = DataEntry.GetInstance<Shot>(flightData.esnShotId);
        shot.IsDeleted = true;
        shot.IsDirty = true;
        DatabaseManager.Update(shot);
        OnShotWasDeleted?.Invoke();
    }
}
