using System;
using UnityEngine;

/// <summary>
/// The club catalogue: ids, names, types, lofts, icons, tracer colours and optimal launch ranges.
/// </summary>
public static class Club
{
    public const string UNDEFINED = "UNDEFINED";

    public enum ClubIconType
    {
        Undefined
    }

    /// <summary>Optimal launch angle, backspin and landing angle for a club at a ball speed.</summary>
    public class OptimalShotRanges
    {
        public float MinLaunch;
        public float MaxLaunch;
        public float MinBackspin;
        public float MaxBackspin;
        public float MinLanding;
        public float MaxLanding;
    }

    public static string GetClubIDFromName(string clubName)
    {
        throw new NotImplementedException("[range]");
    }

    public static string GetClubNameFromID(string clubId)
    {
        throw new NotImplementedException("[range]");
    }

    public static string GetTypeFromID(string clubId)
    {
        throw new NotImplementedException("[range]");
    }

    public static float GetClubLoftFromID(string clubId)
    {
        throw new NotImplementedException("[range]");
    }

    public static ClubIconType GetIconType(string clubName)
    {
        throw new NotImplementedException("[range]");
    }

    public static string GetClubHighresSpriteName(string clubName)
    {
        throw new NotImplementedException("[range]");
    }

    public static Color GetClubColorByIndex(int index)
    {
        throw new NotImplementedException("[range]");
    }

    public static int GetAdaptedColorIndex(int index)
    {
        throw new NotImplementedException("[range]");
    }

    public static OptimalShotRanges GetClubOptimalShotRanges(string clubId, float ballSpeedMph)
    {
        throw new NotImplementedException("[range]");
    }
}
