using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the ball tracers of the last shots and highlights the selected one: a window of TracersAmount tracers that
/// holds the selected shot, the selected one in its flight colour, the others grey.
/// </summary>
public class TracerManager : MonoBehaviour
{
    public enum TRACER_AMOUNT
    {
        NONE,
        ONE
    }

    private const int DefaultTracersAmount = 10;

    private readonly List<KeyValuePair<TFlightData, LineRenderer>> _tracers = new List<KeyValuePair<TFlightData, LineRenderer>>();
    private int _selectedShot;
    private int _minShown;
    private int _maxShown = -1;

    public int TracersAmount { get; private set; } = DefaultTracersAmount;

    private void Start()
    {
        CFlightDataStorage.instance.OnFlightWasDeleted += OnFlightWasDeleted;
    }

    private void OnDestroy()
    {
        CFlightDataStorage.instance.OnFlightWasDeleted -= OnFlightWasDeleted;
    }

    /// <summary>The tracer of a shot that has landed, along its trajectory.</summary>
    public void AddTracer(TFlightData flightData)
    {
        var tracer = new GameObject("Tracer_" + flightData.esnShotId).AddComponent<LineRenderer>();
        tracer.transform.SetParent(transform, false);
        var points = flightData.GetFlightData();
        tracer.positionCount = points.Count;
        for (int i = 0; i < points.Count; i++)
            tracer.SetPosition(i, points[i].location);
        _tracers.Add(new KeyValuePair<TFlightData, LineRenderer>(flightData, tracer));
        Refresh();
    }

    public void ChangeTracerDisplay(TRACER_AMOUNT amount)
    {
        TracersAmount = amount == TRACER_AMOUNT.NONE ? 0 : 1;
        Refresh();
    }

    /// <summary>
    /// The window [min, max] of tracersAmount indices out of count that holds the selected shot, moved from where it
    /// was only as far as it must: stepping back from shot 10 of 10 with 3 tracers keeps 7..9 until shot 7 is left.
    /// </summary>
    public void CalulateMinMaxDisplayedTracers(int tracersAmount, int count, ref int min, ref int max)
    {
        if (count <= tracersAmount)
        {
            min = 0;
            max = count - 1;
            return;
        }
        int selected = Mathf.Clamp(_selectedShot - 1, 0, count - 1);
        if (selected < min)
            min = selected;
        else if (selected > min + tracersAmount - 1)
            min = selected - tracersAmount + 1;
        min = Mathf.Clamp(min, 0, count - tracersAmount);
        max = min + tracersAmount - 1;
    }

    /// <summary>selectedShot counts from 1; 0 selects none.</summary>
    public void UpdateSelection(int selectedShot)
    {
        _selectedShot = selectedShot;
        Refresh();
    }

    public void DestroyLastAmount(int amount)
    {
        for (int i = 0; i < amount && _tracers.Count > 0; i++)
            RemoveTracerAt(_tracers.Count - 1);
        Refresh();
    }

    private void OnFlightWasDeleted(TFlightData flightData)
    {
        int index = _tracers.FindIndex(t => t.Key == flightData);
        if (index >= 0)
            RemoveTracerAt(index);
        Refresh();
    }

    private void RemoveTracerAt(int index)
    {
        Destroy(_tracers[index].Value.gameObject);
        _tracers.RemoveAt(index);
    }

    private void Refresh()
    {
        if (TracersAmount > 0)
            CalulateMinMaxDisplayedTracers(TracersAmount, _tracers.Count, ref _minShown, ref _maxShown);
        else
            _maxShown = _minShown - 1;
        for (int i = 0; i < _tracers.Count; i++)
        {
            var tracer = _tracers[i].Value;
            var color = i == _selectedShot - 1 ? _tracers[i].Key.flightColor : Color.gray;
            tracer.startColor = color;
            tracer.endColor = color;
            tracer.gameObject.SetActive(i >= _minShown && i <= _maxShown);
        }
    }
}
