using System;
using UnityEngine;

/// <summary>
/// The line from the ball to the pin with its distance.
/// </summary>
public class DistanceLineManager : MonoBehaviour
{
    public void SetUp()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void SoftAttach(GameObject target, Vector3 offset)
    {
        throw new NotImplementedException("[challenge]");
    }

    public void ReAttach()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void Present()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void Hide()
    {
        throw new NotImplementedException("[challenge]");
    }
}
