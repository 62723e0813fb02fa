using System;
using UnityEngine;

/// <summary>
/// Converts the launch monitor's yards and mph into the units the user chose, and names those units. The choice is
/// kept in PlayerPrefs.
/// </summary>
public class UnitsConverter
{
    private const float YardToMeter = 0.9144f;
    private const float MphToKph = 1.609344f;
    private const string MetricsKey = "IsMetricsEnabled";

    public static UnitsConverter Instance { get; } = new UnitsConverter();

    public static string CurrentDistanceUnitsShort => Instance.IsMetricsEnabled ? "m" : "yd";

    public static string CurrentDistanceUnitsLong => Instance.IsMetricsEnabled ? "meters" : "yards";

    public static string CurrentSpeedUnits => Instance.IsMetricsEnabled ? "KM/H" : "MPH";

    public event Action OnUnitsChanged;

    /// <summary>Setting it stores the choice and tells every listener when it changes.</summary>
    public bool IsMetricsEnabled
    {
        get { return PlayerPrefs.GetInt(MetricsKey, 0) == 1; }
        set
        {
            if (value == IsMetricsEnabled) return;
            PlayerPrefs.SetInt(MetricsKey, value ? 1 : 0);
            PlayerPrefs.Save();
            OnUnitsChanged?.Invoke();
        }
    }

    public float GetDistance(float yards)
    {
        return IsMetricsEnabled ? yards * YardToMeter : yards;
    }

    public float GetSpeed(float mph)
    {
        return IsMetricsEnabled ? mph * MphToKph : mph;
    }

    public float ConvertToYards(float meters)
    {
        return meters / YardToMeter;
    }

    /// <summary>A label written for yards, e.g. "OFFLINE (yd)", in the current distance units.</summary>
    public string GetUnits(string template)
    {
        return template.Replace("yd", CurrentDistanceUnitsShort);
    }
}
