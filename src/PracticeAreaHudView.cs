using System;
using UnityEngine;

/// <summary>
/// The practice area's in-game HUD: header, target and distance, shot statistics and the settings button.
/// </summary>
public class PracticeAreaHudView : MonoBehaviour
{
    public void Setup()
    {
        throw new NotImplementedException("[practice]");
    }

    public void ShowLite()
    {
        throw new NotImplementedException("[practice]");
    }

    public void ShowExtended()
    {
        throw new NotImplementedException("[practice]");
    }

    public void SetHeader(string header)
    {
        throw new NotImplementedException("[practice]");
    }

    public void UpdateTargetStatistics(string fieldName, float distance)
    {
        throw new NotImplementedException("[practice]");
    }

    public void UpdateStatistics(PerformanceData performance)
    {
        throw new NotImplementedException("[practice]");
    }

    public void ChangeButtonColorToActive()
    {
        throw new NotImplementedException("[practice]");
    }
}
