using System;
using UnityEngine;

/// <summary>
/// The practice greens: places the chosen green target and scores each shot on it.
/// </summary>
public class PracticeGreensController
{
    public bool IsTurnedOn { get; private set; }
    public PracticeAreaFieldType FieldType { get; private set; }
    public float Distance { get; private set; }

    public void Setup(IPracticeAreaController mainController)
    {
        throw new NotImplementedException("[practice]");
    }

    public void ApplySettings(PracticeGreenSettings settings)
    {
        throw new NotImplementedException("[practice]");
    }

    public void BallEndedFlight(Transform ballTrans)
    {
        throw new NotImplementedException("[practice]");
    }

    public void ShutDown()
    {
        throw new NotImplementedException("[practice]");
    }
}
