/*
 * Runs an in-game debug panel that shows and edits the device's membership and feature-flag data,
 * fires random test shots, drives the shot emulator file paths and sends device commands. Data
 * moves in three stages: Show copies the security service's live data into MMSDataStruct,
 * SetMMSDataValues puts that struct on the panel's toggles and inputs, and SaveMMSFromPanelTo
 * reads the panel back into a struct that is serialized into PlayerPrefs. The owner calls
 * SignOnEvents once to hook up the buttons, LoadSavedSettings and LoadEmulatorValues to fill the
 * inputs, and Update every frame. The shot ranges persist as one JSON string and the emulator
 * paths as two plain PlayerPrefs strings.
 */
#pragma warning disable 67 
using UnityEngine;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Application = UnityEngine.Application;

[Serializable]
public class DebugPanelData
{
    /// <summary>
    /// Each member's name, taken with ToString, is the JSON field name used in the saved settings
    /// string. Renaming a member changes its key, so a value saved under the old name no longer
    /// lines up with its input field.
    /// </summary>
    private enum DebugPanelSavingKeys
    {
        MinShotSpeed,
        MaxShotSpeed,
        MinHorizontalAngle,
        MaxHorizontalAngle,
        MinLaunchAngle,
        MaxLaunchAngle,
        MinSideSpin,
        MaxSideSpin,
        MinBackSpin,
        MaxBackSpin
    }

    /// <summary>
    /// Holds every button, toggle, input field and panel object used here. Most methods read from
    /// it without a null check, so it must be assigned before SignOnEvents, Show or
    /// LoadSavedSettings run.
    /// </summary>
    public DebugPanelUI             Ui;

    /// <summary>
    /// Working copy of the membership data. Show fills it from the security service, and Save
    /// Changes rewrites it from the panel before storing it under the "MMSData" key.
    /// </summary>
    public MMSDataStructForInspector MMSDataStruct;
    /// <summary>
    /// Separate struct for the "Save As Default" and "Load Default" buttons. It is only written
    /// from the panel and shown on the panel, never filled from the service.
    /// </summary>
    public MMSDataStructForInspector DefaultMMSDataStruct;
    /// <summary>
    /// Read only by SetMMSDataValues to set the override toggle. Saving stores the toggle's state
    /// in PlayerPrefs but does not write it back into this field.
    /// </summary>
    public bool                      OverrideMMSData;

    /// <summary>
    /// PlayerPrefs key that holds the whole shot-range JSON object as one string.
    /// </summary>
    private const string                   SettingsKey        = "DebugPanelSettings";
    /// <summary>
    /// Blocks UpdateValues after Hide. It starts false and is cleared again by Show.
    /// </summary>
    private bool                     _isHidden;
    /// <summary>
    /// Set to true by Show and cleared by the first OnMMSServerChanged call after it, so that
    /// handler can tell a first event from later ones.
    /// </summary>
    private bool                     _ignorePopupListEvent = true;
    /// <summary>
    /// Starts as an empty object so PackSetting can add fields before anything has been loaded.
    /// </summary>
    private JSONObject               _savedSettings = new JSONObject();

