/*
 * Serializable pairs linking a swing type to a UI text, grouped into one list per club.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WMSwingData
{
    public SwingTypes Type;
    public Text Value;
}

[System.Serializable]
public class WMClubSwingData
{
    public List<WMSwingData> Swings;
}
