/*
 * Shows a distance pill whose contents and background colour depend on the game rules. Setup picks
 * one of three display routines for ClosestToPin, Bullseye or LongDrive, and Display activates the
 * object and runs the chosen routine. Each routine first hides all four groups, then shows one of
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PreAndPostShotPillView : MonoBehaviour
{
    [SerializeField] private Color _preShotColor = new Color(0, 171f / 255f, 1f);
    [SerializeField] private Color _postShotColor = new Color(0, 0, 0, 173f / 255f);
    [SerializeField] private Color _disqualifiedShotColor = new Color32(255,0,0,185);

    [SerializeField] private Image _bgImage;
    [SerializeField] private PillGroup _distanceToPinGroup; 
    [SerializeField] private PillGroup _hitDistanceGroup; 
    [SerializeField] private PillGroup _distanceToPinFeetGroup; 
    [SerializeField] private PillGroup _disqualifiedGroup; 

    [Serializable]
    private class PillGroup
    {
        public GameObject GroupObject;
        public Text Distance;
    }

    /// <summary>
    /// Chosen by Setup; any rules type outside the three cases leaves it unchanged, so Setup must
    /// run with one of them before Display.
    /// </summary>
    private Action<bool, int> DisplayAction;

    public void Setup(CGameManager.GAME_RULES_TYPE rulesType)
    {
        switch(rulesType)
        {
            case CGameManager.GAME_RULES_TYPE.ClosestToPin:
                DisplayAction = DisplayForCTP;
                break;
            case CGameManager.GAME_RULES_TYPE.Bullseye:
                DisplayAction = DisplayForTP;
                break;
            case CGameManager.GAME_RULES_TYPE.LongDrive:
                DisplayAction = DisplayForLD;
                break;
        }
    }

    public void Display(bool isPreShot, int distance)
    {
        gameObject.SetActive(true);
        DisplayAction.Invoke(isPreShot,distance);
    }

    void DisplayForCTP(bool isPreShot, int distance)
    {
        HideAllGroups();
        if(isPreShot)
        {
            _distanceToPinGroup.GroupObject.SetActive(true);
            _bgImage.color = _preShotColor;
            _distanceToPinGroup.Distance.text = distance.ToString();
        }
        else
        {
            // After the shot the distance is taken as inches and shown in feet and inches.
            _distanceToPinFeetGroup.GroupObject.SetActive(true);
            _bgImage.color = _postShotColor;
            _distanceToPinFeetGroup.Distance.text = GetFeetString(distance);
        }
    }
    void DisplayForTP(bool isPreShot, int distance)
    {
        HideAllGroups();
        // Bullseye uses the same group before and after the shot; only the colour changes.
        _distanceToPinGroup.GroupObject.SetActive(true);
        _bgImage.color = isPreShot ? _preShotColor : _postShotColor;
        _distanceToPinGroup.Distance.text = distance.ToString();
    }
    void DisplayForLD(bool isPreShot, int distance)
    {
        HideAllGroups();
        // A zero or negative distance counts as disqualified; this routine ignores isPreShot.
        if(distance > 0)
        {
            _hitDistanceGroup.GroupObject.SetActive(true);
            _hitDistanceGroup.Distance.text = distance.ToString();
            _bgImage.color = _postShotColor;
        }
        else
        {
            _disqualifiedGroup.GroupObject.SetActive(true);
            _bgImage.color = _disqualifiedShotColor;
        }
    }

    void HideAllGroups()
    {
        _distanceToPinGroup.GroupObject.SetActive(false);
        _hitDistanceGroup.GroupObject.SetActive(false);
        _distanceToPinFeetGroup.GroupObject.SetActive(false);
        _disqualifiedGroup.GroupObject.SetActive(false);
    }

    string GetFeetString(int inches)
    {
        // Integer division: 29 inches gives 2 feet and 5 inches, shown as 2'5".
        int feet = inches / 12;
        int remainingInches = inches - (feet*12);

        return string.Format("{0}'{1}\"",feet,remainingInches);
    }
}
