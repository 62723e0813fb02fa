using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The practice greens' settings panel: one toggle per green (in field order) and the distance, applied through the
/// practice area's controller. The slider is in the user's units; the settings get yards.
/// </summary>
public class PracticeGreensSettingsView : MonoBehaviour
{
    [SerializeField] private PracticeAreaSettingsView _practiceArea;
    [SerializeField] private Toggle[] _fieldToggles;
    [SerializeField] private DistanceSlider _distanceSlider;

    private IPracticeAreaController _controller;

    public void Setup(IPracticeAreaController controller)
    {
        _controller = controller;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>The first green is taken when no toggle is on.</summary>
    public void Apply()
    {
        var distance = _distanceSlider.value;
        _controller.ApplyPracticeGreensSettings(new PracticeGreenSettings
        {
            FieldType = Mathf.Max(0, Array.FindIndex(_fieldToggles, t => t.isOn)).FromIndexToPracticeAreaField(),
            Distance = !UnitsConverter.Instance.IsMetricsEnabled ? distance : UnitsConverter.Instance.ConvertToYards(distance)
        });
    }

    public void BackClicked()
    {
        _practiceArea.BackButtonClick();
    }
}
