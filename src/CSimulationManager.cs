using System;
using UnityEngine;

/// <summary>
/// Runs the ball's flight in the scene and tells where the simulation is.
/// </summary>
public class CSimulationManager : MonoBehaviour
{
    public static CSimulationManager instance;

    public bool ballLaunched;
    public bool ballHasLanded;
    public bool isSimulationComplete;

    private void Awake()
    {
        instance = this;
    }

    public void SetBallTracerHasColor(bool hasColor)
    {
        throw new NotImplementedException("[range]");
    }

    public void ResetScene()
    {
        throw new NotImplementedException("[range]");
    }

    public float CalculateDistanceYards(Vector3 from, Vector3 to)
    {
        throw new NotImplementedException("[range]");
    }
}
