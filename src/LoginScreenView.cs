/*
 * Drives the login panel. Submit checks the typed credentials and passes them to LoginManager, and
 * LoginManager's start, complete and fail events switch the panel between three views: the shown
 * form, the hidden form with the loading screen, and the form with an error message. Awake caches
 * the animator and the inputs' normal colour and subscribes to those events, and OnDestroy removes
 * the subscriptions. _currentAnimatorState keeps the last animator state played, which Hide reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Security;

public class LoginScreenView : MonoBehaviour
{
	[SerializeField]
	private InputField _usernameInput = null;

	[SerializeField]
	private InputField _passwordInput = null;

	[SerializeField]
	private Toggle _rememberMeToggle = null;

	[SerializeField]
	private Text _userFeedback = null;

	[SerializeField]
	private GameObject _loadingScreen = null;

	[SerializeField]
	private RegistrationView _registrationView = null;
	
	const string sError_NoNetwork = "Username and password cannot be verified.\nPlease check your network and try again.";
    const string sError_BlankData = "Username or password empty.\nPlease fill in Username and Password before submitting.";
    const string sError_CredentialsFailed = "Username and password were invalid.\nPlease check your username and password and try again.";
    const string sError_UserNotInDB = "Username did not match previously logged in users.\nPlease log in online through this app at least once.";
    const string sError_AutoLoginNotSupported = "Network not found.  Auto Login requires an internet connection to work.\n Either verify you have a valid internet connection or provide your password for Offline Login.";
    const string sError_GUIDEmpty = "Unknown Error, Data returned NULL";
    const string sError_LoginError = "Network Error: Please disconnect from the internet and Log In,\nor try again later.";

	private const string AnimatorShowState = "Show";
	private const string AnimatorHideState = "Hide";

	private Animator _animator = null;
	private string _currentAnimatorState;

	private Color _inputsNormalColor;
	
	private void Awake()
	{
		_animator = GetComponent<Animator>();
		// Read once here so that clearing an error can restore the inputs after the red tint; the
		// username field's colour is used for both fields.
		_inputsNormalColor = _usernameInput.GetComponent<Image>().color;

		LoginManager.OnStartAuthProcess += OnStartAuthProcess;
		LoginManager.OnUserLogInComplete += UserLogInComplete;
		LoginManager.OnUserLogInFail += OnUserLogInFail;

        // A static flag, so it turns on Tab navigation for every TabSelector at once.
        TabSelector.IsEnabled = true;
	}

	private void Start()
	{
		ClearAuthenticationError();
		UpdateRememberMeToggle(LoginManager.RememberUser);
		
		// A user who is already logged in or has skipped login never sees the form; only the
		// loading screen is switched off and no animator state is played.
		if (LoginManager.IsUserLoggedIn || LoginManager.IsUserSkippedLogIn)
		{
			_loadingScreen.SetActive(false);
		}
		else
		{
			PlayAnimatorState(AnimatorShowState);
		}
	}
	
	private void OnDestroy()
	{
		LoginManager.OnStartAuthProcess -= OnStartAuthProcess;
		LoginManager.OnUserLogInComplete -= UserLogInComplete;
		LoginManager.OnUserLogInFail -= OnUserLogInFail;
	}

    private void OnUserLogInFail(LoginManager.AuthErrorCode errorCode, string error)
    {
		PlayAnimatorState(AnimatorShowState);
		_loadingScreen.SetActive(false);
		// These two codes have their own message; any other code shows the network error.
		switch (errorCode)
        {
            case LoginManager.AuthErrorCode.UserNotInDBError:
                AuthenticationError(true, sError_UserNotInDB);
                break;
            case LoginManager.AuthErrorCode.AuthError:
                AuthenticationError(true, sError_CredentialsFailed);
                break;
            default:
                AuthenticationError(true, sError_LoginError);
                break;
        }

		// Any failure unticks remember-me, whatever the error code.
		UpdateRememberMeToggle(false);
	}

	private void UserLogInComplete()
	{
		Hide();
	}

	/// <summary>
	/// The username carried by the event is written into the field, so the form shows which account
	/// is being checked.
	/// </summary>
	private void OnStartAuthProcess(string username)
	{
		PlayAnimatorState(AnimatorHideState);
		_loadingScreen.SetActive(true);
		_usernameInput.text = username;
	}

	/// <summary>
	/// With iserror true the form is shown, both inputs are tinted and the message is shown; with
	/// false the normal colour is restored and the feedback text is hidden, though its text is
	/// still set.
	/// </summary>
	private void AuthenticationError(bool iserror, string errorMessage)
	{
		if (iserror) 
		{
			PlayAnimatorState(AnimatorShowState);
			_loadingScreen.SetActive(false);
		}
		_usernameInput.GetComponent<Image>().color = !iserror ? _inputsNormalColor : new Color(255, 0f, 0f, 0.5f); 
		_passwordInput.GetComponent<Image>().color = !iserror ? _inputsNormalColor : new Color(255, 0f, 0f, 0.5f); 
		_userFeedback.text = errorMessage;
		_userFeedback.gameObject.SetActive(iserror);
	}

	private void ClearAuthenticationError()
	{
		AuthenticationError(false, "");
	}

	private void UpdateRememberMeToggle(bool value)
	{
		_rememberMeToggle.isOn = value;	
	}

	private void PlayAnimatorState(string state)
	{
		// The animator is re-enabled before Play so the state can run, and the state is recorded
		// for Hide.
		if (!_animator.enabled)
			_animator.enabled = true;
		
		_animator.Play(state);
		_currentAnimatorState = state;
	}

	private void Hide()
	{
		ClearAuthenticationError();
		_loadingScreen.SetActive(false);
		// Hide is played only when the last state was Show, so a panel already hidden by Submit or
		// OnStartAuthProcess is not played again.
		if (_currentAnimatorState.Equals(AnimatorShowState))
			PlayAnimatorState(AnimatorHideState);

		if (SecurityWrapperService.Instance.IsConnected)
			SecurityWrapperService.Instance.SetHandedness(ApplicationDataManager.instance.GetPlayerHandednessIsLefty());	
	}

	public void CreateAccount()
	{
		_registrationView.AccountRegistrationStart(gameObject);
	}

	public void ForgotPassword()
	{
		_registrationView.ForgotPassWordStart(gameObject);
	}

	/// <summary>
	/// Both fields are trimmed, and the password field is cleared before validation, so it is empty
	/// whatever the outcome. For example, a password of "   " trims to empty and gives the
	/// blank-data error.
	/// </summary>
	public void Submit()
	{
		ClearAuthenticationError();

		string username = _usernameInput.text.Trim();
		string password = _passwordInput.text.Trim();

		_passwordInput.text = string.Empty;
		_passwordInput.GetComponent<InputFieldFocusModifier>().OnDeselect(null);

		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) 
		{
			AppLog.Log("Login::UICALL_SubmitCredentials, User name or Password in login form empty", true);
			AuthenticationError(true, sError_BlankData );				
		}
        else
		{
			AppLog.Log("Send login request", true);
			PlayAnimatorState(AnimatorHideState);
			_loadingScreen.SetActive(true);

			// The remember-me state goes with the request, and this view's own success and failure
			// handlers are passed as callbacks.
			LoginManager.AuthenticateUser(username, password, _rememberMeToggle.isOn, UserLogInComplete, OnUserLogInFail);
		}
	}

	public void RegisterLater()
	{
		// Setting the skip flag makes Start skip the form when the panel is loaded again.
		LoginManager.IsUserSkippedLogIn = true;
		Hide();
	}

	public void LogOut()
	{
		LoginManager.IsUserSkippedLogIn = false;
		// The form is shown first, and then LoginManager, synchronization and web-service state
		// are reset.
		PlayAnimatorState(AnimatorShowState);
		_loadingScreen.SetActive(false);
		LoginManager.LogOut();
		Data.SynchronizationManager.Reset();
		WebService.Reset();
		UpdateRememberMeToggle(false);
	}
}
