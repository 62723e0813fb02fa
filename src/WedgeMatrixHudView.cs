/*
 * Shows the wedge matrix HUD: a short or extended animator state, the point counter and the
 * current swing name. Setup must run before the Show methods, because it fetches the Animator and
 * stores the controller that the settings button calls back into.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class WedgeMatrixHudView : MonoBehaviour
{
    private string ShortViewState = "WMShortView";
    private string ExtendedViewState = "WMView";

    [SerializeField]
    private Text _pointNumberLabel;
    [SerializeField]
    private Text _currentSwingLabel;
    [SerializeField]
    private MultipleImageButton _settingsButton;

    private IWedgeMatrixGameType _controller;
    private Animator _animator;

    public void Setup(IWedgeMatrixGameType controller)
    {
        _controller = controller;
        _animator = GetComponent<Animator>();
    }

    public void ShowLite()
    {
        _animator.Play(ShortViewState);
    }

    public void ShowExtended()
    {
        _animator.Play(ExtendedViewState);
    }

    public void UpdatePanel(int pointNumber, int maxPoints, SwingTypes swingType)
    {
        // Expects a one-based number, for example 2 and 5 give "CLUB 2 OF 5".
        _pointNumberLabel.text = $"CLUB {pointNumber} OF {maxPoints}";
        // The quarter swing shows its name alone; every other value gets " SWING" appended.
        _currentSwingLabel.text = $"{swingType.GetSwingTypeString()}{(swingType == SwingTypes.OneQuarter ? "" : " SWING")}";
    }

    public void BlockSettingsButton(bool block)
    {
        _settingsButton.SetDisabled(block);
    }

    public void SetupClicked()
    {
        _controller.ShowSettings();
    }
}
