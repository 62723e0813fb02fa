using UnityEngine;

/// <summary>
/// The loading panel shown over the menu.
/// </summary>
public class LoadingPanelUi : MonoBehaviour
{
}
