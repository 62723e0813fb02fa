using UnityEngine;

/// <summary>
/// The pin's parts: flag, green, target rings and yard markers. The pin shows either its flag or its yard markers.
/// </summary>
public class PinManager : MonoBehaviour
{
    public GameObject pinAndFlag;
    public GameObject theGreen;
    public GameObject targetRings;
    public GameObject yardMarkers;

    public void SetToggleToPin()
    {
        pinAndFlag.SetActive(true);
        yardMarkers.SetActive(false);
    }

    public void SetToggleToMarkers()
    {
        pinAndFlag.SetActive(false);
        yardMarkers.SetActive(true);
    }
}
