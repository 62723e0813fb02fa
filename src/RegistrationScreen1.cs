/*
 * Validates the personal-details form: a non-blank first and last name, an email that passes
 * Validator.EmailIsValid, one of the two gender toggles and one of the two hand toggles. Telephone
 * and the WhereFindUs dropdown are not checked. CheckErrors clears old error styling first and
 * then marks every failing field instead of stopping at the first one, returning true if any
 * failed. Error objects get their child Images tinted with RegistrationView's fill color and the
 * caption/text labels get its error text color. DisableErrors restores the labels, and ClearScreen
 * also wipes every input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Personal user information
/// </summary>
public class RegistrationScreen1 : MonoBehaviour
{
    /// <summary>
    /// First user name
    /// </summary>
    public InputField FirstName;

    /// <summary>
    /// Last user name
    /// </summary>
    public InputField LastName;

    /// <summary>
    /// User`s telephone
    /// </summary>
    public InputField Telephone;

    /// <summary>
    /// User`s email
    /// </summary>
    public InputField Email;

    /// <summary>
    /// Where User Find us
    /// </summary>
    public Dropdown WhereFindUs;

    /// <summary>
    /// User`s male
    /// </summary>
    public Toggle Male;

    /// <summary>
    /// User`s female
    /// </summary>
    public Toggle Female;

    /// <summary>
    /// Left hand
    /// </summary>
    public Toggle LeftHandToggle;

    /// <summary>
    /// Right hand
    /// </summary>
    public Toggle RightHandToggle;

    /// <summary>
    /// One error object per checked field or toggle group, shown only while that check fails.
    /// </summary>
    [SerializeField]
    private GameObject _fNameError;

    [SerializeField]
    private GameObject _lNameError;

    [SerializeField]
    private GameObject _emailError;

    [SerializeField]
    private GameObject _genderError;

    [SerializeField]
    private GameObject _handsError;

    /// <summary>
    /// Caption and text pairs that switch between the error and normal text colors; the gender and
    /// hand groups have none.
    /// </summary>
    [SerializeField]
    private Text _fNameCaption;

    [SerializeField]
    private Text _fNameText;

    [SerializeField]
    private Text _lNameCaption;

    [SerializeField]
    private Text _lNameText;

    [SerializeField]
    private Text _emailCaption;

    [SerializeField]
    private Text _emailText;

    /// <summary>
    /// Check errors
    /// </summary>
    public bool CheckErrors()
    {
        // Starts from a clean state, so fields fixed since the last call lose their highlight.
        DisableErrors();

        // Errors are collected rather than returned early, so one call flags every invalid field
        // at once.
        bool hasError = false;
        if (string.IsNullOrEmpty(FirstName.text.Trim()))
        {
            _fNameError.SetActive(true);
            _fNameError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            _fNameCaption.color = RegistrationView.ErrorTextColor;
            _fNameText.color    = RegistrationView.ErrorTextColor;

            hasError = true;
        }

        if (string.IsNullOrEmpty(LastName.text.Trim()))
        {
            _lNameError.SetActive(true);
            _lNameError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            _lNameCaption.color = RegistrationView.ErrorTextColor;
            _lNameText.color    = RegistrationView.ErrorTextColor;

            hasError = true;
        }

        // Same rule as the reset screen: whitespace-only input fails before the validator runs,
        // and other input goes to the validator untrimmed.
        if (string.IsNullOrEmpty(Email.text.Trim()) || !Validator.EmailIsValid(Email.text))
        {
            _emailCaption.color = RegistrationView.ErrorTextColor;
            _emailText.color    = RegistrationView.ErrorTextColor;
            _emailError.SetActive(true);
            _emailError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            hasError = true;
        }

        // Passes when at least one toggle is on; having both on is not rejected here.
        if (!Male.isOn && !Female.isOn)
        {
            _genderError.SetActive(true);
            _genderError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            hasError = true;
        }

        // Same either-toggle rule for the hand choice.
        if (!LeftHandToggle.isOn && !RightHandToggle.isOn)
        {
            _handsError.SetActive(true);
            _handsError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            hasError = true;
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
        // Only the error objects are hidden. Their Image tints stay as they were, and CheckErrors
        // sets the tint again each time it shows an object.
        _fNameError.SetActive(false);
        _lNameError.SetActive(false);
        _emailError.SetActive(false);
        _genderError.SetActive(false);
        _handsError.SetActive(false);

        _fNameCaption.color = RegistrationView.NormalTextColor;
        _fNameText.color    = RegistrationView.NormalTextColor;
        _lNameCaption.color = RegistrationView.NormalTextColor;
        _lNameText.color    = RegistrationView.NormalTextColor;
        _emailCaption.color = RegistrationView.NormalTextColor;
        _emailText.color    = RegistrationView.NormalTextColor;
    }

    private void ClearInput()
    {
        // The chained assignment empties all four text inputs, including Telephone, which is never
        // validated.
        Email.text        = Telephone.text = LastName.text = FirstName.text = string.Empty;
        // Returns the dropdown to its first option and leaves every toggle off, so an immediate
        // CheckErrors flags both groups.
        WhereFindUs.value = 0;
        Male.isOn         = false;
        Female.isOn       = false;
        LeftHandToggle.isOn = false;
        RightHandToggle.isOn = false;
    }
}
