using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skills assessment results of a past session.
/// </summary>
public class SkillAssessmentPerformanceView : MonoBehaviour
{
    public void Init(List<PerformanceData> performance)
    {
        throw new NotImplementedException("[history]");
    }

    public void Show(bool show)
    {
        throw new NotImplementedException("[history]");
    }
}
