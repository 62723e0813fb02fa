/*
 * Drives a club-picking popup. Init hooks every club and compare toggle to OnClubSelected and
 * subscribes UpdateView to the manager's change event, so Init must run before UpdateView does
 * anything. UpdateView refreshes the compare button, the compare toggles and the selection
 * colours, then matches the selected toggle to the game's current club. Show opens one of four
 * panels chosen by the current game type. Choosing a different club raises OnClubSelectedEvent and
 * closes the popup, and the compare button adds the selected club to the manager's comparison
 * list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class ClubSelectionPopup : MonoBehaviour
{
    #region Editor Fields

    [SerializeField] private GameObject _popupPanel;
    [SerializeField] private GameObject _saPopupPanel;
    [SerializeField] private GameObject _bmPopupPanel;
    [SerializeField] private GameObject _wmPopupPanel;
    [SerializeField] private Button _compareButton;
    [SerializeField] private ClubSelectionToggle[] _clubToggles;
    [SerializeField] private ClubSelectionToggle[] _clubCompareToggles;

    #endregion

    #region Public Members

    /// <summary>
    /// Receives the chosen club's name, or Club.UNDEFINED when the toggle passed in is null.
    /// </summary>
    public Action<string> OnClubSelectedEvent;

    #endregion

    #region Private Fields

    private ClubPopUpManager _clubPopUpManager;
    /// <summary>
    /// Set only by OnClubWasChanged and cleared when the game's current club is undefined.
    /// </summary>
    private ClubSelectionToggle _currentSelectedToggle;

    #endregion

    #region Private Methods

    private void Awake()
    {
        _compareButton.onClick.AddListener(OnClubCompareButtonClick);
    }

    private void OnEnable()
    {
        // Refreshes each time the popup is enabled; it returns early until Init has assigned the
        // manager.
        UpdateView();
    }

    private void OnDestroy()
    {
        // Unsubscribes so the manager stops calling UpdateView on a destroyed component.
        if (_clubPopUpManager != null)
            _clubPopUpManager.OnClubWasChanged -= UpdateView;
    }
    
    #endregion

    #region Public Methods

    public void Show(bool show)
    {
        // Only the panel for the current game type is switched; the other panels keep their state,
        // while the root object always follows show.
        if (CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.SkillsAssessment)
        {
            _saPopupPanel.SetActive(show);
        }
        else if (CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.BagMapping)
        {
            _bmPopupPanel.SetActive(show);
        }
        else if (CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.WedgeMatrix)
        {
	        _wmPopupPanel.SetActive(show);
        }
        else
        {
            _popupPanel.SetActive(show);
        }

        gameObject.SetActive(show);         
    }

    public void Init(ClubPopUpManager clubManager)
    {
        _clubPopUpManager = clubManager;
        _clubPopUpManager.OnClubWasChanged += UpdateView;
        
        foreach (var clubToggle in _clubToggles)
        {
            clubToggle.Init();
            clubToggle.OnClubSelected = OnClubSelected;
            // Each toggle starts with the colour at index 0 until UpdateTogglesColors applies the
            // selected club's colour.
            clubToggle.SetSelectionColor(Club.GetClubColorByIndex(0));
        }

        foreach (var clubToggle in _clubCompareToggles)
        {
            clubToggle.Init();
            clubToggle.OnClubSelected = OnClubSelected;
            clubToggle.SetSelectionColor(Club.GetClubColorByIndex(0));
        }

        // Needs Practice mode and a selected toggle; UpdateCompareButton later also checks that
        // the club was used and that slots are free.
        _compareButton.interactable = _currentSelectedToggle != null && CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.Practice;
    }

    public void ResetToNewSession()
    {
        foreach (var clubToggle in _clubToggles)
        {
            // Only the main toggles are unfixed; the compare toggles keep any colours already
            // fixed on them.
            clubToggle.UnfixColors();
        }
    }

    public void UpdateView()
    {
        if (_clubPopUpManager == null)
            return;

        UpdateCompareButton();
        UpdateCompareToggles();
        UpdateTogglesColors();

        // Selection is matched last, so the button and colour steps above use the toggle that was
        // selected before this refresh.
        OnClubWasChanged();
    }
    
    private void UpdateCompareButton()
    {
        // The button needs Practice mode, a selected club that was already used, and fewer than
        // five filled compare slots, meaning ClubCompareIdx from 0 to 4.
        _compareButton.interactable = CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.Practice
                                      && _currentSelectedToggle != null
                                      && _clubPopUpManager.WasClubUsed(_currentSelectedToggle.ClubName)
                                      && _clubPopUpManager.ClubCompareIdx < 5;
    }

    private void UpdateCompareToggles()
    {
        var compareClubNames = _clubPopUpManager.CompareClubNames;
        
        for (var i = 0; i < _clubCompareToggles.Length; i++)
        {
            // ClubCompareIdx counts the filled compare slots: toggles below it show a club, and
            // the rest are disabled with empty text.
            if (_clubPopUpManager.ClubCompareIdx > i)
            {
                var compareClubName = compareClubNames[i];
                // The suffix counts matches of this name in slots 0 to i, then adds one. With
                // names [A, A], slot 0 counts 1 and shows "A#2", and slot 1 counts 2 and shows
                // "A#3".
                var index = compareClubNames.ToList().GetRange(0, i + 1).Count(s => s.Equals(compareClubName)) + 1;

                _clubCompareToggles[i].EnableButton(true, $"{compareClubNames[i]}#{index}");
            }
            else
            {
                _clubCompareToggles[i].EnableButton(false, "");
            }
        }
    }

    private void UpdateTogglesColors()
    {
        if (_currentSelectedToggle != null)
        {
            // The manager's tracer colour index is mapped through Club.GetAdaptedColorIndex before
            // any colour lookup.
            var index = Club.GetAdaptedColorIndex(_clubPopUpManager.GetClubTracerColorIndex(_currentSelectedToggle.ClubName));

            if (_clubPopUpManager.WasClubUsed(_currentSelectedToggle.ClubName))
            {
                // A used club's toggle gets both colours locked to the same value, so the loops
                // below skip it.
                _currentSelectedToggle.FixColors(
                    Club.GetClubColorByIndex(index),
                    Club.GetClubColorByIndex(index));
            }

            // Every toggle that is not locked takes the selected club's colour as its selection
            // colour.
            _clubToggles.Where(toggle => !toggle.IsFixed)
                .ForEach(toggle => toggle.SetSelectionColor(Club.GetClubColorByIndex(index)));
            _clubCompareToggles.Where(toggle => !toggle.IsFixed)
                .ForEach(toggle => toggle.SetSelectionColor(Club.GetClubColorByIndex(index)));
        }
    }

    private void OnClubCompareButtonClick()
    {
        // this should never be true, but is here in case the button is activated incorrectly. 
        if(!MembershipManager.GetAccess(DalviRelWrapper.STSWMMSFeatureFlagType.Module_ClubCompare))
        {
            // Without access, the upgrade-required window is shown at the compare button and
            // nothing is added to the comparison.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(_compareButton.gameObject, null, null, 3f);
            return;
        }
        
        if (_currentSelectedToggle == null || CGameManager.instance.currentGameType != CGameManager.GAME_RULES_TYPE.Practice)
            return;

        // The manager records the club for comparison, and UpdateView then redraws the compare
        // toggles and rechecks the slot limit.
        _clubPopUpManager.OnClubCompareButtonClick(_currentSelectedToggle.ClubName);
        UpdateView();
    }

    private void OnClubSelected(ClubSelectionToggle toggle)
    {
        // Picking the toggle that is already selected does nothing, and the popup stays open.
        if (_currentSelectedToggle == toggle)
            return;

        // The current selection is not changed here; it moves only when the manager reports a club
        // change and UpdateView runs.
        UpdateCompareButton();

        if (OnClubSelectedEvent != null)
        {
            OnClubSelectedEvent.Invoke(toggle == null ? Club.UNDEFINED : toggle.ClubName);
        }

        Show(false);
    }
    
    private void OnClubWasChanged()
    {
        var curClubName = CGameManager.instance.GetCurrentClubName();
        
        // Both the Club.UNDEFINED constant and the literal "Undefined" mean no club, which
        // deselects and clears the current toggle.
        if (curClubName.Equals(Club.UNDEFINED) || curClubName.Equals("Undefined"))
        {
            if(_currentSelectedToggle != null)
                _currentSelectedToggle.SelectButton(false);
            
            _currentSelectedToggle = null;
            return;
        }
        
        // Main toggles are searched first, and compare toggles only when no main toggle matches;
        // if neither matches, the previous selection stays.
        var clubToggle = _clubToggles.FirstOrDefault(toggle => toggle.ClubName.Equals(curClubName));

        if (clubToggle != null)
        {
            _currentSelectedToggle = clubToggle;
            _currentSelectedToggle.SelectButton(true);
        }
        else
        {
            var clubCompareToggle = _clubCompareToggles.FirstOrDefault(toggle => toggle.ClubName.Equals(curClubName));

            if (clubCompareToggle != null) //if previously selected club becomes one from compare group
            {
                _currentSelectedToggle = clubCompareToggle;
                _currentSelectedToggle.SelectButton(true);
            }
        }
    }
    #endregion
}
