using UnityEngine;

/// <summary>
/// Base of a scene component that is used as the one instance of its type. Awake records the instance;
/// a destroyed instance counts as not initialized.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    [SerializeField]
    protected bool mDontDestroy = true;

    private static T _singleton;

    public static bool IsSingletonInitialized { get { return _singleton != null; } }

    public static T Singleton
    {
        get
        {
            if (_singleton == null)
                _singleton = FindObjectOfType<T>();
            return _singleton;
        }
    }

    public static T GetSingleton()
    {
        return Singleton;
    }

    public virtual void Awake()
    {
        _singleton = (T)this;
        MonoSingletonUtility.ClearCallback -= ClearSingleton;
        MonoSingletonUtility.ClearCallback += ClearSingleton;
    }

    private static void ClearSingleton()
    {
        _singleton = null;
    }
}
