using System;
using UnityEngine;

/// <summary>
/// The pin's parts: flag, green, target rings and yard markers.
/// </summary>
public class PinManager : MonoBehaviour
{
    public GameObject pinAndFlag;
    public GameObject theGreen;
    public GameObject targetRings;
    public GameObject yardMarkers;

    public void SetToggleToPin()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void SetToggleToMarkers()
    {
        throw new NotImplementedException("[challenge]");
    }
}
