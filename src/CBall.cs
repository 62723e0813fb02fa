using System;
using UnityEngine;

/// <summary>
/// A ball in the scene: its flight and the marker that shows whose ball it is.
/// </summary>
public class CBall : MonoBehaviour
{
    /// <summary>The ball's simulated flight.</summary>
    public class Trajectory
    {
        public Vector3 GetRestingPosition()
        {
            throw new NotImplementedException("[range]");
        }

        public bool IsMidFlight(float fraction)
        {
            throw new NotImplementedException("[range]");
        }
    }

    public Trajectory GetTrajectory()
    {
        throw new NotImplementedException("[range]");
    }

    public void SetupMarker(int playerTurn)
    {
        throw new NotImplementedException("[challenge]");
    }

    public void ShowMarker()
    {
        throw new NotImplementedException("[challenge]");
    }

    public void HideMarker()
    {
        throw new NotImplementedException("[challenge]");
    }
}
