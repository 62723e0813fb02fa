using System;
using UnityEngine;

/// <summary>
/// Plain record for one stored score entry.
/// </summary>
public class ScoreListObject
{
    /// <summary>
    /// Identifier of the activity the score belongs to.
    /// </summary>
    public int esnActivityId;   //ESN activity ID of the score
    public DateTime date;
    public float highScore;
    public float distanceToPin;
    public bool scoreRecorded;
}
