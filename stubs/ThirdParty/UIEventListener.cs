// Stand-in for the NGUI-style UIEventListener: a component that carries a parameter for a click handler.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public object parameter;
}
