// Stand-in for the NGUI-style AddMissingComponent extension: the component on the object, added if missing.
using UnityEngine;

public static class AddMissingComponentExtensions
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        var comp = go.GetComponent<T>();
        return comp != null ? comp : go.AddComponent<T>();
    }
}
