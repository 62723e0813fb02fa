/*
 * Shows or hides the challenge navigation buttons and sets the caption according to which settings
 * panel is current. Start adds letter spacing to the caption, builds the caption table and applies
 * the first-panel state. SetCaption reads that table, so it depends on Start having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonChallengeButtonsState : MonoBehaviour 
{
    private const int LettersSpacing = 40; 

    [SerializeField] private GameObject _backBtn;
    [SerializeField] private GameObject _exitBtn;
    [SerializeField] private GameObject _nextBtn;
    [SerializeField] private GameObject _startGameBtn;
    [SerializeField] private Text _captionTxt;

    private Dictionary<int, string> _captionTextsDictionary;

    void Start()
    {
        _captionTxt.gameObject.AddComponent<LetterSpacing>().spacing = LettersSpacing;
        _captionTextsDictionary = new Dictionary<int, string>{
            {0, "CHOOSE YOUR SETTINGS"}, 
            {1, "SELECT NUMBER OF PLAYERS"}, 
            {2, "SELECT PLAYER'S DOMINANT HAND"} 
        };
        SetInitialState();
    }

    #region Public methods

    /// <summary>
    /// On panel 0 neither Back nor Next shows. Next appears only on panels between the first and
    /// the last, and Start Game appears only on the last.
    /// </summary>
    public void SetState(int currentPanelIterator, bool lastPanel)
    {
        _backBtn.SetActive(currentPanelIterator > 0 );
        _exitBtn.SetActive(true);
        _nextBtn.SetActive(!lastPanel && currentPanelIterator > 0);
        _startGameBtn.SetActive(lastPanel);
    }

    public void SetCaption(int captionTextId = 0)
    {
        // Only ids 0 to 2 are keys, and any other id makes the lookup throw.
        _captionTxt.text = _captionTextsDictionary[captionTextId];
    }

    public void SetInitialState()
    {
        SetState(0, false);
        SetCaption();
    }

    #endregion
}
