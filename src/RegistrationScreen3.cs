/*
 * Validates and resets the final registration screen: the username field, the password and its
 * retype, and the terms toggle. CheckErrors first clears every marker and then runs all checks, so
 * each failing field is flagged in one pass. A flagged field has its error object shown and its
 * images and captions tinted with the shared colors from RegistrationView. CheckErrors returns
 * true when anything failed. DisableErrors restores normal colors and hides the markers, and
 * ClearScreen also empties the inputs and unticks the terms.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Utilities;

public class RegistrationScreen3 : MonoBehaviour
{

	public Text EmailUsernameReg;
	public InputField RegistrationPassword;
	public InputField RegistrationPasswordRetype;
	public Toggle TOS;

	[SerializeField]
	private GameObject _usernameEmailError;
	[SerializeField]
	private GameObject _passwordError;
	[SerializeField]
	private GameObject _passwordRetypeError;
	[SerializeField]
	private GameObject _TOSError;

	[SerializeField]
	private Text _usernameErrorText;
	[SerializeField]
	private Text _usernameErrorCaption;
	[SerializeField]
	private Text _passwordErrorText;
	[SerializeField]
	private Text _passwordErrorCaption;
	[SerializeField]
	private Text _passwordRetypeErrorText;
	[SerializeField]
	private Text _passwordRetypeErrorCaption;

	public bool CheckErrors()
	{
		// Starts from a clean state so that markers from an earlier failed attempt do not linger
		// after the user corrects a field.
		DisableErrors();

		bool hasError = false;

		// An unticked terms toggle only shows its marker and tints its images; no caption text
		// color is changed for it.
		if (!TOS.isOn)
		{
			_TOSError.SetActive(true);
			_TOSError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
			hasError = true;
		}

		// The text is trimmed first, so a username made only of spaces counts as empty.
		if (string.IsNullOrEmpty(EmailUsernameReg.text.Trim()))
		{
			_usernameErrorCaption.color = RegistrationView.ErrorTextColor;
			_usernameEmailError.SetActive(true);
			_usernameEmailError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
			hasError = true;
		}

		// Any of three cases flags both password fields together: either field is empty, or the
		// two differ, such as "abc" against "abd". The password itself is compared untrimmed.
		if (string.IsNullOrEmpty(RegistrationPassword.text) || string.IsNullOrEmpty(RegistrationPasswordRetype.text) || RegistrationPassword.text != RegistrationPasswordRetype.text)
		{
			hasError = true;
			_passwordErrorText.color = RegistrationView.ErrorTextColor;
			_passwordErrorCaption.color = RegistrationView.ErrorTextColor;
			_passwordRetypeErrorText.color = RegistrationView.ErrorTextColor;
			_passwordRetypeErrorCaption.color = RegistrationView.ErrorTextColor;

			_passwordError.SetActive(true);
			_passwordError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);

			_passwordRetypeError.SetActive(true);
			_passwordRetypeError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
		}

		return hasError;
	}

	public void ClearScreen()
	{
		DisableErrors();
		ClearInput();
	}

	/// <summary>
	/// Sets every caption and error text back to the normal color, including the username error
	/// text, which CheckErrors never tints.
	/// </summary>
	public void DisableErrors()
	{
		_usernameEmailError.SetActive(false);
		_passwordError.SetActive(false);
		_passwordRetypeError.SetActive(false);
		_TOSError.SetActive(false);

		_usernameErrorText.color = RegistrationView.NormalTextColor;
		_usernameErrorCaption.color = RegistrationView.NormalTextColor;
		_passwordErrorText.color = RegistrationView.NormalTextColor;
		_passwordErrorCaption.color = RegistrationView.NormalTextColor;
		_passwordRetypeErrorText.color = RegistrationView.NormalTextColor;
		_passwordRetypeErrorCaption.color = RegistrationView.NormalTextColor;
	}

	/// <summary>
	/// Marks the username field the same way CheckErrors does for an empty one.
	/// </summary>
	public void SetEmailError(string errorMessage)
	{
		_usernameErrorCaption.color = RegistrationView.ErrorTextColor;
		_usernameEmailError.SetActive(true);
		_usernameEmailError.GetComponentsInChildren<Image>().ForEach(i => i.color = RegistrationView.ErrorFillColor);
	}

	private void ClearInput()
	{
		EmailUsernameReg.text = string.Empty;
		RegistrationPassword.text = string.Empty;
		RegistrationPasswordRetype.text = string.Empty;
		// Unticking the toggle means the terms must be accepted again on the next registration.
		TOS.isOn = false;
	}
}
