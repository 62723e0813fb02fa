using System;

/// <summary>
/// Converts the launch monitor's yards and mph into the units the user chose, and names those units.
/// </summary>
public class UnitsConverter
{
    private const float YardToMeter = 0.9144f;
    private const float MphToKph = 1.609344f;

    public static UnitsConverter Instance { get; } = new UnitsConverter();

    public static string CurrentDistanceUnitsShort
    {
        get { throw new NotImplementedException("[range]"); }
    }

    public static string CurrentDistanceUnitsLong
    {
        get { throw new NotImplementedException("[range]"); }
    }

    public static string CurrentSpeedUnits
    {
        get { throw new NotImplementedException("[range]"); }
    }

    public event Action OnUnitsChanged;

    public bool IsMetricsEnabled { get; private set; }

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

    public string GetUnits(string template)
    {
        throw new NotImplementedException("[range]");
    }
}
