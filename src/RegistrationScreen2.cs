/*
 * Handles the address form. At Start it loads two JSON resources into dictionaries whose keys
 * become the Country and State dropdown options. The two change handlers cache the selected labels
 * with "\r" removed, and the CountryValue and StateValue properties expose those cached labels.
 * When the cached country is "United States", the zip and state fields are shown, enabled and
 * required. For any other country they are hidden and locked, and the cached state is cleared.
 * CheckErrors reads only the cached labels, not the dropdowns, so its result depends on those
 * handlers having run for the current selection. Address2 is optional and never checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class RegistrationScreen2 : MonoBehaviour
{
    /// <summary>
    /// Address line1
    /// </summary>
    public InputField Address1;

    /// <summary>
    /// Address line2 (optional)
    /// </summary>
    public InputField Address2;

    /// <summary>
    /// User`s city
    /// </summary>
    public InputField City;

    /// <summary>
    /// User`s country
    /// </summary>
    public Dropdown Country;

    /// <summary>
    /// User`s state 
    /// </summary>
    public Dropdown State;

    /// <summary>
    /// User`s postal code
    /// </summary> 
    public InputField Zip;

    /// <summary>
    /// Error objects tinted with the fill color when their check fails.
    /// </summary>
    [SerializeField]
    private GameObject Address1Error;

    [SerializeField]
    private GameObject CityError;

    [SerializeField]
    private GameObject CountryError;

    [SerializeField]
    private GameObject StateError;

    [SerializeField]
    private GameObject ZipError;

    [SerializeField]
    private GameObject StateDisabled;

    [SerializeField]
    private GameObject ZipDisabled;

    /// <summary>
    /// Labels that CheckErrors recolors; CountryValueChange also shows or hides the zip and state
    /// pairs.
    /// </summary>
    [SerializeField]
    private Text AddressTextError;

    [SerializeField]
    private Text AddressCaptionError;

    [SerializeField]
    private Text CityTextError;

    [SerializeField]
    private Text CityCaptionError;

    [SerializeField]
    private Text CountryTextError;

    [SerializeField]
    private Text CountryCaptionError;

    [SerializeField]
    private Text StateTextError;

    [SerializeField]
    private Text StateCaptionError;

    [SerializeField]
    private Text ZipTextError;

    [SerializeField]
    private Text ZipCaptionError;

    /// <summary>
    /// Countries to check zip-code and state access
    /// </summary>
    public Dictionary<string, string> CountryCodes;

    /// <summary>
    /// States for Zip-Code checking 
    /// </summary>
    public Dictionary<string, string> StateCodes;

    /// <summary>
    /// Cached labels with "\r" removed. They are empty until a handler runs, and the state label is
    /// emptied again whenever a country other than the United States is chosen.
    /// </summary>
    private string _currentCountryValue = string.Empty;
    private string _currentStateValue = string.Empty;
    public string CountryValue
    {
        get
        {
            return _currentCountryValue;
        }
    }
    public string StateValue
    {
        get
        {
            return _currentStateValue;
        }
    }

    private void Start()
    {
        // The configs must load before the options are built; if a resource is missing, its
        // dictionary is left empty.
        ReadConfigs();
        Country.options.Clear();
        Country.options.AddRange(CountryCodes.Keys.Select(country => new Dropdown.OptionData(country)));
        Country.value = 0;
        // The handler is called directly so that the cached country and the zip/state enablement
        // match option 0 from the start.
        CountryValueChange(Country.value);
        State.options.Clear();
        State.options.AddRange(StateCodes.Keys.Select(state => new Dropdown.OptionData(state)));
        State.value = 0;
        // Caches the state again from the rebuilt options, replacing any value CountryValueChange
        // read while the State options still held their earlier entries.
        StateValueChange(State.value);
    }

    /// <summary>
    /// Check errors
    /// </summary>
    public bool CheckErrors()
    {
        DisableErrors();

        // Collects every failure so each invalid field is marked in a single pass.
        bool hasError = false;

        if (string.IsNullOrEmpty(Address1.text.Trim()))
        {
            Address1Error.SetActive(true);
            Address1Error.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            AddressTextError.color    = RegistrationView.ErrorTextColor;
            AddressCaptionError.color = RegistrationView.ErrorTextColor;

            hasError = true;
        }

        if (string.IsNullOrEmpty(City.text.Trim()))
        {
            CityError.SetActive(true);
            CityError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            CityTextError.color    = RegistrationView.ErrorTextColor;
            CityCaptionError.color = RegistrationView.ErrorTextColor;

            hasError = true;
        }

        // A country counts as unselected only when the selected label is exactly the placeholder
        // "Tap to Select".
        if (_currentCountryValue =="Tap to Select")
        {
            _currentCountryValue = _currentCountryValue.Replace("\r", "");

            CountryError.SetActive(true);
            CountryError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            CountryTextError.color    = RegistrationView.ErrorTextColor;
            CountryCaptionError.color = RegistrationView.ErrorTextColor;

            hasError = true;
        }

        // Zip and state are required only for the United States; other countries skip both, which
        // matches their locked fields.
        if (_currentCountryValue == "United States")
        {
            // Only emptiness is checked here; the zip's format is not.
            if (Zip.text.Trim() == string.Empty)
            {
                ZipError.SetActive(true);
                ZipError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
                ZipTextError.color    = RegistrationView.ErrorTextColor;
                ZipCaptionError.color = RegistrationView.ErrorTextColor;

                hasError = true;
            }

            // Fails on a blank cached state or on the placeholder, for example when the first
            // state option "Tap to Select" is still selected.
            if (string.IsNullOrEmpty(_currentStateValue.Trim()) || _currentStateValue == "Tap to Select")
            {
                StateError.SetActive(true);
                StateError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
                StateTextError.color    = RegistrationView.ErrorTextColor;
                StateCaptionError.color = RegistrationView.ErrorTextColor;

                hasError = true;
            }
        }

        return hasError;
    }

    /// <summary>
    /// Clear screen
    /// </summary>
    public void ClearScreen()
    {
        DisableErrors();
        ClearInput();
    }

    /// <summary>
    /// Disable errors
    /// </summary>
    public void DisableErrors()
    {
        // Only visibility and colors are reset. Label texts and the enablement set by
        // CountryValueChange stay as they are.
        Address1Error.SetActive(false);
        CityError.SetActive(false);
        CountryError.SetActive(false);
        StateError.SetActive(false);
        ZipError.SetActive(false);

        AddressTextError.color    = RegistrationView.NormalTextColor;
        AddressCaptionError.color = RegistrationView.NormalTextColor;
        CityTextError.color       = RegistrationView.NormalTextColor;
        CityCaptionError.color    = RegistrationView.NormalTextColor;
        CountryTextError.color    = RegistrationView.NormalTextColor;
        CountryCaptionError.color = RegistrationView.NormalTextColor;
        StateTextError.color      = RegistrationView.NormalTextColor;
        StateCaptionError.color   = RegistrationView.NormalTextColor;
        ZipTextError.color        = RegistrationView.NormalTextColor;
        ZipCaptionError.color     = RegistrationView.NormalTextColor;
    }

    private void ClearInput()
    {
        // Address2 is cleared together with the required fields.
        Address1.text = Address2.text = City.text = Zip.text = string.Empty;
        Country.value = 0;
        State.value   = 0;
    }

    public void CountryValueChange(int currentValue)
    {
        // Reads the option at the passed index and removes "\r", so a label such as "United
        // States\r" is cached as "United States".
        _currentCountryValue = Country.options[currentValue].text.Replace("\r", "");
        Debug.Log(Country.options[Country.value].text);
        // Compares the stripped name, as CheckErrors does.
        if (_currentCountryValue.Equals("United States"))
        {
            ZipTextError.gameObject.SetActive(true);
            ZipCaptionError.gameObject.SetActive(true);
            StateTextError.gameObject.SetActive(true);
            // Shows the current state selection in the state label when the field unlocks, and
            // caches it again, since another country dropped it.
            StateTextError.text = State.options[State.value].text;
            StateValueChange(State.value);
            StateCaptionError.gameObject.SetActive(true);
            // Turning off the InputField component as well as interactable blocks zip entry
            // entirely until the United States is chosen again.
            Zip.enabled    = true;
            Zip.interactable = true;
            State.interactable = true;
        }
        else
        {
            ZipTextError.gameObject.SetActive(false);
            ZipCaptionError.gameObject.SetActive(false);
            StateTextError.gameObject.SetActive(false);
            StateCaptionError.gameObject.SetActive(false);
            Zip.enabled        = false;
            // Clearing the cache makes StateValue empty for countries without a state.
            _currentStateValue = string.Empty;
            Zip.interactable = false;
            State.interactable = false;
        }
    }

    public void StateValueChange(int curValue)
    {
        // Uses the same "\r" stripping as the country label, so the placeholder comparison in
        // CheckErrors can match.
        _currentStateValue = State.options[curValue].text.Replace("\r", "");
    }

    private void ReadConfigs()
    {
        ReadCountryCodes();
        ReadStateCodes();
    }

    private void ReadCountryCodes()
    {
        // Resources.Load takes a path inside a Resources folder without a file extension and
        // returns null when nothing is found there.
        TextAsset config = Resources.Load<TextAsset>("Configs/CountryCodes");
        if (config==null)
        {
            AppLog.Log("Error. Config CountryCodes was not found!", true);
            // Falls back to an empty dictionary so that CountryCodes is not left null.
            CountryCodes = new Dictionary<string, string>();
        }
        else
        {
            var jsonData = new JSONObject(config.text);
            // Parses the JSON into a string-to-string map; only its keys are used here, as the
            // dropdown labels.
            CountryCodes = jsonData.ToDictionary();
        }
    }

    private void ReadStateCodes()
    {
        TextAsset config = Resources.Load<TextAsset>("Configs/StateCodes");
        if (config == null)
        {
            AppLog.Log("Error. Config StateCodes was not found!", true);
            // Same empty fallback for the state list.
            StateCodes  = new Dictionary<string, string>();
        }
        else
        {
            var jsonData = new JSONObject(config.text);
            StateCodes   = jsonData.ToDictionary();
        }
    }
}
