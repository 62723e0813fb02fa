using System;
using UnityEngine;

/// <summary>
/// Draws the ball tracers of the last shots and highlights the selected one.
/// </summary>
public class TracerManager : MonoBehaviour
{
    public enum TRACER_AMOUNT
    {
        NONE,
        ONE
    }

    public int TracersAmount { get; private set; }

    public void ChangeTracerDisplay(TRACER_AMOUNT amount)
    {
        throw new NotImplementedException("[range]");
    }

    public void CalulateMinMaxDisplayedTracers(int tracersAmount, int count, ref int min, ref int max)
    {
        throw new NotImplementedException("[range]");
    }

    public void UpdateSelection(int selectedShot)
    {
        throw new NotImplementedException("[range]");
    }

    public void DestroyLastAmount(int amount)
    {
        throw new NotImplementedException("[range]");
    }
}
