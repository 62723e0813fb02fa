/*
 * A pause menu that plays Show and Hide animator states and can disable its history, settings and
 * exit buttons during a shot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour, IShowable
{
    [SerializeField] private Animator _animator;
    private const string ShowStateName = "Show";
    private const string HideStateName = "Hide";

    [SerializeField] private Button _historyButton;
    [SerializeField] private Button _settingsButton;
    [SerializeField] private Button _exitButton;

    public GameExitPanelView GameExitPanel;
    
    public void BlockButtonsDuringShot(bool block)
    {
        _historyButton.interactable = !block;
        _settingsButton.interactable = !block;
        _exitButton.interactable = !block;
    }
    
    public void LoadMainMenu()
    {               
        // RequestExitGame is invoked by name after 0.6 s, so renaming it silently stops the exit
        // request.
        Invoke("RequestExitGame", 0.6f);
    }

    void RequestExitGame()
    {
        CGameManager.instance.RequestExitGame(GameExitPanel);
    }

    public void Show()
    {
        _animator.Play(ShowStateName);
    }

    public void Hide()
    {
        _animator.Play(HideStateName);
    }
}
