/*
 * Drives the fairways settings panel. Three complexity tabs each hold three field toggles,
 * alongside a distance slider and a performance tab. Show restores the last selected tab and field
 * from PlayerPrefs. Apply and GetSettings both read the toggles and store the selection back. They
 * then build a FairwaysSettings whose distance is always in yards; Apply also hands it to the
 * controller. Setup must give the panel its controller before Apply or the performance tab is
 * used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Globalization;

public class FairwaysSettingsView : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs keys that keep the chosen distance, complexity tab and field between sessions.
	/// </summary>
	private const string DistanceKey = "FairwaysDistanceSettings";
    private const string FieldComplexityKey = "FairwaysFieldComplexitySettings";
    private const string SelectedFieldKey = "FairwaysSelectedFieldSettings";

	[SerializeField]
	private PracticeAreaSettingsView _practiceArea;

    [Header("Top Toggles")]
    [SerializeField]
    private Toggle _settingsToggle;
    [SerializeField]
    private Toggle _performanceToggle;

    [Header("Field Complexity Toggles")]
    [SerializeField]
    private Toggle _easyTabToggle;
    [SerializeField]
    private Toggle _mediumTabToggle;
    [SerializeField]
    private Toggle _hardTabToggle;

    [Header("Easy Toggles")]
    [SerializeField]
    private Toggle _easy1Toggle;
    [SerializeField]
    private Toggle _easy2Toggle;
    [SerializeField]
    private Toggle _easy3Toggle;

    [Header("Medium Toggles")]
    [SerializeField]
    private Toggle _med1Toggle;
    [SerializeField]
    private Toggle _med2Toggle;
    [SerializeField]
    private Toggle _med3Toggle;

    [Header("Hard Toggles")]
    [SerializeField]
    private Toggle _hard1Toggle;
    [SerializeField]
    private Toggle _hard2Toggle;
    [SerializeField]
    private Toggle _hard3Toggle;

    [Header("Distance Slider")]
    [SerializeField]
    private DistanceSlider distanceSlider;

    [Header("Performance View")]
    [SerializeField]
    private GameObject _performanceContent;
    [SerializeField]
    private GameObject _settingsContent;

    [Header("Dialog")]
    [SerializeField]
	private GameObject _dialog;

	private IPracticeAreaController _controller;

	public void Setup(IPracticeAreaController controller)
	{
		_controller = controller;
	}

	public void Show()
	{
		gameObject.SetActive(true);
        // The settings tab is switched on and its content shown before the saved field is loaded.
        // That load sets toggles, which the slider visibility check then reads.
        _settingsToggle.isOn = true;
        _settingsContent.SetActive(true);
        LoadLastUsedField();
        UpdateDistanceSliderVisiblity();
    }

    public void UpdateDistanceSliderVisiblity()
    {
        // The slider is visible only when variant 1 or 3 is selected, the tilted fields per
        // FairwaysSettings.GetAngle. Any variant 2 field hides it.
        distanceSlider.transform.parent.gameObject.SetActive(_easyTabToggle.isOn && (_easy1Toggle.isOn || _easy3Toggle.isOn) || (_mediumTabToggle.isOn && (_med1Toggle.isOn || _med3Toggle.isOn)) || (_hardTabToggle.isOn && (_hard1Toggle.isOn || _hard3Toggle.isOn)));
    }

	private void LoadLastUsedField()
	{
		var complexity = FieldComplexity.Easy;
		var fieldType = PracticeAreaFieldType.Easy1;
		try
        {
			// Enum.Parse throws ArgumentException for a stored string that is not a member name.
			// The catch sets the tab from whatever was parsed so far, which is Easy if the field
			// failed first, and then rethrows as a plain Exception.
			fieldType = (PracticeAreaFieldType)Enum.Parse(typeof(PracticeAreaFieldType), PlayerPrefs.GetString(SelectedFieldKey, PracticeAreaFieldType.Easy1.ToString()));
            complexity = (FieldComplexity)Enum.Parse(typeof(FieldComplexity), PlayerPrefs.GetString(FieldComplexityKey, FieldComplexity.Easy.ToString()));
            // The slider is set to 200 on every load. The value stored under DistanceKey is not
            // read here.
            distanceSlider.value = 200;
        } 
		catch (ArgumentException)
        {
            ChangeComplexityTooglesState(complexity);
            throw new Exception("Target Greens, field loaded incorrectly from PlayerPrefs");
        }
        // The tab is switched on before the field toggle inside it.
        ChangeComplexityTooglesState(complexity);

        switch (fieldType)
		{

			case PracticeAreaFieldType.Easy1:
                _easy1Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Easy2:
                _easy2Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Easy3:
                _easy3Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Med1:
                _med1Toggle.isOn = true;
                break;

			case PracticeAreaFieldType.Med2:
                _med2Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Med3:
                _med3Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Hard1:
                _hard1Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Hard2:
                _hard2Toggle.isOn = true;
				break;

			case PracticeAreaFieldType.Hard3:
                _hard3Toggle.isOn = true;
				break;
		}
	}

    /// <summary>
    /// Any complexity other than the three listed leaves all tabs unchanged.
    /// </summary>
    private void ChangeComplexityTooglesState(FieldComplexity compexity)
    {
        switch (compexity)
        {
            case FieldComplexity.Easy:
                _easyTabToggle.isOn = true;
                break;
            case FieldComplexity.Medium:
                _mediumTabToggle.isOn = true;
                break;
            case FieldComplexity.Hard:
                _hardTabToggle.isOn = true;
                break;
        }
    }

    public void Hide()
	{
		gameObject.SetActive(false);
        _settingsContent.SetActive(false);
        _performanceContent.SetActive(false);
    }

	/// <summary>
	/// GetSettings does what Apply does, including saving to PlayerPrefs, but returns the settings
	/// instead of passing them to the controller.
	/// </summary>
	public FairwaysSettings GetSettings()
    {
        var currentComplexity = GetCurrentComplexity();
        var currentFieldType = GetCurrentFieldType();
        var distance = distanceSlider.value;

        PlayerPrefs.SetFloat(DistanceKey, distance);
        PlayerPrefs.SetString(FieldComplexityKey, currentComplexity.ToString());
        PlayerPrefs.SetString(SelectedFieldKey, currentFieldType.ToString());

        return new FairwaysSettings()
        {
            FieldType = currentFieldType,
            Distance = !UnitsConverter.Instance.IsMetricsEnabled ? distance : UnitsConverter.Instance.ConvertToYards(distance)
        };
    }

    public void Apply()
	{
        var currentComplexity = GetCurrentComplexity();
        var currentFieldType = GetCurrentFieldType();
        var distance = distanceSlider.value;

        // This stores the raw slider value, in whichever units the slider shows, not the yard
        // value built below.
        PlayerPrefs.SetFloat(DistanceKey, distance);
        PlayerPrefs.SetString(FieldComplexityKey, currentComplexity.ToString());
        PlayerPrefs.SetString(SelectedFieldKey, currentFieldType.ToString());

        var settings = new FairwaysSettings ()
        {
            FieldType = currentFieldType,
            Distance = !UnitsConverter.Instance.IsMetricsEnabled ? distance : UnitsConverter.Instance.ConvertToYards(distance)
	    };

		_controller.ApplyFairwaysSettings(settings);
	}

	public void BackClicked()
	{
		_practiceArea.BackButtonClick();
	}

    private PracticeAreaFieldType GetCurrentFieldType()
    {
        if (_easyTabToggle.isOn)
        {
            // The first toggle that is on wins. When neither variant 1 nor 2 is on, the result is
            // variant 3.
            return _easy1Toggle.isOn ? PracticeAreaFieldType.Easy1 : _easy2Toggle.isOn ? PracticeAreaFieldType.Easy2 : PracticeAreaFieldType.Easy3;
        }
        else if (_mediumTabToggle.isOn)
        {
            return _med1Toggle.isOn ? PracticeAreaFieldType.Med1 : _med2Toggle.isOn ? PracticeAreaFieldType.Med2 : PracticeAreaFieldType.Med3;
        }
        else if (_hardTabToggle.isOn)
        {
            return _hard1Toggle.isOn ? PracticeAreaFieldType.Hard1 : _hard2Toggle.isOn ? PracticeAreaFieldType.Hard2 : PracticeAreaFieldType.Hard3;
        }

        // Reached only when no tab is on.
        return PracticeAreaFieldType.Easy1;
    }

    private FieldComplexity GetCurrentComplexity()
    {
        // When neither the easy nor the medium tab is on, the result is Hard. With no tab on, this
        // returns Hard while GetCurrentFieldType returns Easy1.
        return _easyTabToggle.isOn ? FieldComplexity.Easy : _mediumTabToggle.isOn ? FieldComplexity.Medium : FieldComplexity.Hard;
    }

    public void SettingsClicked()
    {
        if (_settingsToggle.isOn)
        {
            SetSettingsActive(true);
        }
    }

    public void PerformanceClicked()
    {
        if (_performanceToggle.isOn)
        {
            // Guests can switch the toggle on, but the content does not change and no performance
            // data is fetched.
            if(!LoginManager.IsUserLoggedIn)
            {
                return;
            }
            UpdatePerformance();
            SetSettingsActive(false);
        }
    }

    private void SetSettingsActive(bool status)
    {
        _settingsContent.SetActive(status);
        _performanceContent.gameObject.SetActive(!status);
    }

    private void UpdatePerformance()
    {
        var performance = _controller.GetPerfomanceList();
        PerformanceView performanceView = _performanceContent.GetComponent<PerformanceView>();
        // The title's weekday and month names are formatted with the en-US culture whatever the
        // device's locale.
        performanceView.UpdatePerformance(performance, $"PRACTICE: {DateTime.Now.ToString("dddd, MMM dd", CultureInfo.CreateSpecificCulture("en-US"))}");
    }
}
