/*
 * Drives one row of the session history list. UpdateItem fills the text cells from a
 * HistoryActivityData and keeps that object. One of the three Set methods then shows the icon
 * group for the current tab. The button handlers report clicks through the public Action fields,
 * passing the stored activity's id with its start time or a rules type. Each Set method first
 * hides every icon group through DisableAllIcons, so a row reused across tabs shows only the group
 * set last. A null Action makes the click do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SessionHistoryItem : MonoBehaviour
{
    [SerializeField] private Text _date;
    [SerializeField] private Text _duration;
    [SerializeField] private Text _shots;
    [SerializeField] private Text _clubs;

    [SerializeField] private GameObject _pgIcon;
    [SerializeField] private GameObject _fairwayIcon;
    [SerializeField] private GameObject _paHybridIcon;

    [SerializeField] private Image _ctpIcon;
    [SerializeField] private Image _ldIcon;
    [SerializeField] private Image _tpIcon;

    [SerializeField] private Image _saIcon;
    [SerializeField] private Image _bmIcon;
    [SerializeField] private Image _wmIcon;

    [SerializeField] private GameObject _pgIsNotAvailable;

    public Action<HistoryActivityData> OnActivityItemClick;

    public Action<int, DateTime> OnPGButtonClick;
    public Action<int, CGameManager.GAME_RULES_TYPE> OnChallengeButtonClick;
    public Action<int, DateTime> OnSAButtonClick;
    public Action<int, DateTime> OnBMButtonClick;
    public Action<int, DateTime> OnWmButtonClick;

    /// <summary>
    /// Dim, mostly transparent tint for a challenge or skills icon whose button is disabled.
    /// </summary>
    private Color greyColor = new Color(0.1f, 0.1f, 0.1f, 0.3f);

    /// <summary>
    /// Set by the last UpdateItem call; every click handler reads the activity id and start time
    /// from here.
    /// </summary>
    private HistoryActivityData _activityData;

    public void UpdateItem(HistoryActivityData activityData, int shotsCount)
    {
        _activityData = activityData;

        // "g" is the current culture's general format: short date followed by short time.
        _date.text = _activityData.StartTime.ToString("g");
        _duration.text = CreateFormattedTimeEntry(_activityData.DurationInSeconds);
        _shots.text = shotsCount.ToString();
        // The clubs cell counts entries in ClubsUsed; the shot count comes from the caller
        // instead.
        _clubs.text = _activityData.ClubsUsed.Length.ToString();
    }

    private void DisableAllIcons()
    {
        // Hides the parent containers as well as the icons, because the Set methods show a group
        // by activating its parent.
        _pgIcon.transform.parent.gameObject.SetActive(false);
        _pgIcon.gameObject.SetActive(false);
        _fairwayIcon.gameObject.SetActive(false);
        _paHybridIcon.gameObject.SetActive(false);
        _ctpIcon.transform.parent.gameObject.SetActive(false);
        _ldIcon.transform.parent.gameObject.SetActive(false);
        _tpIcon.transform.parent.gameObject.SetActive(false);
        _saIcon.transform.parent.gameObject.SetActive(false);
        _bmIcon.transform.parent.gameObject.SetActive(false);
        _wmIcon.transform.parent.gameObject.SetActive(false);
        _pgIsNotAvailable.SetActive(false);
    }

    /// <summary>
    /// Both true shows the hybrid icon, and only one true shows its own icon. Neither shows the
    /// not-available marker in place of the container, so exactly one of the four indicators ends
    /// up active.
    /// </summary>
    public void SetPGAvailable(bool pgAvailable, bool fairwayAvailable)
    {
        DisableAllIcons();

        _pgIcon.transform.parent.gameObject.SetActive(pgAvailable || fairwayAvailable);
        _pgIcon.gameObject.SetActive(pgAvailable && !fairwayAvailable);
        _fairwayIcon.gameObject.SetActive(!pgAvailable && fairwayAvailable);
        _paHybridIcon.gameObject.SetActive(pgAvailable && fairwayAvailable);
        _pgIsNotAvailable.gameObject.SetActive(!pgAvailable && !fairwayAvailable);
    }

    /// <summary>
    /// Only the icon matching challengeType is shown, and disableIcon greys that icon and makes its
    /// parent Button non-interactable. Each icon's parent is expected to carry a Button component.
    /// </summary>
    public void SetChallengeIcon(CGameManager.GAME_RULES_TYPE challengeType, bool disableIcon)
    {
        DisableAllIcons();
        _ctpIcon.transform.parent.gameObject.SetActive(challengeType == CGameManager.GAME_RULES_TYPE.ClosestToPin);
        _ldIcon.transform.parent.gameObject.SetActive(challengeType == CGameManager.GAME_RULES_TYPE.LongDrive);
        _tpIcon.transform.parent.gameObject.SetActive(challengeType == CGameManager.GAME_RULES_TYPE.Bullseye);

        // Every icon's colour and interactable state is written on each call, so a row greyed for
        // an earlier activity returns to white when the new activity is allowed.
        var forbidden = challengeType == CGameManager.GAME_RULES_TYPE.ClosestToPin && disableIcon;
        _ctpIcon.color = forbidden ? greyColor : Color.white;
        _ctpIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;

        forbidden = challengeType == CGameManager.GAME_RULES_TYPE.LongDrive && disableIcon;
        _ldIcon.color = forbidden ? greyColor : Color.white;
        _ldIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;

        forbidden = challengeType == CGameManager.GAME_RULES_TYPE.Bullseye && disableIcon;
        _tpIcon.color = forbidden ? greyColor : Color.white;
        _tpIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;
    }

    /// <summary>
    /// Uses the same scheme as SetChallengeIcon, applied to the skills assessment, bag mapping and
    /// wedge matrix icons.
    /// </summary>
    public void SetGameImprovementIcon(CGameManager.GAME_RULES_TYPE gameType, bool disableIcon)
    {
        DisableAllIcons();
        _saIcon.transform.parent.gameObject.SetActive(gameType == CGameManager.GAME_RULES_TYPE.SkillsAssessment);
        _bmIcon.transform.parent.gameObject.SetActive(gameType == CGameManager.GAME_RULES_TYPE.BagMapping);
        _wmIcon.transform.parent.gameObject.SetActive(gameType == CGameManager.GAME_RULES_TYPE.WedgeMatrix);

        var forbidden = gameType == CGameManager.GAME_RULES_TYPE.SkillsAssessment && disableIcon;
        _saIcon.color = forbidden ? greyColor : Color.white;
        _saIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;

        forbidden = gameType == CGameManager.GAME_RULES_TYPE.BagMapping && disableIcon;
        _bmIcon.color = forbidden ? greyColor : Color.white;
        _bmIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;

        forbidden = gameType == CGameManager.GAME_RULES_TYPE.WedgeMatrix && disableIcon;
        _wmIcon.color = forbidden ? greyColor : Color.white;
        _wmIcon.transform.parent.GetComponent<Button>().interactable = !forbidden;
    }

    /// <param name="seconds">Activity duration in seconds.</param>
    string CreateFormattedTimeEntry(int seconds)
    {
        // Integer division drops leftover seconds, so 119 seconds counts as one minute.
        int minutes = seconds / 60;

        // Display '1' for sessions that last less than a minute
        if (minutes == 0)
            minutes = 1;

        // The hour format starts above 60, so exactly 60 minutes still reads "60 MIN". Exactly
        // 1440 minutes reads "24:00 HRS", since the day branch needs more than 1440. Example: 3725
        // seconds is 62 minutes, which gives "1:02 HRS".
        if (minutes > 60)
        {
            if (minutes > 1440)
            {
                int days = minutes / 1440;
                minutes = minutes % 1440;

                int hours = minutes / 60;
                minutes = minutes % 60;

                // Minutes are zero-padded, so 1500 minutes reads "1 DAYS / 1:00 HRS".
                return string.Concat(days, " DAYS / ", hours, ':', minutes.ToString("00"), " HRS");
            }
            else
            {
                int hours = minutes / 60;
                minutes = minutes % 60;

                // Minutes are padded here too, so 65 minutes reads "1:05 HRS".
                return string.Concat(hours, ':', minutes.ToString("00"), " HRS");
            }
        }

        return string.Concat(minutes, " MIN");
    }

    /// <summary>
    /// Each button handler forwards the stored activity data to the matching Action; the challenge
    /// handlers add the rules type fixed for their button.
    /// </summary>
    public void OnActivityButtonClick()
    {
        OnActivityItemClick?.Invoke(_activityData);
    }

    public void OnPGButtonClicked()
    {
        OnPGButtonClick?.Invoke(_activityData.MainActivityId, _activityData.StartTime);
    }

    public void OnCTPButtonClicked()
    {
        OnChallengeButtonClick?.Invoke(_activityData.MainActivityId, CGameManager.GAME_RULES_TYPE.ClosestToPin);
    }

    public void OnLDButtonClicked()
    {
        OnChallengeButtonClick?.Invoke(_activityData.MainActivityId, CGameManager.GAME_RULES_TYPE.LongDrive);
    }

    public void OnTPButtonClicked()
    {
        OnChallengeButtonClick?.Invoke(_activityData.MainActivityId, CGameManager.GAME_RULES_TYPE.Bullseye);
    }

    public void OnSAButtonClicked()
    {
        OnSAButtonClick?.Invoke(_activityData.MainActivityId, _activityData.StartTime);
    }

    public void OnBMButtonClicked()
    {
        OnBMButtonClick?.Invoke(_activityData.MainActivityId, _activityData.StartTime);
    }

    public void OnWMButtonClicked()
    {
        OnWmButtonClick?.Invoke(_activityData.MainActivityId, _activityData.StartTime);
    }
}
