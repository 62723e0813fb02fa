using System;

/// <summary>
/// A countdown of game time, ticked by its owner.
/// </summary>
public class CKitchenTimer
{
    public enum COUNTER_STATE
    {
        COUNTING,
        DONE
    }

    private float _timeToWait;

    public bool isDone;

    public CKitchenTimer(float timeToWait)
    {
        _timeToWait = timeToWait;
    }

    public COUNTER_STATE CurrentState { get; private set; }

    public void OverideTimerToWaitValue(float timeToWait)
    {
        _timeToWait = timeToWait;
    }

    public void UpdateDeltaTime()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void Reset()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void DoOnce()
    {
        throw new NotImplementedException("[challenge]");
    }
}
