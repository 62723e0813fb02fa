/*
 * Each menu entry point records a game-rules type, then loads the game scene only if the security
 * service reports both a connection and a checked license. On success the user is updated, the
 * chosen type goes to CGameSelectManager.GameSelected, and the scene loads through the async
 * loading view. On failure a feedback text shows for five seconds. UI data is cleared before every
 * scene load.
 */
using System.Collections;
using Security;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLvls : MonoBehaviour
{
    public const string SplashLevelName = "SplashSceneNew";
    public const string MainMenuLevelName = "MainNew";
    public const string GameLevelName = "OLD_DrivingRange_Mountain_new";

    /// <summary>
    /// Set by each Load... entry point just before VerifyESN and read only in LoadLevel, so the
    /// last button pressed decides the mode.
    /// </summary>
    private CGameManager.GAME_RULES_TYPE _selectedGameType;
    [SerializeField]
    private Text _dashboardUserFeedback;


    public void Load(string name)
    {
        MonoSingleton<UIData>.Singleton.ClearAll();
        AsyncSceneLoadingView.LoadScene(name, 3f);
    }

    /// <summary>
    /// Must be run with StartCoroutine; after two seconds it loads synchronously through
    /// SceneManager rather than through the loading view that Load uses.
    /// </summary>
    public IEnumerator LoadLevelDelayed(string name)
    {
        yield return new WaitForSeconds(2f);
        MonoSingleton<UIData>.Singleton.ClearAll();
        SceneManager.LoadScene(name);
    }

    public void LoadPracticeLevel()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.Practice;
        VerifyESN();
    }

    public void LoadLongDrivChallenge()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.LongDrive;
        VerifyESN();
    }

    public void LoadTargetPracticeChallenge()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.Bullseye;
        VerifyESN();
    }

    public void LoadClosestToPinChallenge()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.ClosestToPin;
        VerifyESN();
    }

    public void LoadSkillsAssessment()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.SkillsAssessment;
        VerifyESN();
    }

    public void LoadBagMapping()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.BagMapping;
        VerifyESN();
    }

    public void LoadWedgeMatrix()
    {
        _selectedGameType = CGameManager.GAME_RULES_TYPE.WedgeMatrix;
        VerifyESN();
    }

    private void VerifyESN()
    {
        // Both flags must be true; if either is false, nothing loads and only the warning appears.
        if (SecurityWrapperService.Instance.IsConnected && SecurityWrapperService.Instance.IsLicenseChecked)
        {
            LoginManager.UpdateUser();
            LoadLevel();
        }
        else
            ShowDeviceConnectivityWarning();
    }

    private void ShowDeviceConnectivityWarning()
    {
        _dashboardUserFeedback.gameObject.SetActive(true);
        _dashboardUserFeedback.text = "Please Verify Device Connectivity";
        // Cancels a pending hide from an earlier warning, so repeated clicks restart the
        // five-second timer; it also stops any other coroutine on this component, such as
        // LoadLevelDelayed.
        StopAllCoroutines();
        StartCoroutine(HideObjectThrough(5f, _dashboardUserFeedback.gameObject));
    }

    private IEnumerator HideObjectThrough(float seconds, GameObject go)
    {
        yield return new WaitForSeconds(seconds);
        go.SetActive(false);
    }

    private void LoadLevel()
    {
        // Written to the static field before the scene change so the game scene can read the
        // chosen rules.
        CGameSelectManager.GameSelected = _selectedGameType;
        Load(GameLevelName);
    }
}
