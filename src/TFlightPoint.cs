using UnityEngine;

/// <summary>
/// One point of a ball's flight, in metres: x to the side, y up, z downrange.
/// </summary>
public class TFlightPoint
{
    public Vector3 location;
}
