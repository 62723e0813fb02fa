using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Owns the selected club and the clubs picked for comparison, which the club selection popup chooses and its
/// button shows.
/// </summary>
public class ClubPopUpManager : MonoBehaviour
{
    private const int MaxCompareClubs = 5;

    [SerializeField] private ClubSelectionPopup _clubSelectionPopup;
    [SerializeField] private ClubSelectionButton _clubSelectionButton;

    public event Action OnClubWasChanged;

    /// <summary>The club the next shots are named after (the driver until another is chosen).</summary>
    public string CurrentClubName { get; private set; } = "Driver";

    public int ClubCompareIdx { get; private set; }
    public List<string> CompareClubNames { get; } = new List<string>();

    /// <summary>The clubs of this session's shots, in the order they were first hit.</summary>
    private IEnumerable<string> UsedClubs =>
        CFlightDataStorage.instance.GetFlights().Select(f => f.clubName).Distinct();

    private void Start()
    {
        _clubSelectionPopup.Init(this);
        _clubSelectionPopup.OnClubSelectedEvent += SetClub;
        _clubSelectionPopup.UpdateView();
        _clubSelectionButton.SetClub(CurrentClubName);
    }

    public void SetClub(string clubName)
    {
        if (clubName == CurrentClubName)
            return;
        CurrentClubName = clubName;
        _clubSelectionButton.SetClub(clubName);
        OnClubWasChanged?.Invoke();
    }

    public bool WasClubUsed(string clubName)
    {
        return UsedClubs.Contains(clubName);
    }

    /// <summary>Each club keeps the colour of its place among the clubs hit; one not hit yet gets the next.</summary>
    public int GetClubTracerColorIndex(string clubName)
    {
        var used = UsedClubs.ToList();
        int index = used.IndexOf(clubName);
        return index >= 0 ? index : used.Count;
    }

    /// <summary>
    /// Puts the club on the compare list and goes on with a new group of it, named as its compare toggle shows it
    /// ("7 Iron#2" for the second group of 7 irons).
    /// </summary>
    public void OnClubCompareButtonClick(string clubName)
    {
        if (ClubCompareIdx >= MaxCompareClubs)
            return;
        string club = clubName.Split('#')[0];
        CompareClubNames.Add(club);
        ClubCompareIdx++;
        SetClub($"{club}#{CompareClubNames.Count(c => c == club) + 1}");
    }
}
