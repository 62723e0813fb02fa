using UnityEngine;

/// <summary>
/// A row of the practice-area performance list.
/// </summary>
public interface IPerformaceItem
{
    GameObject GameObject { get; }
    void FillData(PerformanceData data);
}
