/// <summary>
/// Raises ClearCallback once, invoking each subscribed handler in turn.
/// </summary>
public static class MonoSingletonUtility
{
    public static event EventDelegate.Callback ClearCallback;

    public static void ClearSingletons()
    {
        // Does nothing when no handler has subscribed.
        ClearCallback?.Invoke();
    }
}
