/*
 * Holds a green's centre position and radius as plain data.
 */
using UnityEngine;

public class SimulationGreen
{
    public Vector3 Origin;
    public float Radius;
    public SimulationGreen(Vector3 origin, float radius)
    {
        Origin = origin;
        Radius = radius;
    }
}
