using UnityEngine;

/// <summary>
/// A countdown of game time, ticked by its owner: counting until the wait has passed, then done. isDone tells that it
/// is done until DoOnce takes the news or Reset starts it again.
/// </summary>
public class CKitchenTimer
{
    public enum COUNTER_STATE
    {
        COUNTING,
        DONE
    }

    private float _timeToWait;
    private float _elapsed;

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

    /// <summary>Adds this frame's time while counting.</summary>
    public void UpdateDeltaTime()
    {
        if (CurrentState == COUNTER_STATE.DONE) return;
        _elapsed += Time.deltaTime;
        if (_elapsed < _timeToWait) return;
        CurrentState = COUNTER_STATE.DONE;
        isDone = true;
    }

    public void Reset()
    {
        _elapsed = 0f;
        CurrentState = COUNTER_STATE.COUNTING;
        isDone = false;
    }

    /// <summary>The end of the count has been acted on: isDone turns false, the timer stays done.</summary>
    public void DoOnce()
    {
        isDone = false;
    }
}
