/*
 * Controls a menu strip with a logo button, a leaderboard button and two distance panels. Init
 * stores the results screen and moves the strip to a fixed sibling index, and the leaderboard
 * button then shows that screen. The remaining methods show, hide or query children, buttons and
 * distance panels as groups, and return the two NumericData components for callers to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardMenuView : MonoBehaviour
{
    [SerializeField] private GameObject _logoBtnGo;
    [SerializeField] private Button _leaderboardBtn;

    [SerializeField] private NumericData _challengeOfflineDistance;
    [SerializeField] private NumericData _challengeTotalDistance;

    private ChallengeLeaderboard _challengeLeaderboard;

    public void Init(ChallengeLeaderboard challengeLeaderboard)
    {
        //Set always on top of other menu elements
        transform.SetSiblingIndex(13);

        _challengeLeaderboard = challengeLeaderboard;
        
        _leaderboardBtn.onClick.AddListener(OnLeaderboardButtonClicked);
    }

    private void OnLeaderboardButtonClicked()
    {
        // Clicking does nothing if Init received no leaderboard.
        if (_challengeLeaderboard != null)
            _challengeLeaderboard.DisplayScreen(true);
    }

    /// <summary>
    /// Only direct children are toggled; deeper descendants keep their own active state.
    /// </summary>
    public void SetAllActive(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Each distance value sits inside a parent container, and toggling that parent hides the value
    /// together with its surroundings.
    /// </summary>
    public void SetDistancePanelsActive(bool active)
    {
        _challengeOfflineDistance.transform.parent.gameObject.SetActive(active);
        _challengeTotalDistance.transform.parent.gameObject.SetActive(active);
    }

    public void SetButtonsActive(bool active)
    {
        _logoBtnGo.SetActive(active);
        _leaderboardBtn.gameObject.SetActive(active);
    }

    /// <summary>
    /// Uses activeInHierarchy, so an inactive ancestor makes this false even when every child is
    /// active; a strip with no children returns true.
    /// </summary>
    public bool AreAllActive()
    {
        bool allActive = true;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy == false)
            {
                allActive = false;
                break;
            }
        }

        return allActive;
    }

    public bool AreButtonsActive()
    {
        return _logoBtnGo.activeInHierarchy && _leaderboardBtn.gameObject.activeInHierarchy;
    }

    public bool AreDistancePanelsActive()
    {
        return _challengeTotalDistance.transform.parent.gameObject.activeInHierarchy && _challengeOfflineDistance.transform.parent.gameObject.activeInHierarchy;
    }

    public NumericData GetOfflineDistanceNumericData()
    {
        return _challengeOfflineDistance;
    }

    public NumericData GetTotalDistanceNumericData()
    {
        return _challengeTotalDistance;
    }
}
