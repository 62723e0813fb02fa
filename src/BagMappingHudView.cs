/*
 * Connects the HUD to its bag-mapping controller; Setup must run before ShowLite because it
 * fetches the Animator that ShowLite plays, and the settings click goes to the controller's
 * ShowSettings.
 */
using UnityEngine;

public class BagMappingHudView : MonoBehaviour
{
    [SerializeField]
    MultipleImageButton _settingsButton = null;

    private IBagMappingGameType _controller;
    private Animator _animator;

    private string ShortViewState = "BMShortView";

    public void Setup(IBagMappingGameType controller)
    {
        _controller = controller;
        _animator = GetComponent<Animator>();
    }

    public void ShowLite()
    {
        _animator.Play(ShortViewState);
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
