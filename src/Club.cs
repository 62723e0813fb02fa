using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The club catalogue: ids, names, types, lofts, icons, tracer colours and optimal launch ranges. The clubs and
/// their ranges are read from Resources/Configs.
/// </summary>
public static class Club
{
    public const string UNDEFINED = "UNDEFINED";

    public enum ClubIconType
    {
        Undefined,
        Driver,
        Wood,
        Hybrid,
        Iron,
        Wedge,
        Putter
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

    /// <summary>Tracer colours, light and dark in turn (even indices light, odd dark).</summary>
    private static readonly Color[] TracerColors =
    {
        new Color(0.545f, 0.769f, 0f), new Color(0f, 0.45f, 0.85f), new Color(1f, 0.85f, 0.1f),
        new Color(0.8f, 0.15f, 0.15f), new Color(0.4f, 0.9f, 1f), new Color(0.5f, 0.2f, 0.7f)
    };

    private static List<string[]> _clubs;
    private static List<string[]> _optimalRanges;

    private static List<string[]> Clubs => _clubs ?? (_clubs = ReadConfig("Configs/Clubs"));
    private static List<string[]> OptimalRanges => _optimalRanges ?? (_optimalRanges = ReadConfig("Configs/ClubOptimalRanges"));

    private static List<string[]> ReadConfig(string path)
    {
        return Resources.Load<TextAsset>(path).text.Split('\n').Select(line => line.Trim())
            .Where(line => line.Length > 0 && !line.StartsWith("#")).Select(line => line.Split(';')).ToList();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static string[] ById(string clubId)
    {
        return Clubs.FirstOrDefault(c => string.Equals(c[0], clubId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A compared club's group ("7 Iron#2") is that club.</summary>
    private static string[] ByName(string clubName)
    {
        clubName = clubName?.Split('#')[0];
        return Clubs.FirstOrDefault(c => string.Equals(c[1], clubName, StringComparison.OrdinalIgnoreCase));
    }

    public static string GetClubIDFromName(string clubName)
    {
        return ByName(clubName)?[0];
    }

    public static string GetClubNameFromID(string clubId)
    {
        return ById(clubId)?[1];
    }

    public static string GetTypeFromID(string clubId)
    {
        return ById(clubId)?[2];
    }

    public static float GetClubLoftFromID(string clubId)
    {
        var club = ById(clubId);
        return club != null ? Number(club[3]) : -1f;
    }

    public static ClubIconType GetIconType(string clubName)
    {
        string type = ByName(clubName)?[2];
        if (type == "Sand Wedge") return ClubIconType.Wedge;
        return Enum.TryParse(type, out ClubIconType iconType) ? iconType : ClubIconType.Undefined;
    }

    public static string GetClubHighresSpriteName(string clubName)
    {
        return (GetClubIDFromName(clubName) ?? UNDEFINED).ToLowerInvariant() + "_highres";
    }

    public static Color GetClubColorByIndex(int index)
    {
        return TracerColors[GetAdaptedColorIndex(index)];
    }

    /// <summary>Any index, wrapped onto the tracer colours.</summary>
    public static int GetAdaptedColorIndex(int index)
    {
        return (index % TracerColors.Length + TracerColors.Length) % TracerColors.Length;
    }

    /// <summary>Null when the catalogue has no range for this club at this ball speed.</summary>
    public static OptimalShotRanges GetClubOptimalShotRanges(string clubId, float ballSpeedMph)
    {
        var row = OptimalRanges.FirstOrDefault(r => string.Equals(r[0], clubId, StringComparison.OrdinalIgnoreCase)
                                                    && ballSpeedMph >= Number(r[1]) && ballSpeedMph < Number(r[2]));
        if (row == null) return null;
        return new OptimalShotRanges
        {
            MinLaunch = Number(row[3]), MaxLaunch = Number(row[4]),
            MinBackspin = Number(row[5]), MaxBackspin = Number(row[6]),
            MinLanding = Number(row[7]), MaxLanding = Number(row[8])
        };
    }
}
