/*
 * Shows one of two images by login state: the logged-in image while LoginManager reports a
 * logged-in user, the other otherwise. Awake subscribes to the login-complete and logout events
 * and applies the current state at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserProfileButton : MonoBehaviour {

	[SerializeField]
	private Image _loggedInImage = null;

	[SerializeField]
	private Image _loggedOutImage = null;

	private void Awake()
	{
		LoginManager.OnUserLogInComplete += OnUserLogInStatusChanged;
		LoginManager.OnUserLoggedOut += OnUserLogInStatusChanged;

		OnUserLogInStatusChanged();
	}

	private void OnDestroy()
	{
		LoginManager.OnUserLogInComplete -= OnUserLogInStatusChanged;
		LoginManager.OnUserLoggedOut -= OnUserLogInStatusChanged;
	}

	private void OnUserLogInStatusChanged()
	{
		_loggedInImage.gameObject.SetActive(LoginManager.IsUserLoggedIn);
		_loggedOutImage.gameObject.SetActive(!LoginManager.IsUserLoggedIn);
	}
}
