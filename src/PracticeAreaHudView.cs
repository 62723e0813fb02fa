using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The practice area's in-game HUD: header, target and distance, shot statistics and the settings button. The lite
/// HUD shows the header and the button; the extended one adds the target and the statistics.
/// </summary>
public class PracticeAreaHudView : MonoBehaviour
{
    [SerializeField] private Text _header;
    [SerializeField] private GameObject _extendedContent;
    [SerializeField] private Text _targetName;
    [SerializeField] private Text _targetDistance;
    [SerializeField] private Text _shots;
    [SerializeField] private Text _hits;
    [SerializeField] private Text _misses;
    [SerializeField] private Text _accuracy;
    [SerializeField] private Image _settingsButton;
    [SerializeField] private Color _buttonColor = Color.white;
    [SerializeField] private Color _activeButtonColor = new Color(0.545f, 0.769f, 0f);

    private float _distanceYards;

    /// <summary>Empty statistics; the distance follows the units from now on.</summary>
    public void Setup()
    {
        UpdateStatistics(new PerformanceData());
        UnitsConverter.Instance.OnUnitsChanged -= ShowDistance;
        UnitsConverter.Instance.OnUnitsChanged += ShowDistance;
    }

    private void OnDestroy()
    {
        UnitsConverter.Instance.OnUnitsChanged -= ShowDistance;
    }

    public void ShowLite()
    {
        gameObject.SetActive(true);
        _extendedContent.SetActive(false);
        _settingsButton.color = _buttonColor;
    }

    public void ShowExtended()
    {
        gameObject.SetActive(true);
        _extendedContent.SetActive(true);
    }

    public void SetHeader(string header)
    {
        _header.text = header;
    }

    /// <summary>The distance is in yards; it shows in the user's units.</summary>
    public void UpdateTargetStatistics(string fieldName, float distance)
    {
        _targetName.text = fieldName;
        _distanceYards = distance;
        ShowDistance();
    }

    public void UpdateStatistics(PerformanceData performance)
    {
        _shots.text = performance.Shots.ToString();
        _hits.text = performance.Hits.ToString();
        _misses.text = performance.Misses.ToString();
        _accuracy.text = Mathf.RoundToInt(performance.Accuracy * 100f) + "%";
    }

    public void ChangeButtonColorToActive()
    {
        _settingsButton.color = _activeButtonColor;
    }

    private void ShowDistance()
    {
        _targetDistance.text = Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(_distanceYards)) + " " + UnitsConverter.CurrentDistanceUnitsShort;
    }
}
