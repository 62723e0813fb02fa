using System;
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

    public void AssignTracerColorsToTFlightData(ref List<TFlightData> flights, bool isSwingLessLab)
    {
        throw new NotImplementedException("[history]");
    }
}
