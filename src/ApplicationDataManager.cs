using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The application's stored user preferences.
/// </summary>
public class ApplicationDataManager : MonoBehaviour
{
    /// <summary>The player's hand, kept in PlayerPrefs under the key that the registration reads.</summary>
    private const string LeftyKey = "OfflineModeIsLefty";

    public static ApplicationDataManager instance;

    private void Awake()
    {
        instance = this;
    }

    public bool GetPlayerHandednessIsLefty()
    {
        return PlayerPrefsX.GetBool(LeftyKey);
    }

    public void SetUserDataFromRegistration(string email, bool isLeftHanded)
    {
        PlayerPrefsX.SetBool(LeftyKey, isLeftHanded);
    }

    /// <summary>
    /// One tracer colour per club, the history's group key (the club name, or the club type when shots have no name),
    /// in the order the clubs were first hit: the club's swings of every length share it.
    /// </summary>
    public void AssignTracerColorsToTFlightData(ref List<TFlightData> flights, bool isSwingLessLab)
    {
        var clubs = new List<string>();
        foreach (var flight in flights)
        {
            var club = isSwingLessLab ? flight.clubName : flight.clubTypeID;
            if (!clubs.Contains(club))
                clubs.Add(club);
            flight.flightColor = Club.GetClubColorByIndex(clubs.IndexOf(club));
        }
    }
}