    /// <summary>
    /// This is a plain serializable class, not a component, so Unity does not call this method
    /// itself. The owner must call it once per frame, because Input.GetKeyDown is true only in the
    /// frame the key goes down.
    /// </summary>
    public void Update()
    {
       // Keeps the shot counters and the forced-mode toggle current while the panel is open. Show
       // refreshes them only once, when the panel opens.
       if (Ui.Panel.activeSelf)
            UpdateValues();

        // The A and E shortcuts work in every scene except the one named "MainNew", and they work
        // whether or not the panel is visible.
        if (!SceneManager.GetActiveScene().name.Equals("MainNew"))
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                // Uses the same path as the Make Shot button, so it reads the panel's range inputs
                // even while the panel is hidden.
                OnMakeShotButtonClick();
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                EmulateShots();
            }
        }
    }

    #region Emulate Shots

    /// <summary>
    /// Private key-shortcut entry point that hands straight off to the static emulator controller.
    /// </summary>
    private void EmulateShots()
    {
        ShotsEmulatorController.EmulateShots();
    }

    #endregion

    #region Public Level Methods

    /// <summary>
    /// Adds listeners without removing old ones. Each extra call adds another handler, so one click
    /// would run its action several times. Any button left unassigned on the UI object is skipped.
    /// </summary>
    public void SignOnEvents()
    {
        if (Ui.ShowButton != null)                  Ui.ShowButton.onClick.AddListener(OnShowButtonClicked);
        if (Ui.CloseButton != null)                 Ui.CloseButton.onClick.AddListener(OnHideButtonClicked);
        if (Ui.SaveChangesButton != null)           Ui.SaveChangesButton.onClick.AddListener(OnSaveChangesClick);
        if (Ui.SaveAsDefaultButton != null)         Ui.SaveAsDefaultButton.onClick.AddListener(OnSaveAsDefaultClick);
        if (Ui.LoadDefaultButton != null)           Ui.LoadDefaultButton.onClick.AddListener(OnLoadDefaultClick);
        if (Ui.SendCurrentLogsButton != null)       Ui.SendCurrentLogsButton.onClick.AddListener(OnSendCurrentLogsClick);
        if (Ui.SendPrevLogsButton != null)          Ui.SendPrevLogsButton.onClick.AddListener(OnSendPreviousLogsClick);
        if (Ui.ArmBoxButton != null)                Ui.ArmBoxButton.onClick.AddListener(OnArmBoxButtonClick);
        if (Ui.DisarmBoxButton != null)             Ui.DisarmBoxButton.onClick.AddListener(OnDisarmBoxButtonClick);
        if (Ui.MakeShotButton != null)              Ui.MakeShotButton.onClick.AddListener(OnMakeShotButtonClick);
        if (Ui.ConnectToButton != null)             Ui.ConnectToButton.onClick.AddListener(OnConnectToButtonClick);
        if (Ui.ForceDirectModeButton != null)       Ui.ForceDirectModeButton.onClick.AddListener(OnForceDirectModeButtonClick);
        if (Ui.ForceNetworkModeButton != null)      Ui.ForceNetworkModeButton.onClick.AddListener(OnForceNetworkModeButtonClick);
        if (Ui.LeftHandButton != null)      Ui.LeftHandButton.onClick.AddListener(OnLeftHandButtonClick);
        if (Ui.RightHandButton != null)      Ui.RightHandButton.onClick.AddListener(OnRightHandButtonClick);

        // These emulator handlers only copy path text between the input fields and PlayerPrefs.
        // Reading the files is left to other code.
        if (Ui.SaveEmulatorButton      != null) Ui.SaveEmulatorButton.onClick.AddListener(OnSaveEmulatorClicked);        
        if (Ui.ResetEmulatorButton     != null) Ui.ResetEmulatorButton.onClick.AddListener(OnResetEmulatorClicked);        
        if (Ui.EmulateShotsEventListener != null) Ui.EmulateShotsEventListener.onClick.AddListener(OnEmulateShotsClick);

        if (Ui.UpdateMMSButton != null) Ui.UpdateMMSButton.onClick.AddListener(OnUpdateMMSButtonClick);

        if (Ui.SetModePuttingButton != null) Ui.SetModePuttingButton.onClick.AddListener(OnSetModePuttingClick);
        if (Ui.SetModeNormalButton != null) Ui.SetModeNormalButton.onClick.AddListener(OnSetModeNormalClick);
    }

    /// <summary>
    /// Button handler that does the same as the E shortcut.
    /// </summary>
    private void OnEmulateShotsClick()
    {
        ShotsEmulatorController.EmulateShots();
    }

    /// <summary>
    /// Restores the default emulator paths and stores them at once, so a reset survives a restart
    /// even without pressing Save.
    /// </summary>
    private void OnResetEmulatorClicked()
    {
        // Both files sit under Application.persistentDataPath, the per-app folder Unity can write
        // to on every platform, joined with "/".
        var input  = Application.persistentDataPath + "/ShotsToEmulateInput.csv";
        var output = Application.persistentDataPath + "/ShotsToEmulateOutput.csv";
        if (Ui.EmulatorUiInput !=  null)
            Ui.EmulatorUiInput.text = input;
        if (Ui.EmulatorUiOutput !=  null)
            Ui.EmulatorUiOutput.text = output;

        // When a field is unassigned, its value is not saved here, because OnSaveEmulatorClicked
        // skips null fields.
        OnSaveEmulatorClicked();
    }

    /// <summary>
    /// Stores whatever text the fields hold, including an empty string. LoadEmulatorValues treats
    /// an empty string as missing and replaces it with the defaults.
    /// </summary>
    private void OnSaveEmulatorClicked()
    {
        if (Ui.EmulatorUiInput !=  null)
            PlayerPrefs.SetString("EmulatorInput", Ui.EmulatorUiInput.text);
        if (Ui.EmulatorUiOutput !=  null)
            PlayerPrefs.SetString("EmulatorOutput", Ui.EmulatorUiOutput.text);
    }

    /// <summary>
    /// Restores the emulator paths at startup. Both stored strings must be non-empty to be used. If
    /// either is missing, both fields are reset to the default paths and saved again.
    /// </summary>
    public void LoadEmulatorValues()
    {
        var input = PlayerPrefs.GetString("EmulatorInput");
        // Example: a stored input path with no stored output path falls through to the second
        // check, and both fields are then reset, so the stored input path is replaced as well.
        if (string.IsNullOrEmpty(input))
        {
            OnResetEmulatorClicked();
            OnSaveEmulatorClicked();
            return;
        }
        
        var output = PlayerPrefs.GetString("EmulatorOutput");
        // The stored input is known to be valid here, but a missing output still resets the pair
        // together so the two paths never come from different sources.
        if (string.IsNullOrEmpty(output))
        {
            OnResetEmulatorClicked();
            OnSaveEmulatorClicked();
            return;
        }
        
        // Fields are written only after both values pass, so the panel never shows half of a
        // stored pair.
        if (Ui.EmulatorUiInput != null)
            Ui.EmulatorUiInput.text = input;
        if (Ui.EmulatorUiOutput != null)
            Ui.EmulatorUiOutput.text = output;
    }

    /// <summary>
    /// Opening the panel is the one point where live service data is pulled into MMSDataStruct and
    /// put onto the controls. The panel state is then refreshed once right away, with no wait for
    /// the next Update.
    /// </summary>
    public void Show()
    {
        // Calling Show again while the panel is open returns here. It does not reload the service
        // data, so edits made on the panel are not overwritten.
        if (Ui.Panel.activeSelf) return;

        _isHidden = false;
        // Re-arms the first-event guard each time the panel opens.
        _ignorePopupListEvent = true;

        Ui.Panel.SetActive(true);
        // Must run before SetMMSDataValues so the controls show the service's current data rather
        // than whatever the struct held before.
        UpdateLocalMMSData();

        // Any exception from filling the controls, such as an unassigned toggle, is discarded.
        // Controls set before the failing line keep their new values and later ones keep their old
        // values, and UpdateValues still runs.
        try
        {
            SetMMSDataValues(MMSDataStruct);
        }
        catch (Exception)
        {
        }

        // Runs after _isHidden was cleared above; otherwise UpdateValues would return at once.
        UpdateValues();
    }
    /// <summary>
    /// Hides the panel without checking whether it is open, and sets _isHidden so UpdateValues
    /// stops updating the controls.
    /// </summary>
    public void Hide()
    {
        _isHidden = true;

        Ui.Panel.SetActive(false);
    }
    #endregion

    #region Internal Level Methods

    /// <summary>
    /// Copies the live service data into MMSDataStruct field by field. It does not touch the panel;
    /// SetMMSDataValues does that.
    /// </summary>
    private void UpdateLocalMMSData()
    {
        var mms = Security.SecurityWrapperService.Instance.MMSData;
        // With no service data or no feature-flag array, the method returns and MMSDataStruct
        // keeps whatever it held before, such as values from an earlier Show or from the
        // inspector.
        if (mms == null || mms.FeatureFlags == null) return;

        // Loads the raw flags into the named-flag object, then rebuilds FeatureFlags from that
        // object, so the two forms of the flags in the struct agree before the panel reads
        // mFeatureFlags.
        MMSDataStruct.mFeatureFlags.SetBitArray(mms.FeatureFlags);
        MMSDataStruct.FeatureFlags = MMSDataStruct.mFeatureFlags.GetBitArray();

        // The scalar fields come straight across. Any of the service's strings that are null stay
        // null here, and SetMMSDataValues shows them as empty text.
        MMSDataStruct.CustomerId = mms.CustomerID;
        MMSDataStruct.DataFormatVersion = mms.DataFormatVersion;
        MMSDataStruct.DeviceStatusFlag = mms.DeviceStatusFlag;
        MMSDataStruct.EsnVerificationCode = mms.ESNVerificationCode;
        MMSDataStruct.FirstUseDate = mms.FirstUseDate;
        MMSDataStruct.GraceDays = mms.GraceDays;
        MMSDataStruct.InitialRegistrationDate = mms.InitialRegistrationDate;
        MMSDataStruct.MemberFirstName = mms.MemberFirstName;
        MMSDataStruct.MemberLastName = mms.MemberLastName;
        MMSDataStruct.MemberPhone = mms.MemberPhone;
        MMSDataStruct.MembershipExpireDate = mms.MembershipExpireDate;
        MMSDataStruct.MembershipPackDate = mms.MembershipPackDate;
        MMSDataStruct.MembershipName = mms.MembershipName;
        MMSDataStruct.MembershipType = mms.MembershipType;
        MMSDataStruct.NewSystemGraceDays = mms.NewSystemGraceDays;
        MMSDataStruct.NewUnit = mms.NewUnit;
        MMSDataStruct.QuickAccessCode = mms.QuickAccessCode;
        MMSDataStruct.Registered = mms.Registered;
        MMSDataStruct.TotalShotsTaken = mms.TotalShotsTaken;
        MMSDataStruct.TotalShotsTakenLastUpdatedDate = mms.TotalShotsTakenLastUpdatedDate;
        MMSDataStruct.UnitType = mms.UnitType;
    }

    /// <summary>
    /// Refreshes only the three live readouts: the device's shot total, the local shot total and
    /// the forced-mode status. It returns early when the panel is hidden, so Update does no work
    /// for a closed panel beyond the activeSelf check.
    /// </summary>
    private void UpdateValues()
    {
        if (Ui == null) return;
        if (_isHidden) return;

        // The device total comes from the service's MMSData and is skipped when that data is
        // absent, leaving the old text. The local total is read from the service itself and is
        // always written when its field exists.
        if (Security.SecurityWrapperService.Instance.MMSData != null && Ui.DeviceTotalShotsCounter != null)
            Ui.DeviceTotalShotsCounter.text = Security.SecurityWrapperService.Instance.MMSData.TotalShotsTaken.ToString();

        // The two counters can differ, because they come from different sources on the service.
        if (Ui.LocalTotalShotsCounter != null)
            Ui.LocalTotalShotsCounter.text = Security.SecurityWrapperService.Instance.TotalShotsTaken.ToString();

        // Reassigned on every Update while the panel is open, so any manual change to this toggle
        // is overwritten by the service's state in the next frame.
        if (Ui.ForceAPModeStatus != null)
            Ui.ForceAPModeStatus.isOn = Security.SecurityWrapperService.Instance.IsBoxForcedInAPMode;
    }

    /// <summary>
    /// Writes a struct onto the panel: each named flag in mFeatureFlags to its toggle, Registered
    /// and NewUnit to toggles, and the string and number fields to inputs. Show uses it with
    /// MMSDataStruct and Load Default uses it with DefaultMMSDataStruct. Any unassigned control
    /// throws a NullReferenceException, which both callers discard.
    /// </summary>
    private void SetMMSDataValues(MMSDataStructForInspector mms)
    {
        // This method and SaveMMSFromPanelTo must use the same toggle-to-flag pairing. Several
        // toggle names differ from their flags (ProfileClubsToggle holds Profile_About, the TBD
        // and DalviRelFlag toggles hold other named flags), and a pairing changed on one side only
        // would move a flag to another bit on each save.
        Ui.MMSDataToggles.OverrideMmsDataToggle.isOn = OverrideMMSData;
        Ui.MMSDataToggles.ModulePracticeToggle.isOn = mms.mFeatureFlags.Module_Practice;
        Ui.MMSDataToggles.ModuleChallengesToggle.isOn = mms.mFeatureFlags.Module_Challenges;
        Ui.MMSDataToggles.ModuleCoursePlayToggle.isOn = mms.mFeatureFlags.Module_CoursePlay;
        Ui.MMSDataToggles.ModuleGameImprovemenToggle.isOn = mms.mFeatureFlags.Module_GameImprovement;
        Ui.MMSDataToggles.ModuleProfileToggle.isOn = mms.mFeatureFlags.Module_Profile;
        Ui.MMSDataToggles.ModuleMenusToggle.isOn = mms.mFeatureFlags.Module_Menus;
        Ui.MMSDataToggles.ModuleSettingsToggle.isOn = mms.mFeatureFlags.Module_Settings;

        Ui.MMSDataToggles.ChallengesClosestToPinToggle.isOn = mms.mFeatureFlags.Challenges_ClosestToPin;
        Ui.MMSDataToggles.ChallengesLongDriveToggle.isOn = mms.mFeatureFlags.Challenges_LongDrive;
        Ui.MMSDataToggles.ChallengesTargetsToggle.isOn = mms.mFeatureFlags.Challenges_Targets;
        Ui.MMSDataToggles.ChallengesHitTheCartGuyToggle.isOn = mms.mFeatureFlags.Challenges_HitTheCartGuy;
        Ui.MMSDataToggles.ChallengesBreakingWindowsToggle.isOn = mms.mFeatureFlags.Challenges_BreakingWindows;
        Ui.MMSDataToggles.ChallengesBattleshipToggle.isOn = mms.mFeatureFlags.Challenges_Battleship;

        Ui.MMSDataToggles.MenusSessionHistoryToggle.isOn = mms.mFeatureFlags.Menus_SessionHistory;
        Ui.MMSDataToggles.MenusNumericDisplayToggle.isOn = mms.mFeatureFlags.Menus_NumericDisplay;
        Ui.MMSDataToggles.MenusSettingsToggle.isOn = mms.mFeatureFlags.Menus_Settings;

        Ui.MMSDataToggles.SettingsCameraAngleDynamicToggle.isOn = mms.mFeatureFlags.Settings_CameraAngle_Dynamic;
        Ui.MMSDataToggles.SettingsCameraAngleFirstPersonToggle.isOn = mms.mFeatureFlags.Settings_CameraAngle_FirstPerson;
        Ui.MMSDataToggles.SettingsCameraAngleDownRangeToggle.isOn = mms.mFeatureFlags.Settings_CameraAngle_DownRange;
        Ui.MMSDataToggles.SettingsCameraAngleFollowTheBallToggle.isOn = mms.mFeatureFlags.Settings_CameraAngle_FollowTheBall;
        Ui.MMSDataToggles.SettingsCameraAngle45DegreeToggle.isOn = mms.mFeatureFlags.Settings_CameraAngle_45Degree;

        Ui.MMSDataToggles.SettingsTracersAllShotsToggle.isOn = mms.mFeatureFlags.Settings_Tracers_AllShots;
        Ui.MMSDataToggles.SettingsTracersLast5Toggle.isOn = mms.mFeatureFlags.Settings_Tracers_Last5;
        Ui.MMSDataToggles.SettingsTracersSingleShotToggle.isOn = mms.mFeatureFlags.Settings_Tracers_SingleShot;

        Ui.MMSDataToggles.SettingsGroundConditionsNormalToggle.isOn = mms.mFeatureFlags.Settings_GroundConditions_Normal;
        Ui.MMSDataToggles.SettingsGroundConditionsSoftToggle.isOn = mms.mFeatureFlags.Settings_GroundConditions_Soft;
        Ui.MMSDataToggles.SettingsGroundConditionsFirmToggle.isOn = mms.mFeatureFlags.Settings_GroundConditions_Firm;

        Ui.MMSDataToggles.SettingsEnvironmentalWindToggle.isOn = mms.mFeatureFlags.Settings_Environmental_Wind;
        Ui.MMSDataToggles.SettingsEnvironmentalHumidityToggle.isOn = mms.mFeatureFlags.Settings_Environmental_Humidity;
        Ui.MMSDataToggles.SettingsEnvironmentalAltitudeToggle.isOn = mms.mFeatureFlags.Settings_Environmental_Altitude;

        Ui.MMSDataToggles.SettingsGolferOrientationToggle.isOn = mms.mFeatureFlags.Settings_GolferOrientation;
        Ui.MMSDataToggles.SettingsSideSpinSideAxisToggle.isOn = mms.mFeatureFlags.Settings_SideSpinSideAxis;

        Ui.MMSDataToggles.ProfileMainToggle.isOn = mms.mFeatureFlags.Profile_Main;
        Ui.MMSDataToggles.ProfileHistoryToggle.isOn = mms.mFeatureFlags.Profile_History;
        Ui.MMSDataToggles.ProfileClubsToggle.isOn = mms.mFeatureFlags.Profile_About;
        Ui.MMSDataToggles.ProfileStatsToggle.isOn = mms.mFeatureFlags.Profile_Stats;
        Ui.MMSDataToggles.ProfileSelviZo360LinkToggle.isOn = mms.mFeatureFlags.Profile_SelviZo360Link;

        Ui.MMSDataToggles.CoursePlayWGTCTTHSingleToggle.isOn = mms.mFeatureFlags.CoursePlay_WGT_CTTH_SingleCourse;
        Ui.MMSDataToggles.CoursePlayWGTCTTHAllToggle.isOn = mms.mFeatureFlags.CoursePlay_WGT_CTTH_AllCourses;
        Ui.MMSDataToggles.CoursePlayWGTStrokePlayAllToggle.isOn = mms.mFeatureFlags.CoursePlay_WGT_StrokePlay_AllCourses;
        Ui.MMSDataToggles.CoursePlayWGTFeatureFlag1Toggle.isOn = mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag1;
        Ui.MMSDataToggles.CoursePlayWGTFeatureFlag2Toggle.isOn = mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag2;

        Ui.MMSDataToggles.CoursePlayTruGolfTeaserWareToggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_TeaserWare;
        Ui.MMSDataToggles.CoursePlayTruGolfConsumerSubscriptionToggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_ConsumerSubscription;
        Ui.MMSDataToggles.CoursePlayTruGolfCommercialSubscriptionToggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CommercialSubscribtion;
        Ui.MMSDataToggles.CoursePlayTruGolfFutureToggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_Future;
        Ui.MMSDataToggles.CoursePlayTruGolfStandardPack0Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_StandardPack0;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack1Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack1;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack2Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack2;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack3Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack3;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack4Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack4;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack5Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack5;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack6Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack6;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack7Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack7;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack8Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack8;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack9Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack9_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack10Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack10_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack11Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack11_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack12Toggle.isOn = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack12_future;

        Ui.MMSDataToggles.GameImprovementFittingCenterToggle.isOn = mms.mFeatureFlags.GameImprovement_FittingCenter;
        Ui.MMSDataToggles.GameImprovementSkyProToggle.isOn = mms.mFeatureFlags.GameImprovement_SkyPro;

        Ui.MMSDataToggles.CoursePlayPerfectGolfConsumerMembershipToggle.isOn = mms.mFeatureFlags.CoursePlay_PerfectGolf_Driving_Range_and_Practice_Package;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag1Toggle.isOn = mms.mFeatureFlags.CoursePlay_PerfectGolf_Basic_Simulation_Package;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag2Toggle.isOn = mms.mFeatureFlags.CoursePlay_Perfect_Golf_Premium_Package;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag3Toggle.isOn = mms.mFeatureFlags.CoursePlay_Perfect_Golf_Commercial_Package;

        Ui.MMSDataToggles.CoursePlayProTeeUnitedFullToggle.isOn = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FullMembershipNoRestrictions;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag1Toggle.isOn = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag1;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag2Toggle.isOn = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag2;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag3Toggle.isOn = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag3;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag4Toggle.isOn = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag4;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag5Toggle.isOn = mms.mFeatureFlags.CoursePlay_TestAccount_FlagOn;
        Ui.MMSDataToggles.CoursePlayTBD1Toggle.isOn = mms.mFeatureFlags.CoursePlay_TestAccount_FlagOff;
        Ui.MMSDataToggles.CoursePlayTBD2Toggle.isOn = mms.mFeatureFlags.CoursePlay_TBD_1;
        Ui.MMSDataToggles.CoursePlayTBD3Toggle.isOn = mms.mFeatureFlags.CoursePlay_TBD_2;
        Ui.MMSDataToggles.CoursePlayTBD4Toggle.isOn = mms.mFeatureFlags.CoursePlay_TBD_3;

        #region New Flags AP-S

        Ui.MMSDataToggles.ModuleClubCompareToggle.isOn = mms.mFeatureFlags.Module_ClubCompare;
        
        Ui.MMSDataToggles.DalviRelFlag76Toggle.isOn = mms.mFeatureFlags.Settings_Watch_Me;
        Ui.MMSDataToggles.DalviRelFlag77Toggle.isOn = mms.mFeatureFlags.Settings_PracticeGreen;
        Ui.MMSDataToggles.DalviRelFlag78Toggle.isOn = mms.mFeatureFlags.GameImprovement_SkillsAssessment;
        Ui.MMSDataToggles.DalviRelFlag79Toggle.isOn = mms.mFeatureFlags.Settings_SkillsAssessmentExportEnabled;

        Ui.MMSDataToggles.DalviRelFlag80Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Basic_One_Time_Fee;
        Ui.MMSDataToggles.DalviRelFlag81Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set1;
        Ui.MMSDataToggles.DalviRelFlag82Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set2;
        Ui.MMSDataToggles.DalviRelFlag83Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set3;
        Ui.MMSDataToggles.DalviRelFlag84Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set4;
        Ui.MMSDataToggles.DalviRelFlag85Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set5;
        Ui.MMSDataToggles.DalviRelFlag86Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set6;
        Ui.MMSDataToggles.DalviRelFlag87Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set7;
        Ui.MMSDataToggles.DalviRelFlag88Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set8;
        Ui.MMSDataToggles.DalviRelFlag89Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set9;
        Ui.MMSDataToggles.DalviRelFlag90Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set10;
        Ui.MMSDataToggles.DalviRelFlag91Toggle.isOn = mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Basic_Annual_Fee;

        Ui.MMSDataToggles.DalviRelFlag92Toggle.isOn = mms.mFeatureFlags.FitnessGolf_Flag;

        Ui.MMSDataToggles.DalviRelFlag93Toggle.isOn = mms.mFeatureFlags.V1_Interactive_Data_Integration;
        Ui.MMSDataToggles.DalviRelFlag94Toggle.isOn = mms.mFeatureFlags.V1_Interactive_FutureFlag1;
        Ui.MMSDataToggles.DalviRelFlag95Toggle.isOn = mms.mFeatureFlags.V1_Interactive_FutureFlag2;

        Ui.MMSDataToggles.DalviRelFlag96Toggle.isOn = mms.mFeatureFlags.DalviRelFlag96;
        Ui.MMSDataToggles.DalviRelFlag97Toggle.isOn = mms.mFeatureFlags.DalviRelFlag97;
        Ui.MMSDataToggles.DalviRelFlag98Toggle.isOn = mms.mFeatureFlags.DalviRelFlag98;
        Ui.MMSDataToggles.DalviRelFlag99Toggle.isOn = mms.mFeatureFlags.DalviRelFlag99;
        Ui.MMSDataToggles.DalviRelFlag100Toggle.isOn = mms.mFeatureFlags.GameImprovement_BagMapping;

        Ui.MMSDataToggles.DalviRelFlag101Toggle.isOn = mms.mFeatureFlags.Settings_DispersionCircles;
        Ui.MMSDataToggles.DalviRelFlag102Toggle.isOn = mms.mFeatureFlags.Settings_CameraAngleOffset;
        Ui.MMSDataToggles.DalviRelFlag103Toggle.isOn = mms.mFeatureFlags.Settings_Temperature;
        Ui.MMSDataToggles.DalviRelFlag104Toggle.isOn = mms.mFeatureFlags.Settings_DeviceLeveling_AlignmentMode;
        Ui.MMSDataToggles.DalviRelFlag105Toggle.isOn = mms.mFeatureFlags.DalviRelFlag105;
        Ui.MMSDataToggles.DalviRelFlag106Toggle.isOn = mms.mFeatureFlags.DalviRelFlag106;
        Ui.MMSDataToggles.DalviRelFlag107Toggle.isOn = mms.mFeatureFlags.DalviRelFlag107;
        Ui.MMSDataToggles.DalviRelFlag108Toggle.isOn = mms.mFeatureFlags.DalviRelFlag108;
        Ui.MMSDataToggles.DalviRelFlag109Toggle.isOn = mms.mFeatureFlags.DalviRelFlag109;
        Ui.MMSDataToggles.DalviRelFlag110Toggle.isOn = mms.mFeatureFlags.DalviRelFlag110;
        Ui.MMSDataToggles.DalviRelFlag111Toggle.isOn = mms.mFeatureFlags.DalviRelFlag111;
        #endregion
        // Registered and NewUnit are plain struct fields, not feature flags, so they are not part
        // of the FeatureFlags array.
        Ui.MMSDataToggles.RegisteredToggle.isOn = mms.Registered;
        Ui.MMSDataToggles.NewUnitToggle.isOn = mms.NewUnit;

        // The date inputs show the struct's string forms of the dates, the S-prefixed members.
        // SaveMMSFromPanelTo writes edits back into those same members.
        Ui.MMSDataInputs.LastLicenseCheckDateInput.text = mms.SMembershipPackDate ?? "";
        Ui.MMSDataInputs.ExpirationDateInput.text = mms.SMembershipExpireDate ?? "";
        Ui.MMSDataInputs.InitialRegistrationDateInput.text = mms.SInitialRegistrationDate ?? "";
        Ui.MMSDataInputs.FirstUseDateInput.text = mms.SFirstUseDate ?? "";
        Ui.MMSDataInputs.TotalShotsSaveDateInput.text = mms.STotalShotsTakenLastUpdatedDate ?? "";

        // Number fields are shown with their default ToString form, which ConvertToInt can parse
        // back. Any text it cannot parse becomes 0 when saved.
        Ui.MMSDataInputs.CustomerIdInput.text = mms.CustomerId.ToString();
        Ui.MMSDataInputs.MembershipTypeInput.text = mms.MembershipType.ToString();
        Ui.MMSDataInputs.MembershipNameInput.text = mms.MembershipName ?? "";
        Ui.MMSDataInputs.UnitTypeInput.text = mms.UnitType ?? "";
        Ui.MMSDataInputs.QuickAccessCodeInput.text = mms.QuickAccessCode ?? "";
        Ui.MMSDataInputs.MemberFirstNameInput.text = mms.MemberFirstName ?? "";
        Ui.MMSDataInputs.MemberLastNameInput.text = mms.MemberLastName ?? "";
        Ui.MMSDataInputs.MemberPhoneInput.text = mms.MemberPhone ?? "";
        Ui.MMSDataInputs.EsnVerificationCodeInput.text = mms.EsnVerificationCode ?? "";
        // DeviceStatusFlag is shown as a decimal number, not as separate bits.
        Ui.MMSDataInputs.DeviceStatusInput.text = mms.DeviceStatusFlag.ToString();
        Ui.MMSDataInputs.GraceDaysInput.text = mms.GraceDays.ToString();
        Ui.MMSDataInputs.NewSystemGraceDaysInput.text = mms.NewSystemGraceDays.ToString();
        Ui.MMSDataInputs.TotalShotsTakenInput.text = mms.TotalShotsTaken.ToString();
    }

    /// <summary>
    /// Reverses SetMMSDataValues: reads every toggle and input into the given struct, then rebuilds
    /// FeatureFlags. The struct is changed in place, so an exception partway through leaves it
    /// partly updated.
    /// </summary>
    private void SaveMMSFromPanelTo(MMSDataStructForInspector mms)
    {
        // The target is overwritten with the panel state as a whole. Any flag the panel has no
        // toggle for is left untouched, because only these named flags are assigned.
        mms.mFeatureFlags.Module_Practice = Ui.MMSDataToggles.ModulePracticeToggle.isOn;
        mms.mFeatureFlags.Module_Challenges = Ui.MMSDataToggles.ModuleChallengesToggle.isOn;
        mms.mFeatureFlags.Module_CoursePlay = Ui.MMSDataToggles.ModuleCoursePlayToggle.isOn;
        mms.mFeatureFlags.Module_GameImprovement = Ui.MMSDataToggles.ModuleGameImprovemenToggle.isOn;
        mms.mFeatureFlags.Module_Profile = Ui.MMSDataToggles.ModuleProfileToggle.isOn;
        mms.mFeatureFlags.Module_Menus = Ui.MMSDataToggles.ModuleMenusToggle.isOn;
        mms.mFeatureFlags.Module_Settings = Ui.MMSDataToggles.ModuleSettingsToggle.isOn;

        mms.mFeatureFlags.Challenges_ClosestToPin = Ui.MMSDataToggles.ChallengesClosestToPinToggle.isOn;
        mms.mFeatureFlags.Challenges_LongDrive = Ui.MMSDataToggles.ChallengesLongDriveToggle.isOn;
        mms.mFeatureFlags.Challenges_Targets = Ui.MMSDataToggles.ChallengesTargetsToggle.isOn;
        mms.mFeatureFlags.Challenges_HitTheCartGuy = Ui.MMSDataToggles.ChallengesHitTheCartGuyToggle.isOn;
        mms.mFeatureFlags.Challenges_BreakingWindows = Ui.MMSDataToggles.ChallengesBreakingWindowsToggle.isOn;
        mms.mFeatureFlags.Challenges_Battleship = Ui.MMSDataToggles.ChallengesBattleshipToggle.isOn;

        mms.mFeatureFlags.Menus_SessionHistory = Ui.MMSDataToggles.MenusSessionHistoryToggle.isOn;
        mms.mFeatureFlags.Menus_NumericDisplay = Ui.MMSDataToggles.MenusNumericDisplayToggle.isOn;
        mms.mFeatureFlags.Menus_Settings = Ui.MMSDataToggles.MenusSettingsToggle.isOn;

        mms.mFeatureFlags.Settings_CameraAngle_Dynamic = Ui.MMSDataToggles.SettingsCameraAngleDynamicToggle.isOn;
        mms.mFeatureFlags.Settings_CameraAngle_FirstPerson = Ui.MMSDataToggles.SettingsCameraAngleFirstPersonToggle.isOn;
        mms.mFeatureFlags.Settings_CameraAngle_DownRange = Ui.MMSDataToggles.SettingsCameraAngleDownRangeToggle.isOn;
        mms.mFeatureFlags.Settings_CameraAngle_FollowTheBall = Ui.MMSDataToggles.SettingsCameraAngleFollowTheBallToggle.isOn;
        mms.mFeatureFlags.Settings_CameraAngle_45Degree = Ui.MMSDataToggles.SettingsCameraAngle45DegreeToggle.isOn;

        mms.mFeatureFlags.Settings_Tracers_AllShots = Ui.MMSDataToggles.SettingsTracersAllShotsToggle.isOn;
        mms.mFeatureFlags.Settings_Tracers_Last5 = Ui.MMSDataToggles.SettingsTracersLast5Toggle.isOn;
        mms.mFeatureFlags.Settings_Tracers_SingleShot = Ui.MMSDataToggles.SettingsTracersSingleShotToggle.isOn;

        mms.mFeatureFlags.Settings_GroundConditions_Normal = Ui.MMSDataToggles.SettingsGroundConditionsNormalToggle.isOn;
        mms.mFeatureFlags.Settings_GroundConditions_Soft = Ui.MMSDataToggles.SettingsGroundConditionsSoftToggle.isOn;
        mms.mFeatureFlags.Settings_GroundConditions_Firm = Ui.MMSDataToggles.SettingsGroundConditionsFirmToggle.isOn;

        mms.mFeatureFlags.Settings_Environmental_Wind = Ui.MMSDataToggles.SettingsEnvironmentalWindToggle.isOn;
        mms.mFeatureFlags.Settings_Environmental_Humidity = Ui.MMSDataToggles.SettingsEnvironmentalHumidityToggle.isOn;
        mms.mFeatureFlags.Settings_Environmental_Altitude = Ui.MMSDataToggles.SettingsEnvironmentalAltitudeToggle.isOn;

        mms.mFeatureFlags.Settings_GolferOrientation = Ui.MMSDataToggles.SettingsGolferOrientationToggle.isOn;
        mms.mFeatureFlags.Settings_SideSpinSideAxis = Ui.MMSDataToggles.SettingsSideSpinSideAxisToggle.isOn;

        mms.mFeatureFlags.Profile_Main = Ui.MMSDataToggles.ProfileMainToggle.isOn;
        mms.mFeatureFlags.Profile_History = Ui.MMSDataToggles.ProfileHistoryToggle.isOn;
        // Paired the same way as in SetMMSDataValues: the Clubs toggle carries Profile_About.
        mms.mFeatureFlags.Profile_About = Ui.MMSDataToggles.ProfileClubsToggle.isOn;
        mms.mFeatureFlags.Profile_Stats = Ui.MMSDataToggles.ProfileStatsToggle.isOn;
        mms.mFeatureFlags.Profile_SelviZo360Link = Ui.MMSDataToggles.ProfileSelviZo360LinkToggle.isOn;

        mms.mFeatureFlags.CoursePlay_WGT_CTTH_SingleCourse = Ui.MMSDataToggles.CoursePlayWGTCTTHSingleToggle.isOn;
        mms.mFeatureFlags.CoursePlay_WGT_CTTH_AllCourses = Ui.MMSDataToggles.CoursePlayWGTCTTHAllToggle.isOn;
        mms.mFeatureFlags.CoursePlay_WGT_StrokePlay_AllCourses = Ui.MMSDataToggles.CoursePlayWGTStrokePlayAllToggle.isOn;
        mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag1 = Ui.MMSDataToggles.CoursePlayWGTFeatureFlag1Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag2 = Ui.MMSDataToggles.CoursePlayWGTFeatureFlag2Toggle.isOn;

        mms.mFeatureFlags.CoursePlay_TruGolf_TeaserWare = Ui.MMSDataToggles.CoursePlayTruGolfTeaserWareToggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_ConsumerSubscription = Ui.MMSDataToggles.CoursePlayTruGolfConsumerSubscriptionToggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CommercialSubscribtion = Ui.MMSDataToggles.CoursePlayTruGolfCommercialSubscriptionToggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_Future = Ui.MMSDataToggles.CoursePlayTruGolfFutureToggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_StandardPack0 = Ui.MMSDataToggles.CoursePlayTruGolfStandardPack0Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack1 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack1Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack2 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack2Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack3 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack3Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack4 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack4Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack5 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack5Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack6 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack6Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack7 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack7Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack8 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack8Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack9_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack9Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack10_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack10Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack11_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack11Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack12_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack12Toggle.isOn;

        mms.mFeatureFlags.GameImprovement_FittingCenter = Ui.MMSDataToggles.GameImprovementFittingCenterToggle.isOn;
        mms.mFeatureFlags.GameImprovement_SkyPro = Ui.MMSDataToggles.GameImprovementSkyProToggle.isOn;

        mms.mFeatureFlags.CoursePlay_PerfectGolf_Driving_Range_and_Practice_Package = Ui.MMSDataToggles.CoursePlayPerfectGolfConsumerMembershipToggle.isOn;
        mms.mFeatureFlags.CoursePlay_PerfectGolf_Basic_Simulation_Package = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag1Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_Perfect_Golf_Premium_Package = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag2Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_Perfect_Golf_Commercial_Package = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag3Toggle.isOn;

        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FullMembershipNoRestrictions = Ui.MMSDataToggles.CoursePlayProTeeUnitedFullToggle.isOn;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag1 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag1Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag2 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag2Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag3 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag3Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag4 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag4Toggle.isOn;
        // From here on, the toggle names are offset from the flags they hold: the fifth
        // feature-flag toggle saves a test-account flag, and the first TBD toggle saves the other
        // one. This matches the display side, so a round trip keeps each flag's value.
        mms.mFeatureFlags.CoursePlay_TestAccount_FlagOn = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag5Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TestAccount_FlagOff = Ui.MMSDataToggles.CoursePlayTBD1Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TBD_1 = Ui.MMSDataToggles.CoursePlayTBD2Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TBD_2 = Ui.MMSDataToggles.CoursePlayTBD3Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_TBD_3 = Ui.MMSDataToggles.CoursePlayTBD4Toggle.isOn;

        #region New Flags AP-S

        mms.mFeatureFlags.Module_ClubCompare = Ui.MMSDataToggles.ModuleClubCompareToggle.isOn;

        mms.mFeatureFlags.Settings_Watch_Me                              = Ui.MMSDataToggles.DalviRelFlag76Toggle.isOn;
        mms.mFeatureFlags.Settings_PracticeGreen                         = Ui.MMSDataToggles.DalviRelFlag77Toggle.isOn;
        mms.mFeatureFlags.GameImprovement_SkillsAssessment               = Ui.MMSDataToggles.DalviRelFlag78Toggle.isOn;
        mms.mFeatureFlags.Settings_SkillsAssessmentExportEnabled         = Ui.MMSDataToggles.DalviRelFlag79Toggle.isOn;

        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Basic_One_Time_Fee = Ui.MMSDataToggles.DalviRelFlag80Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set1               = Ui.MMSDataToggles.DalviRelFlag81Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set2               = Ui.MMSDataToggles.DalviRelFlag82Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set3               = Ui.MMSDataToggles.DalviRelFlag83Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set4               = Ui.MMSDataToggles.DalviRelFlag84Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set5               = Ui.MMSDataToggles.DalviRelFlag85Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set6               = Ui.MMSDataToggles.DalviRelFlag86Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set7               = Ui.MMSDataToggles.DalviRelFlag87Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set8               = Ui.MMSDataToggles.DalviRelFlag88Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set9               = Ui.MMSDataToggles.DalviRelFlag89Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Set10              = Ui.MMSDataToggles.DalviRelFlag90Toggle.isOn;
        mms.mFeatureFlags.CoursePlay_CreativeGolf3D_Basic_Annual_Fee   = Ui.MMSDataToggles.DalviRelFlag91Toggle.isOn;

        mms.mFeatureFlags.FitnessGolf_Flag = Ui.MMSDataToggles.DalviRelFlag92Toggle.isOn;

        mms.mFeatureFlags.V1_Interactive_Data_Integration = Ui.MMSDataToggles.DalviRelFlag93Toggle.isOn;
        mms.mFeatureFlags.V1_Interactive_FutureFlag1      = Ui.MMSDataToggles.DalviRelFlag94Toggle.isOn;
        mms.mFeatureFlags.V1_Interactive_FutureFlag2      = Ui.MMSDataToggles.DalviRelFlag95Toggle.isOn;

        mms.mFeatureFlags.DalviRelFlag96                      = Ui.MMSDataToggles.DalviRelFlag96Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag97                      = Ui.MMSDataToggles.DalviRelFlag97Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag98                      = Ui.MMSDataToggles.DalviRelFlag98Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag99                      = Ui.MMSDataToggles.DalviRelFlag99Toggle.isOn;
        mms.mFeatureFlags.GameImprovement_BagMapping         = Ui.MMSDataToggles.DalviRelFlag100Toggle.isOn;

        mms.mFeatureFlags.Settings_DispersionCircles          = Ui.MMSDataToggles.DalviRelFlag101Toggle.isOn;
        mms.mFeatureFlags.Settings_CameraAngleOffset          = Ui.MMSDataToggles.DalviRelFlag102Toggle.isOn;
        mms.mFeatureFlags.Settings_Temperature                = Ui.MMSDataToggles.DalviRelFlag103Toggle.isOn;
        mms.mFeatureFlags.Settings_DeviceLeveling_AlignmentMode = Ui.MMSDataToggles.DalviRelFlag104Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag105                      = Ui.MMSDataToggles.DalviRelFlag105Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag106                      = Ui.MMSDataToggles.DalviRelFlag106Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag107                      = Ui.MMSDataToggles.DalviRelFlag107Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag108                      = Ui.MMSDataToggles.DalviRelFlag108Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag109                      = Ui.MMSDataToggles.DalviRelFlag109Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag110                      = Ui.MMSDataToggles.DalviRelFlag110Toggle.isOn;
        mms.mFeatureFlags.DalviRelFlag111                      = Ui.MMSDataToggles.DalviRelFlag111Toggle.isOn;

        #endregion

        // These two flags are saved outside the FeatureFlags array, so they are not affected by
        // the GetBitArray call at the end.
        mms.Registered = Ui.MMSDataToggles.RegisteredToggle.isOn;
        mms.NewUnit = Ui.MMSDataToggles.NewUnitToggle.isOn;

        // Text is copied as typed, with no date parsing, so an empty field saves an empty string.
        // A null date from the service comes back as "" after a round trip.
        mms.SMembershipPackDate = Ui.MMSDataInputs.LastLicenseCheckDateInput.text;
        mms.SMembershipExpireDate = Ui.MMSDataInputs.ExpirationDateInput.text;
        mms.SInitialRegistrationDate = Ui.MMSDataInputs.InitialRegistrationDateInput.text;
        mms.SFirstUseDate = Ui.MMSDataInputs.FirstUseDateInput.text;
        mms.STotalShotsTakenLastUpdatedDate = Ui.MMSDataInputs.TotalShotsSaveDateInput.text;

        // Text that does not parse becomes 0. For example, "12a" or an empty field saves
        // CustomerId as 0.
        mms.CustomerId = ConvertToInt(Ui.MMSDataInputs.CustomerIdInput.text);
        // The cast keeps only the low byte in C#'s default unchecked context, so 300 is stored as
        // 44 and -1 as 255.
        mms.MembershipType = (byte)ConvertToInt(Ui.MMSDataInputs.MembershipTypeInput.text);
        mms.MembershipName = Ui.MMSDataInputs.MembershipNameInput.text;
        mms.UnitType = Ui.MMSDataInputs.UnitTypeInput.text;
        mms.QuickAccessCode = Ui.MMSDataInputs.QuickAccessCodeInput.text;
        mms.MemberFirstName = Ui.MMSDataInputs.MemberFirstNameInput.text;
        mms.MemberLastName = Ui.MMSDataInputs.MemberLastNameInput.text;
        mms.MemberPhone = Ui.MMSDataInputs.MemberPhoneInput.text;
        mms.EsnVerificationCode = Ui.MMSDataInputs.EsnVerificationCodeInput.text;
        mms.DeviceStatusFlag = (byte)ConvertToInt(Ui.MMSDataInputs.DeviceStatusInput.text);
        // The short casts wrap the same way: 40000 becomes -25536 in an unchecked context.
        mms.GraceDays = (short)ConvertToInt(Ui.MMSDataInputs.GraceDaysInput.text);
        mms.NewSystemGraceDays = (short)ConvertToInt(Ui.MMSDataInputs.NewSystemGraceDaysInput.text);
        mms.TotalShotsTaken = (short)ConvertToInt(Ui.MMSDataInputs.TotalShotsTakenInput.text);
        // Must run after every flag assignment above so FeatureFlags reflects all of them. Moving
        // it earlier would save the flags as they stood before this call.
        mms.FeatureFlags = mms.mFeatureFlags.GetBitArray();
    }

    /// <summary>
    /// Handles the Save Changes button. It rewrites MMSDataStruct from the panel, then stores its
    /// string form and the override toggle under two separate keys. If anything throws, the
    /// exception is discarded and neither key is written.
    /// </summary>
    private void SaveChanges()
    {
        try
        {
            // MMSDataStruct is overwritten even if the later PlayerPrefs writes never happen.
            SaveMMSFromPanelTo(MMSDataStruct);
            var jsonMms = MMSDataStruct.ToString();
            PlayerPrefs.SetString("MMSData", jsonMms);
            // Stored as 1 or 0, because PlayerPrefs has no bool type.
            PlayerPrefs.SetInt("OverrideMMS", Ui.MMSDataToggles.OverrideMmsDataToggle.isOn ? 1 : 0);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Never throws. Null, empty, non-numeric or out-of-range text all return 0, so callers cannot
    /// tell a typed 0 from a parse failure.
    /// </summary>
    private int ConvertToInt(string value)
    {
        int parced;
        return int.TryParse(value, out parced) ? parced : 0;
    }

    /// <summary>
    /// Returns the emulator input path from its field, or an empty string when the field is
    /// unassigned, so callers always get a non-null string.
    /// </summary>
    public string GetInputPath()
    {
        if (Ui.EmulatorUiInput != null)
            return Ui.EmulatorUiInput.text;
        return string.Empty;
    }

    /// <summary>
    /// Same rule as GetInputPath, for the output path field.
    /// </summary>
    public string GetOutputPath()
    {
        if (Ui.EmulatorUiOutput != null)
            return Ui.EmulatorUiOutput.text;
        return string.Empty;
    }

    #endregion Debug Panel Data

    #region Connect to Ravenna

    /// <summary>
    /// Handles a click on one entry in the device list. The device name is carried on the entry's
    /// UIEventListener, so each list item must set that parameter to a string.
    /// </summary>
    private void OnConnectToDeviceClick(GameObject go)
    {
        var button        = go.GetComponent<UIEventListener>();
        // An explicit cast, not "as": a parameter that is not a string throws
        // InvalidCastException, and then no connection is attempted and the panel stays open.
        var btDeviceName  = (string)button.parameter;

        Security.SecurityWrapperService.Instance.ConnectToDevice(btDeviceName);
        // The list closes right after the request is made, without waiting for the connection to
        // succeed.
        Ui.ConnectionPanel.SetActive(false);
    }

    #endregion Connect to Ravenna

    #region Events

    private void OnAutoConnectionClicked()
    {
    }

    private void OnAutoArmClicked()
    {
    }

    /// <summary>
    /// Button wrapper around Show, so a second press while the panel is open does nothing.
    /// </summary>
    private void OnShowButtonClicked()
    {
        Show();
    }

    private void OnHideButtonClicked()
    {
        Hide();
    }

    /// <summary>
    /// Button wrapper; all the saving logic is in SaveChanges.
    /// </summary>
    private void OnSaveChangesClick()
    {
        SaveChanges();
    }

    /// <summary>
    /// Same flow as SaveChanges, but into DefaultMMSDataStruct and the "DefaultMMSData" key. The
    /// override toggle is not saved, and an exception leaves the default struct partly updated with
    /// nothing written.
    /// </summary>
    private void OnSaveAsDefaultClick()
    {
        try
        {
            SaveMMSFromPanelTo(DefaultMMSDataStruct);
            var jsonMms = DefaultMMSDataStruct.ToString();
            PlayerPrefs.SetString("DefaultMMSData", jsonMms);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Only fills the panel from DefaultMMSDataStruct. Nothing is saved and MMSDataStruct is
    /// unchanged until Save Changes is pressed. The override toggle is reset from OverrideMMSData
    /// as part of this.
    /// </summary>
    private void OnLoadDefaultClick()
    {
        try
        {
            SetMMSDataValues(DefaultMMSDataStruct);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Logs the request before sending, so the current log includes this line. The true argument
    /// asks for the current log and false for the previous one.
    /// </summary>
    public void OnSendCurrentLogsClick()
    {
        AppLog.Log("Send current log to email", true);
        AppLog.SendToEmail(true);
    }

    private void OnSendPreviousLogsClick()
    {
        AppLog.Log("Send previous log to email", true);
        AppLog.SendToEmail(false);
    }

    /// <summary>
    /// The only effect is to clear the flag on the first call after Show. Later calls see it false
    /// and do nothing.
    /// </summary>
    private void OnMMSServerChanged()
    {
        if (_ignorePopupListEvent)
        {
            _ignorePopupListEvent = false;
        }
    }

    /// <summary>
    /// Passes the request straight to the security service with no panel-side check.
    /// </summary>
    private void OnArmBoxButtonClick()
    {
        Security.SecurityWrapperService.Instance.ArmBox();
    }

    private void OnDisarmBoxButtonClick()
    {
        Security.SecurityWrapperService.Instance.DisarmBox();
    }

    /// <summary>
    /// Builds one test shot from the ten range inputs, sends it through the security service, then
    /// stores the ranges so they come back after a restart.
    /// </summary>
    private void OnMakeShotButtonClick()
    {
        // int.Parse throws on empty or non-numeric text, such as "4.5". Then no shot is made and
        // no ranges are saved, because the later steps never run.
        int speedMin = int.Parse(Ui.MinShotSpeedInput.text);
        int speedMax = int.Parse(Ui.MaxShotSpeedInput.text);
        int horizontalAngleMin = int.Parse(Ui.MinHorizontalAngleInput.text);
        int horizontalAngleMax = int.Parse(Ui.MaxHorizontalAngleInput.text);
        int launchAngleMin = int.Parse(Ui.MinLaunchAngleInput.text);
        int launchAngleMax = int.Parse(Ui.MaxLaunchAngleInput.text);
        int minBS = int.Parse(Ui.MinBackSpinInput.text);
        int maxBS = int.Parse(Ui.MaxBackSpinInput.text);
        int minSS = int.Parse(Ui.MinSideSpinInput.text);
        int maxSS = int.Parse(Ui.MaxSideSpinInput.text);

        // The service instance is used through its test-shot interface, which provides
        // MakeTestShot.
        Security.IDalviRelSW writable = Security.SecurityWrapperService.Instance;
        // These are the int overloads of Random.Range, where the upper bound is excluded unless it
        // equals the lower one. With the default speed range of 45 to 45 every shot is 45, and a
        // range of -25 to 25 gives whole numbers from -25 to 24.
        DalviRelWrapper.RIPESpeedParamsType speed = new DalviRelWrapper.RIPESpeedParamsType()
        {
            horizontalAngle = UnityEngine.Random.Range(horizontalAngleMin, horizontalAngleMax),
            launchAngle = UnityEngine.Random.Range(launchAngleMin, launchAngleMax),
            totalSpeed = UnityEngine.Random.Range(speedMin, speedMax)
        };

        // Total spin is drawn on its own from the summed bounds rather than computed from the two
        // values drawn here. With the defaults that range is -2000 to 2000. The spin axis always
        // uses the fixed float range -30 to 30, where both ends can occur.
        DalviRelWrapper.RIPESpinParamsType spin = new DalviRelWrapper.RIPESpinParamsType()
        {
            backSpin = UnityEngine.Random.Range(minBS, maxBS),
            sideSpin = UnityEngine.Random.Range(minSS, maxSS),
            spinAxis = UnityEngine.Random.Range(-30f, 30f),
            totalSpin = UnityEngine.Random.Range(minBS + minSS, maxBS + maxSS)
        };

        // Carry and maximum height are passed as zero. Only speed and spin describe the shot.
        writable.MakeTestShot(speed, spin, new DalviRelWrapper.RIPEFlightParamsType() { carry = 0f, maxHeight = 0f });

        // Saving happens only after MakeTestShot returns, so a shot that throws leaves the stored
        // ranges as they were.
        PackSetting(DebugPanelSavingKeys.MinShotSpeed, speedMin);
        PackSetting(DebugPanelSavingKeys.MaxShotSpeed, speedMax);
        PackSetting(DebugPanelSavingKeys.MinHorizontalAngle, horizontalAngleMin);
        PackSetting(DebugPanelSavingKeys.MaxHorizontalAngle, horizontalAngleMax);
        PackSetting(DebugPanelSavingKeys.MinLaunchAngle, launchAngleMin);
        PackSetting(DebugPanelSavingKeys.MaxLaunchAngle, launchAngleMax);
        PackSetting(DebugPanelSavingKeys.MinBackSpin, minBS);
        PackSetting(DebugPanelSavingKeys.MaxBackSpin, maxBS);
        PackSetting(DebugPanelSavingKeys.MinSideSpin, minSS);
        PackSetting(DebugPanelSavingKeys.MaxSideSpin, maxSS);

        // Writes the whole settings object in one string, so each field is saved together with the
        // others.
        SaveSettings();
    }

    /// <summary>
    /// Fills the ten range inputs from the saved JSON, or from built-in defaults when nothing has
    /// been saved. It must run before the first test shot, because OnMakeShotButtonClick parses
    /// these inputs.
    /// </summary>
    public void LoadSavedSettings()
    {
        // A stored string replaces the in-memory object completely, so anything packed into it
        // before this call is dropped.
        if (PlayerPrefs.HasKey(SettingsKey))
            _savedSettings = new JSONObject(PlayerPrefs.GetString(SettingsKey));
        else
        {
            // The defaults only live in memory. They reach PlayerPrefs when the first test shot
            // calls SaveSettings.
            PackSetting(DebugPanelSavingKeys.MinShotSpeed, 45);
            PackSetting(DebugPanelSavingKeys.MaxShotSpeed, 45);
            PackSetting(DebugPanelSavingKeys.MinHorizontalAngle, -25);
            PackSetting(DebugPanelSavingKeys.MaxHorizontalAngle, 25);
            PackSetting(DebugPanelSavingKeys.MinLaunchAngle, 15);
            PackSetting(DebugPanelSavingKeys.MaxLaunchAngle, 15);
            PackSetting(DebugPanelSavingKeys.MinBackSpin, -1000);
            PackSetting(DebugPanelSavingKeys.MaxBackSpin, 1000);
            PackSetting(DebugPanelSavingKeys.MinSideSpin, -1000);
            PackSetting(DebugPanelSavingKeys.MaxSideSpin, 1000);
        }

        // Each value is shown with the JSON object's own ToString, so a stored number such as 45
        // appears as "45" and can be read again by int.Parse.
        Ui.MinShotSpeedInput.text = _savedSettings[DebugPanelSavingKeys.MinShotSpeed.ToString()].ToString();
        Ui.MaxShotSpeedInput.text = _savedSettings[DebugPanelSavingKeys.MaxShotSpeed.ToString()].ToString();
        Ui.MinHorizontalAngleInput.text = _savedSettings[DebugPanelSavingKeys.MinHorizontalAngle.ToString()].ToString();
        Ui.MaxHorizontalAngleInput.text = _savedSettings[DebugPanelSavingKeys.MaxHorizontalAngle.ToString()].ToString();
        Ui.MinLaunchAngleInput.text = _savedSettings[DebugPanelSavingKeys.MinLaunchAngle.ToString()].ToString();
        Ui.MaxLaunchAngleInput.text = _savedSettings[DebugPanelSavingKeys.MaxLaunchAngle.ToString()].ToString();
        Ui.MinBackSpinInput.text = _savedSettings[DebugPanelSavingKeys.MinBackSpin.ToString()].ToString();
        Ui.MaxBackSpinInput.text = _savedSettings[DebugPanelSavingKeys.MaxBackSpin.ToString()].ToString();
        Ui.MinSideSpinInput.text = _savedSettings[DebugPanelSavingKeys.MinSideSpin.ToString()].ToString();
        Ui.MaxSideSpinInput.text = _savedSettings[DebugPanelSavingKeys.MaxSideSpin.ToString()].ToString();
    }

    /// <summary>
    /// Updates an existing field in place or adds a new one, so each key appears only once in the
    /// object no matter how many shots are made.
    /// </summary>
    private void PackSetting(DebugPanelSavingKeys key, int value)
    {
        // Adding a field again would create a duplicate entry, so the key is checked before
        // AddField.
        if (_savedSettings.HasField(key.ToString()))
            _savedSettings[key.ToString()] = JSONObject.Create(value);
        else
            _savedSettings.AddField(key.ToString(), value);
    }

    /// <summary>
    /// Flushing PlayerPrefs to disk is left to Unity's normal timing.
    /// </summary>
    private void SaveSettings()
    {
        PlayerPrefs.SetString(SettingsKey, _savedSettings.ToString());
    }

    /// <summary>
    /// Toggles the device-list panel, so one button both opens and closes it.
    /// </summary>
    private void OnConnectToButtonClick()
    {
        Ui.ConnectionPanel.SetActive(!Ui.ConnectionPanel.activeSelf);
    }

    /// <summary>
    /// The log records the forced-mode state before the call, so it shows the value being replaced,
    /// not the new one.
    /// </summary>
    private void OnForceNetworkModeButtonClick()
    {
        // The value logged is read before ForceNetworkConnect runs.
        AppLog.Log($"Debug Panel. Force Network Mode: Set Force AP Mode to 0. IsInAPMode = {Security.SecurityWrapperService.Instance.IsBoxForcedInAPMode}", true);
        Security.SecurityWrapperService.Instance.ForceNetworkConnect();
    }

    private void OnForceDirectModeButtonClick()
    {
        AppLog.Log($"Debug Panel. Force Direct Mode: Set Force AP Mode to 1. IsInAPMode = {Security.SecurityWrapperService.Instance.IsBoxForcedInAPMode}", true);
        Security.SecurityWrapperService.Instance.ForceDirectConnect();
    }

    /// <summary>
    /// The log shows the handedness before the change, then sets right-handed by passing false. The
    /// left-hand handler passes true.
    /// </summary>
    private void OnRightHandButtonClick()
    {
        AppLog.Log("Debug Panel. Right Hand click. Current hand = " + (!Security.SecurityWrapperService.Instance.IsLefty ? "right" : "left"), true);
        Security.SecurityWrapperService.Instance.SetHandedness(false);
    }

    private void OnLeftHandButtonClick()
    {
        AppLog.Log("Debug Panel. Left Hand click. Current hand = " + (!Security.SecurityWrapperService.Instance.IsLefty ? "right" : "left"), true);
        Security.SecurityWrapperService.Instance.SetHandedness(true);
    }

    /// <summary>
    /// Asks the service to refresh its membership data. The panel controls are not refreshed
    /// afterwards; Show reloads them only when the panel is opened again.
    /// </summary>
    private void OnUpdateMMSButtonClick()
    {
        AppLog.Log("Debug Panel. Update MMS", true);
        Security.SecurityWrapperService.Instance.UpdateMMS();
    }

    /// <summary>
    /// The two shot-mode handlers log the request and then pass it to the service, which holds the
    /// mode state.
    /// </summary>
    private void OnSetModeNormalClick()
    {
        AppLog.Log("Debug Panel. Set mode Normal", true);
        Security.SecurityWrapperService.Instance.SetShotModeNormal();
    }

    private void OnSetModePuttingClick()
    {
        AppLog.Log("Debug Panel. Set mode Putting", true);
        Security.SecurityWrapperService.Instance.SetShotModePutting();
    }

    #endregion
}
