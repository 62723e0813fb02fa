/*
 * Validates the single email field of a password-reset form and shows or clears its error styling.
 * CheckErrors first clears any earlier error state, then marks the field and writes a message to
 * the shared error label when the address is blank or rejected by Validator.EmailIsValid. Its
 * return value is true when there is an error. ResetScreen uses the same clearing step and also
 * empties the input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Password reset screen
/// </summary>
public class ForgotPasswordScreen1 : MonoBehaviour
{
    /// <summary>
    /// Text that CheckErrors puts in the shared error label; ShowError is public, so other text can
    /// replace it.
    /// </summary>
    private const string WrongEmailErrorText = "Please enter a valid email address";

    /// <summary>
    /// The email user fills in to reset password
    /// </summary>
    public InputField ResetPasswordEmail;

    [SerializeField]
    private GameObject _resetPasswordError;

    [SerializeField]
    private Text _resetPasswordCaption;

    [SerializeField]
    private Text _resetPasswordText;

    [SerializeField]
    private Text _errorLabel;

    /// <summary>
    /// Check errors
    /// </summary>
    public bool CheckErrors()
    {
        // Clears highlighting left by an earlier call, so an address that is valid now leaves no
        // red state behind.
        DisableErrors();

        // An entry such as "   " trims to empty and fails here without reaching the validator; any
        // other text goes to Validator.EmailIsValid untrimmed.
        if (string.IsNullOrEmpty(ResetPasswordEmail.text.Trim()) || !Validator.EmailIsValid(ResetPasswordEmail.text))
        {
            _resetPasswordError.SetActive(true);
            _resetPasswordError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
            _resetPasswordCaption.color                                                = RegistrationView.ErrorTextColor;
            _resetPasswordText.color                                                   = RegistrationView.ErrorTextColor;
            ShowError(WrongEmailErrorText);
            // True means the email was rejected.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reset screen
    /// </summary>
    public void ResetScreen()
    {
        DisableErrors();
        ClearInputs();
    }

    /// <summary>
    /// Show error
    /// </summary>
    public void ShowError(string error)
    {
        _errorLabel.gameObject.SetActive(true);
        _errorLabel.text = error;
    }

    private void DisableErrors()
    {
        _resetPasswordError.SetActive(false);
        _resetPasswordCaption.color = RegistrationView.NormalTextColor;
        _resetPasswordText.color    = RegistrationView.NormalTextColor;
        _errorLabel.gameObject.SetActive(false);
    }

    private void ClearInputs()
    {
        ResetPasswordEmail.text = string.Empty;
    }
}
