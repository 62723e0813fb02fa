using Security;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen that registers the launch monitor to the signed-in user: opening it sends the unit's esn and the
/// customer to the server, and it shows the result.
/// </summary>
public class DeviceRegistrationView : MonoBehaviour
{
    private const string RegisteredText = "Your device is now registered to you.";

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _loading;

    [SerializeField]
    private Text _resultText;

    public void Show(bool show)
    {
        _root.SetActive(show);
        if (!show)
            return;

        _resultText.text = string.Empty;
        _loading.SetActive(true);
        string customerId = LoginManager.IsUserLoggedIn ? LoginManager.UserData.Id.ToString() : string.Empty;
        DeviceRegistration.RegisterZenneto(SecurityWrapperService.Instance.ESN, customerId, () => ShowResult(RegisteredText), ShowResult);
    }

    private void ShowResult(string text)
    {
        _loading.SetActive(false);
        _resultText.text = text;
    }
}
