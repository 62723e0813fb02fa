/*
 * Holds four swing sliders and a club label that UpdateGraph fills in a single call.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WMClubGraph
{
    public Slider FullSwingSlider;
    public Slider ThreeQuartersSwingSlider;
    public Slider HalfSwingSlider;
    public Slider OneQuarterSwingSlider;

    public Text ClubName;

    /// <summary>
    /// Each value is assigned to its slider unchanged, and Unity clamps it to that slider's own
    /// minimum and maximum.
    /// </summary>
    public void UpdateGraph(float fullSwingVal, float threeQuarterSwingVal, float halfSwingVal, float oneQuarterSwingVal, string clubName)
    {
        FullSwingSlider.value = fullSwingVal;
        ThreeQuartersSwingSlider.value = threeQuarterSwingVal;
        HalfSwingSlider.value = halfSwingVal;
        OneQuarterSwingSlider.value = oneQuarterSwingVal;
        ClubName.text = clubName;
    }
}
