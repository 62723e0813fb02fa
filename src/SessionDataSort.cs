/*
 * Holds one club label and swing type's session shots, a swatch colour and its own dispersion
 * data.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionDataSort
{
    public string clubLabel;
    public SwingTypes swingType;
    public Color32 swatchColor;
    public readonly HistoryDispersionData HistoryDispersionData = new HistoryDispersionData();
    public List<TFlightData> dataListTFlightData = new List<TFlightData>();

    public SessionDataSort(string clubLabel, Color32 shotColor, SwingTypes swingType)
    {
        // string.Copy makes a separate string instance and throws on a null label.
        this.clubLabel = string.Copy(clubLabel);
        swatchColor = shotColor;
        this.swingType = swingType;
    }
}
