using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flights of the current session, oldest first.
/// </summary>
public class CFlightDataStorage : MonoBehaviour
{
    public static CFlightDataStorage instance;

    private readonly List<TFlightData> _flights = new List<TFlightData>();

    public event Action<TFlightData> OnFlightWasDeleted;

    public int ShotsCount => _flights.Count;

    public bool IsLastFlightOk
    {
        get { throw new NotImplementedException("[range]"); }
    }

    private void Awake()
    {
        instance = this;
    }

    public List<TFlightData> GetFlights()
    {
        return _flights;
    }

    public TFlightData GetMostRecentFlight()
    {
        return _flights.Count > 0 ? _flights[_flights.Count - 1] : null;
    }

    public TFlightData GetFlightData(int index)
    {
        return index >= 0 && index < _flights.Count ? _flights[index] : null;
    }

    public void DeleteFlight(TFlightData flightData)
    {
        throw new NotImplementedException("[range]");
    }

    public void DeleteFlight(float timeOfHit)
    {
        throw new NotImplementedException("[range]");
    }

    public void ClearAllData()
    {
        throw new NotImplementedException("[range]");
    }

    public float GetAVGTotalDistance()
    {
        throw new NotImplementedException("[range]");
    }

    public float GetAVGTotalCarry()
    {
        throw new NotImplementedException("[range]");
    }
}
