using System;
using UnityEngine;

/// <summary>
/// Tells whether the internet can be reached.
/// </summary>
public class NetworkInternetVerification : MonoBehaviour
{
    public enum NET_STATES
    {
        VERIFIED_ONLINE
    }

    public static NetworkInternetVerification instance;

    private void Awake()
    {
        instance = this;
    }

    public NET_STATES VerifyInternetAvailability()
    {
        throw new NotImplementedException("[account]");
    }
}
