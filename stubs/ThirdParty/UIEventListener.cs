// Stand-in for the NGUI-style UIEventListener: a component that carries a parameter for a click handler.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public object parameter;

    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go) => go.AddMissingComponent<UIEventListener>();
}
