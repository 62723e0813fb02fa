/*
 * Settings screen for the practice area. Its main menu opens the greens or fairways settings
 * panel. Back hides both panels, shuts the controller down and restores the menu and HUD header.
 * Setup must be called before BackButtonClick, which uses the controller and HUD directly, while
 * ShutDownGame calls it only once a controller is set.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PracticeAreaSettingsView : MonoBehaviour
{
    #region Properties and Fields

    private const string PracticeArea = "PRACTICE AREA";
    [SerializeField]
    private GameObject _mainContent;
    [SerializeField]
    private PracticeGreensSettingsView _pgSettings;
    [SerializeField]
    private FairwaysSettingsView _fairwaySettings;
    [SerializeField]
    private Text _header;
    private PracticeAreaHudView _hudView;
    private IPracticeAreaController _controller;

    public bool IsFairwayEnabled
    {
        get
        {
            // Both flags read false until Setup has supplied a controller.
            return _controller != null ? _controller.IsFairwaysTurnedOn : false;
        }
    }
    public bool IsPracticeGreenEnabled
    {
        get
        {
            return _controller != null ? _controller.IsPracticeGreensTurnedOn : false;
        }
    }

    #endregion

    #region Public methods

    public void Setup(IPracticeAreaController controller)
    {
        _hudView = CGameManager.instance.UiHolder.PracticeAreaHudView;
        this._controller = controller;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        // The header's date is formatted with the en-US culture, so day and month names stay
        // English on any device.
        if (show)
            _header.text = string.Format("PRACTICE: {0}", System.DateTime.Now.ToString("dddd, MMM dd", CultureInfo.CreateSpecificCulture("en-US")));
        // Hiding lets the controller switch the HUD button to its active colour when a mode is on.
        if (!show && _controller != null)
            _controller.OnHideSettings();
    }

    public void ShutDownGame()
    {
        if (_controller != null)
        {
            BackButtonClick();
        }
    }

    #endregion

    #region UI Callbacks

    public void GreensClick()
    {
        // The menu is hidden while a settings panel is shown, and BackButtonClick shows it again.
        _mainContent.SetActive(false);
        _pgSettings.Show();
    }

    public void FairwaysClick()
    {
        _mainContent.SetActive(false);
        _fairwaySettings.Show();
    }

    public void BackButtonClick()
    {
        _pgSettings.Hide();
        _fairwaySettings.Hide();
        _controller.ShutDown();
        _hudView.SetHeader(PracticeArea);
        _mainContent.SetActive(true);
    }

    #endregion

}
