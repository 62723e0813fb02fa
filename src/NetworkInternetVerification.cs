using System;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Tells whether the internet can be reached: online when the account server answers.
/// </summary>
public class NetworkInternetVerification : MonoBehaviour
{
    public enum NET_STATES
    {
        VERIFIED_ONLINE,
        NOT_CONNECTED
    }

    public static NetworkInternetVerification instance;

    private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

    private void Awake()
    {
        instance = this;
    }

    public NET_STATES VerifyInternetAvailability()
    {
        try
        {
            // Any answer counts; only an unreachable server is offline.
            _client.GetAsync(WebService.BaseAddress).Result.Dispose();
            return NET_STATES.VERIFIED_ONLINE;
        }
        catch (Exception)
        {
            return NET_STATES.NOT_CONNECTED;
        }
    }
}
