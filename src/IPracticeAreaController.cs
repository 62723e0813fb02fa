/*
 * Declares what a practice-area controller offers its settings views and sub-controllers:
 * read-only state, two sub-activity events, calls that feed it shots and landed balls, and calls
 * that apply per-mode settings and report performance. It holds no implementation, so the order of
 * calls is left to each implementer.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// The practice area as its settings views and sub-controllers see it.
/// </summary>
public interface IPracticeAreaController
{
    PracticeAreaFieldType FieldType { get; }
    float Distance { get; }
    event Action OnNewSubActivityStartedEvent;
    event Action OnSubActivityFinishedEvent;
    void Setup();
    void BallEndedFlight(Transform ballTrans);
    void SaveShotData(Shot shotdata);
    bool IsTurnedOn { get; }
    bool IsPracticeGreensTurnedOn { get; }
    bool IsFairwaysTurnedOn { get; }
    void OnHideSettings();
    void ApplyPracticeGreensSettings(PracticeGreenSettings settings);
    void ApplyFairwaysSettings(FairwaysSettings settings);
    List<PerformanceData> GetPerfomanceList();
    void ShutDown();
}
