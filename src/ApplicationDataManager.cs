using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The application's stored user preferences.
/// </summary>
public class ApplicationDataManager : MonoBehaviour
{
    public static ApplicationDataManager instance;

    private void Awake()
    {
        instance = this;
    }

    public bool GetPlayerHandednessIsLefty()
    {
        throw new NotImplementedException("[account]");
    }

    public void SetUserDataFromRegistration(string email, bool isLeftHanded)
    {
        throw new NotImplementedException("[account]");
    }

    public void AssignTracerColorsToTFlightData(ref List<TFlightData> flights, bool isSwingLessLab)
    {
        throw new NotImplementedException("[account]");
    }
}
