/*
 * Drives the account-registration and forgot-password panels. It keeps a list of panels to hide
 * between steps, plays Show and Hide animator states for the backdrop, and steps through the three
 * registration screens with an index into SCREEN_ORDER. A flow starts from a caller screen passed
 * to AccountRegistrationStart or ForgotPassWordStart. That caller is remembered so that
 * cancelling, finishing, or stepping back past the first screen can show it again. The last step
 * gathers fields from screens 1 to 3 into a parameter dictionary for LoginManager.CreateAccount
 * and handles its success and error callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class RegistrationView : MonoBehaviour
{

	/// <summary>
	/// Alpha 180 of 255 leaves all three colors about 70% opaque; NormalTextColor is converted to
	/// Color while the error colors stay Color32.
	/// </summary>
	public static readonly Color NormalTextColor = new Color32(50, 50, 50, 180);
	public static readonly Color32 ErrorTextColor = new Color32(255, 0, 0, 180);
	public static readonly Color32 ErrorFillColor = new Color32(255, 152, 152, 180);

	private const string AnimatorShowState = "Show";
	private const string AnimatorHideState = "Hide";

	private GameObject callingScreen;
	public GameObject ExitBtn;

	[Header("Registration")]
	public RegistrationScreen1 _regScreen1;
	public RegistrationScreen2 _regScreen2;
	public RegistrationScreen3 _regScreen3;
	public GameObject Loading;
	public GameObject CreateAccountError;
	public Text CreateAccountErrorText;

	[Header("ResetPass")]
	public ForgotPasswordScreen1 _forgot_screen1;
	public ForgotPasswordScreen2 _forgot_screen2;

	[Header("Screens")]
	public GameObject NoConnectionScreen;

	private Animator _animator;


	/// <summary>
	/// MIN and MAX act only as bounds; MoveForward and MoveBackward clamp the index to the range
	/// CALLER through REG_3.
	/// </summary>
	private enum SCREEN_ORDER
	{
		MIN = 0,

		CALLER,
		REG_1,
		REG_2,
		REG_3,

		MAX
	}

	private int screenIterator = (int)SCREEN_ORDER.MIN;
	private List<GameObject> allScreens = null;

	[Header("Connecting")]
	public bool BypassConnectionScreens = false;

	/// <summary>
	/// The list is null until this runs, so TurnOffAllScreens, which iterates it, must not be
	/// called earlier.
	/// </summary>
	private void Start()
	{
		allScreens = new List<GameObject>();

		allScreens.Add(_forgot_screen1.gameObject);
		allScreens.Add(_forgot_screen2.gameObject);

		allScreens.Add(_regScreen1.gameObject);
		allScreens.Add(_regScreen2.gameObject);
		allScreens.Add(_regScreen3.gameObject);

		allScreens.Add(NoConnectionScreen);

		_animator = GetComponent<Animator>();
	}

	private void PlayAnimatorState(string state)
	{
		if (!_animator.enabled)
			_animator.enabled = true;

		_animator.Play(state);
	}

	/// <summary>
	/// With showBG false the backdrop plays Hide and the exit button is hidden. Either way every
	/// listed panel is deactivated, so callers activate the next panel afterwards.
	/// </summary>
	public void TurnOffAllScreens(bool showBG)
	{
		if (!showBG)
		{
			PlayAnimatorState(AnimatorHideState);
			ExitBtn.SetActive(false);
		}
		else
			ExitBtn.SetActive(true);

		foreach (GameObject screen in allScreens)
		{
			screen.SetActive(false);
		}

	}

	public void ForgotPassWordStart(GameObject caller)
	{
		callingScreen = caller;
		PlayAnimatorState(AnimatorShowState);

		TurnOffAllScreens(true);
		_forgot_screen1.ResetScreen();

		_forgot_screen1.gameObject.SetActive(true);
	}

	public void UICALL_CancelForgotPassword()
	{
		TurnOffAllScreens(false);
		callingScreen.gameObject.SetActive(true);
	}

	public void AccountRegistrationStart(GameObject caller)
	{
		callingScreen = caller;
		PlayAnimatorState(AnimatorShowState);

		TurnOffAllScreens(true);

		// BypassConnectionScreens lets registration go ahead even when the check does not report
		// VERIFIED_ONLINE; otherwise only the no-connection panel is shown.
		if (NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE || BypassConnectionScreens)
		{
			// Setting CALLER and then moving forward lands on REG_1.
			screenIterator = (int)SCREEN_ORDER.CALLER;
			MoveForward();
		}
		else
		{
			NoConnectionScreen.SetActive(true);
		}
	}

	public void Registration1_Check()
	{
		// The flow advances only when the screen's CheckErrors returns false.
		if (!_regScreen1.CheckErrors())
		{
			TurnOffAllScreens(true);
			MoveForward();
		}
	}

	public void Registration2_Check()
	{
		if (!_regScreen2.CheckErrors())
		{
			TurnOffAllScreens(true);
			MoveForward();
		}
	}

	public void UICALL_ReturnToRegistration1()
	{
		TurnOffAllScreens(true);

		screenIterator = (int)SCREEN_ORDER.REG_1;
		_regScreen1.gameObject.SetActive(true);

		// Clears screen 3's markers and its terms toggle, so the terms must be accepted again
		// after going back.
		_regScreen3.DisableErrors();
		_regScreen3.TOS.isOn = false;
	}

	public void ResetPassword()
	{
		if (!_forgot_screen1.CheckErrors())
		{
			string username = _forgot_screen1.ResetPasswordEmail.text;

			// On success the entered name is shown on the confirmation screen. On failure only the
			// ResetPasswordError code is surfaced; other codes get no feedback here.
			LoginManager.ResetPassword(username, () =>
			{
				AppLog.Log("Password was success reset for user " + username);
				_forgot_screen2.PasswordSentLabel.text = username;
				TurnOffAllScreens(true);
				_forgot_screen2.gameObject.SetActive(true);
			},
			(code, error) =>
			{
				if (code == LoginManager.AuthErrorCode.ResetPasswordError)
				{
					AppLog.LogError("Password reset was fail. Reason: " + error);
					_forgot_screen1.ShowError(error);
				}
			});
		}
	}

	public void CreateAccount()
	{
		if (!_regScreen3.CheckErrors())
		{
			// The hand chosen on screen 1, stored before GenerateParameters reads it.
			bool isLeftHanded = _regScreen1.LeftHandToggle.isOn;
			ApplicationDataManager.instance.SetUserDataFromRegistration(_regScreen3.EmailUsernameReg.text
			                                                            , isLeftHanded);

			LoginManager.CreateAccount(GenerateParameters(), OnCreateAccountFinished, OnCreateAccountError);
			// The previous error is hidden and the loading indicator is shown while the request
			// runs; both callbacks hide the indicator again.
			CreateAccountError.SetActive(false);
			Loading.SetActive(true);
		}
	}

	void OnCreateAccountError(LoginManager.AuthErrorCode authErrorCode, string errorMessage)
	{
		if (authErrorCode == LoginManager.AuthErrorCode.AuthError )
		{
			
			// An AuthError whose message contains "Email" also marks the username field on screen
			// 3. Every error message is written to the shared error text.
			if (errorMessage.Contains("Email"))
			{
				_regScreen3.SetEmailError(errorMessage);
			}
		}

		Loading.SetActive(false);
		CreateAccountError.SetActive(true);
		CreateAccountErrorText.text = errorMessage;
	}

	private void OnCreateAccountFinished()
	{
		// All three screens are emptied so a later registration starts blank, and the panels close
		// with the Hide animation.
		_regScreen1.ClearScreen();
		_regScreen2.ClearScreen();
		_regScreen3.ClearScreen();
		Loading.SetActive(false);
		TurnOffAllScreens(false);
	}

	/// <summary>
	/// Required keys are always present, and optional ones are added only when their field has a
	/// value. Spaces in name, lead-source and address fields become "%20", so "New York" is sent as
	/// "New%20York". Zip, phone, email and password are passed as typed.
	/// </summary>
	private Dictionary<string, string> GenerateParameters()
	{
		Dictionary<string, string> parameters = new Dictionary< string, string>()
		{
			{ "username", _regScreen3.EmailUsernameReg.text	},
			{ "password", _regScreen3.RegistrationPassword.text	},
			{ "hashed_pw", LoginManager.ConvertPasswordToHash(_regScreen3.RegistrationPassword.text)},
			{ "email", _regScreen1.Email.text },
			{ "gender", (_regScreen1.Male.isOn) ? "M" : "F"	}, 
			{ "firstname", _regScreen1.FirstName.text.Replace(" ", "%20") },
			{ "lastname", _regScreen1.LastName.text.Replace(" ", "%20") },
			{ "dexterity", (PlayerPrefsX.GetBool("OfflineModeIsLefty")) ? "L" : "R"
			}
		};

		// A caption reading exactly "Select..." is treated as no choice and is left out.
		if (!string.IsNullOrEmpty(_regScreen1.WhereFindUs.captionText.text) && !_regScreen1.WhereFindUs.captionText.text.Equals("Select..."))
			parameters.Add("lead_source", _regScreen1.WhereFindUs.captionText.text.Replace(" ", "%20"));
		// Country and state are sent as the mapped code, and only when the chosen value is a key
		// in the matching lookup.
		if (!string.IsNullOrEmpty(_regScreen2.CountryValue)
			&& _regScreen2.CountryCodes.ContainsKey(_regScreen2.CountryValue))
			parameters.Add("country", _regScreen2.CountryCodes[_regScreen2.CountryValue]);
		if (!string.IsNullOrEmpty(_regScreen2.Address1.text))
			parameters.Add("shipping_address1", _regScreen2.Address1.text.Replace(" ", "%20"));
		if (!string.IsNullOrEmpty(_regScreen2.Address2.text))
			parameters.Add("shipping_address2", _regScreen2.Address2.text.Replace(" ", "%20"));
		if (!string.IsNullOrEmpty(_regScreen2.City.text))
			parameters.Add("shipping_city", _regScreen2.City.text.Replace(" ", "%20"));
		if (!string.IsNullOrEmpty(_regScreen2.StateValue) 
			&& _regScreen2.StateCodes.ContainsKey(_regScreen2.StateValue))
			parameters.Add("shipping_state", _regScreen2.StateCodes[_regScreen2.StateValue]);
		if (!string.IsNullOrEmpty(_regScreen2.Zip.text))
			parameters.Add("shipping_postal_code", _regScreen2.Zip.text);
		if (!string.IsNullOrEmpty(_regScreen1.Telephone.text))
			parameters.Add("phone_number", _regScreen1.Telephone.text);

		return parameters;
	}

	private void MoveForward()
	{
		// Example: from REG_3 (4), forward gives 5, which equals MAX and is clamped back to 4, so
		// screen 3 is shown again.
		screenIterator++;
		if (screenIterator >= (int)SCREEN_ORDER.MAX)
		{
			screenIterator = (int)SCREEN_ORDER.MAX - 1;
		}

		MoveScreen(screenIterator);
	}

	public void MoveBackward()
	{
		// Example: from CALLER (1), backward gives 0, which is clamped to 1, so the caller screen
		// is shown again.
		screenIterator--;
		if (screenIterator <= (int)SCREEN_ORDER.MIN)
		{
			screenIterator = (int)SCREEN_ORDER.MIN + 1;
		}

		MoveScreen(screenIterator);
	}

	private void MoveScreen(int index)
	{
		SCREEN_ORDER order = (SCREEN_ORDER)index;

		// Everything is hidden first with the backdrop kept. The CALLER case then hides again with
		// showBG false, to play Hide before showing the caller again.
		TurnOffAllScreens(true);

		switch (order)
		{
			case SCREEN_ORDER.CALLER:
				TurnOffAllScreens(false);
				callingScreen.SetActive(true);
				break;
			case SCREEN_ORDER.REG_1:
				_regScreen1.gameObject.SetActive(true);
				break;
			case SCREEN_ORDER.REG_2:
				_regScreen2.gameObject.SetActive(true);
				break;
			case SCREEN_ORDER.REG_3:
				// Copies the email from screen 1 into the username field each time screen 3 is
				// entered, and clears any error or loading state left from an earlier attempt.
				_regScreen3.EmailUsernameReg.text = _regScreen1.Email.text;
				_regScreen3.gameObject.SetActive(true);
				CreateAccountError.SetActive(false);
				Loading.SetActive(false);
				break;
		}
	}
}
