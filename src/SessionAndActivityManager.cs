using System;
using Data;

/// <summary>
/// Keeps the current session's activity and sub-activities and their shots in the database.
/// </summary>
public class SessionAndActivityManager
{
    public static SessionAndActivityManager Instance { get; } = new SessionAndActivityManager();

    public event Action OnShotWasDeleted;

    public Activity CreateSubActivity()
    {
        throw new NotImplementedException("[data]");
    }

    public void CloseSubActivity()
    {
        throw new NotImplementedException("[data]");
    }

    public Shot GetLastShotFromCurrentActivity()
    {
        throw new NotImplementedException("[data]");
    }
}
