using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the selected club and the clubs picked for comparison, and opens the club selection popup.
/// </summary>
public class ClubPopUpManager : MonoBehaviour
{
    public event Action OnClubWasChanged;

    /// <summary>The club the next shots are named after (the driver until another is chosen).</summary>
    public string CurrentClubName { get; private set; } = "Driver";

    public int ClubCompareIdx { get; private set; }
    public List<string> CompareClubNames { get; } = new List<string>();

    public void SetClub(string clubName)
    {
        throw new NotImplementedException("[clubs]");
    }

    public bool WasClubUsed(string clubName)
    {
        throw new NotImplementedException("[clubs]");
    }

    public int GetClubTracerColorIndex(string clubName)
    {
        throw new NotImplementedException("[clubs]");
    }

    public void OnClubCompareButtonClick(string clubName)
    {
        throw new NotImplementedException("[clubs]");
    }
}
