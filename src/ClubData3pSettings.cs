using System;
using UnityEngine;

/// <summary>
/// Which club-data partners are active, and the text colour each partner's values are shown in.
/// </summary>
public static class ClubData3pSettings
{
    public static bool IsSkyProActive { get; set; }
    public static bool IsIgorsActive { get; set; }

    /// <summary>White when no partner gave the values.</summary>
    public static Color32 GetTextColorByPartnerId(string partnerId)
    {
        if (string.IsNullOrEmpty(partnerId))
            return Color.white;
        throw new NotImplementedException("[clubs]");
    }
}
