using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The flights of the current session, oldest first. The averages are in the user's distance units.
/// </summary>
public class CFlightDataStorage : MonoBehaviour
{
    public static CFlightDataStorage instance;

    private readonly List<TFlightData> _flights = new List<TFlightData>();

    public event Action<TFlightData> OnFlightWasDeleted;

    public int ShotsCount => _flights.Count;

    /// <summary>True when the newest flight is valid and its flight data complete.</summary>
    public bool IsLastFlightOk
    {
        get
        {
            var last = GetMostRecentFlight();
            return last != null && last.isValid && last.IsFlightDataComplete;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void AddFlight(TFlightData flightData)
    {
        _flights.Add(flightData);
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
        if (_flights.Remove(flightData))
            OnFlightWasDeleted?.Invoke(flightData);
    }

    public void DeleteFlight(float timeOfHit)
    {
        var flightData = _flights.Find(f => f.timeOfHit == timeOfHit);
        if (flightData != null)
            DeleteFlight(flightData);
    }

    public void ClearAllData()
    {
        _flights.Clear();
    }

    /// <summary>Carry and roll rounded apart and added, as the dials show a total.</summary>
    public float GetAVGTotalDistance()
    {
        return _flights.Count == 0 ? 0f : (float)_flights.Average(f =>
            Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(f.carry)) + Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(f.roll)));
    }

    public float GetAVGTotalCarry()
    {
        return _flights.Count == 0 ? 0f : (float)_flights.Average(f => UnitsConverter.Instance.GetDistance(f.carry));
    }
}
