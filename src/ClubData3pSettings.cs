using UnityEngine;

/// <summary>
/// Which club-data partners are active, and the text colour each partner's values are shown in.
/// </summary>
public static class ClubData3pSettings
{
    private const string SkyProPartnerId = "SKYPRO";
    private static readonly Color32 SkyProTextColor = new Color32(0, 162, 232, 255);

    public static bool IsSkyProActive { get; set; }
    public static bool IsIgorsActive { get; set; }

    /// <summary>White when no known partner gave the values.</summary>
    public static Color32 GetTextColorByPartnerId(string partnerId)
    {
        return partnerId == SkyProPartnerId ? SkyProTextColor : (Color32)Color.white;
    }
}
