/*
 * Holds no logic of its own. It is a MonoBehaviour whose public fields are filled in the Unity
 * inspector with the debug panel's objects, buttons, input fields, counters and toggles, so other
 * code can reach all of them through one component. The membership record's controls sit in two
 * nested serializable classes, one of toggles and one of input fields, which the inspector shows
 * as foldable groups under MMSDataToggles and MMSDataInputs. Nothing here adds listeners, reads
 * values or checks that a reference was assigned, so a field left empty in the scene stays null
 * for whatever reads it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the debug panel: device commands, shot emulator, shot ranges and the membership record editor.
/// </summary>
public class DebugPanelUI : MonoBehaviour
{
    /// <summary>
    /// [Serializable] lets Unity store this plain class inside the component and draw it in the
    /// inspector. Without it, the MMSDataToggles field would not be serialized and none of these
    /// toggles could be assigned there.
    /// </summary>
    [Serializable]
    public class MMSToggles
    {
        /// <summary>
        /// There is one Toggle per membership flag, with RegisteredToggle and NewUnitToggle at the
        /// end. They are separate named fields rather than an array, and Unity matches serialized
        /// references by field name, so renaming one drops its assignment in the scene until it is
        /// assigned again.
        /// </summary>
        public Toggle OverrideMmsDataToggle, ModulePracticeToggle, ModuleChallengesToggle, ModuleCoursePlayToggle,
            ModuleGameImprovemenToggle, ModuleProfileToggle, ModuleMenusToggle, ModuleSettingsToggle,
            ChallengesClosestToPinToggle, ChallengesLongDriveToggle, ChallengesTargetsToggle,
            ChallengesHitTheCartGuyToggle, ChallengesBreakingWindowsToggle, ChallengesBattleshipToggle,
            MenusSessionHistoryToggle, MenusNumericDisplayToggle, MenusSettingsToggle,
            SettingsCameraAngleDynamicToggle, SettingsCameraAngleFirstPersonToggle,
            SettingsCameraAngleDownRangeToggle, SettingsCameraAngleFollowTheBallToggle,
            SettingsCameraAngle45DegreeToggle, SettingsTracersAllShotsToggle, SettingsTracersLast5Toggle,
            SettingsTracersSingleShotToggle, SettingsGroundConditionsNormalToggle,
            SettingsGroundConditionsSoftToggle, SettingsGroundConditionsFirmToggle, SettingsEnvironmentalWindToggle,
            SettingsEnvironmentalHumidityToggle, SettingsEnvironmentalAltitudeToggle,
            SettingsGolferOrientationToggle, SettingsSideSpinSideAxisToggle, ProfileMainToggle, ProfileHistoryToggle,
            ProfileClubsToggle, ProfileStatsToggle, ProfileSelviZo360LinkToggle, CoursePlayWGTCTTHSingleToggle,
            CoursePlayWGTCTTHAllToggle, CoursePlayWGTStrokePlayAllToggle, CoursePlayWGTFeatureFlag1Toggle,
            CoursePlayWGTFeatureFlag2Toggle, CoursePlayTruGolfTeaserWareToggle,
            CoursePlayTruGolfConsumerSubscriptionToggle, CoursePlayTruGolfCommercialSubscriptionToggle,
            CoursePlayTruGolfFutureToggle, CoursePlayTruGolfStandardPack0Toggle, CoursePlayTruGolfCoursePack1Toggle,
            CoursePlayTruGolfCoursePack2Toggle, CoursePlayTruGolfCoursePack3Toggle,
            CoursePlayTruGolfCoursePack4Toggle, CoursePlayTruGolfCoursePack5Toggle,
            CoursePlayTruGolfCoursePack6Toggle, CoursePlayTruGolfCoursePack7Toggle,
            CoursePlayTruGolfCoursePack8Toggle, CoursePlayTruGolfCoursePack9Toggle,
            CoursePlayTruGolfCoursePack10Toggle, CoursePlayTruGolfCoursePack11Toggle,
            CoursePlayTruGolfCoursePack12Toggle, GameImprovementFittingCenterToggle, GameImprovementSkyProToggle,
            CoursePlayPerfectGolfConsumerMembershipToggle, CoursePlayPerfectGolfFeatureFlag1Toggle,
            CoursePlayPerfectGolfFeatureFlag2Toggle, CoursePlayPerfectGolfFeatureFlag3Toggle,
            CoursePlayProTeeUnitedFullToggle, CoursePlayProTeeUnitedFeatureFlag1Toggle,
            CoursePlayProTeeUnitedFeatureFlag2Toggle, CoursePlayProTeeUnitedFeatureFlag3Toggle,
            CoursePlayProTeeUnitedFeatureFlag4Toggle, CoursePlayProTeeUnitedFeatureFlag5Toggle, CoursePlayTBD1Toggle,
            CoursePlayTBD2Toggle, CoursePlayTBD3Toggle, CoursePlayTBD4Toggle, ModuleClubCompareToggle,
            DalviRelFlag76Toggle, DalviRelFlag77Toggle, DalviRelFlag78Toggle, DalviRelFlag79Toggle,
            DalviRelFlag80Toggle, DalviRelFlag81Toggle, DalviRelFlag82Toggle, DalviRelFlag83Toggle,
            DalviRelFlag84Toggle, DalviRelFlag85Toggle, DalviRelFlag86Toggle, DalviRelFlag87Toggle,
            DalviRelFlag88Toggle, DalviRelFlag89Toggle, DalviRelFlag90Toggle, DalviRelFlag91Toggle,
            DalviRelFlag92Toggle, DalviRelFlag93Toggle, DalviRelFlag94Toggle, DalviRelFlag95Toggle,
            DalviRelFlag96Toggle, DalviRelFlag97Toggle, DalviRelFlag98Toggle, DalviRelFlag99Toggle,
            DalviRelFlag100Toggle, DalviRelFlag101Toggle, DalviRelFlag102Toggle, DalviRelFlag103Toggle,
            DalviRelFlag104Toggle, DalviRelFlag105Toggle, DalviRelFlag106Toggle, DalviRelFlag107Toggle,
            DalviRelFlag108Toggle, DalviRelFlag109Toggle, DalviRelFlag110Toggle, DalviRelFlag111Toggle,
            RegisteredToggle, NewUnitToggle;
    }

    /// <summary>
    /// This class is serializable for the same reason as MMSToggles, so the record's text fields
    /// can be assigned as one group under MMSDataInputs.
    /// </summary>
    [Serializable]
    public class MMSInputs
    {
        /// <summary>
        /// Every value is an InputField and so is held as text, dates and counts included. Nothing
        /// in this class parses, formats or validates it.
        /// </summary>
        public InputField LastLicenseCheckDateInput, ExpirationDateInput, InitialRegistrationDateInput,
            FirstUseDateInput, TotalShotsSaveDateInput, CustomerIdInput, MembershipTypeInput, MembershipNameInput,
            UnitTypeInput, QuickAccessCodeInput, MemberFirstNameInput, MemberLastNameInput, MemberPhoneInput,
            EsnVerificationCodeInput, DeviceStatusInput, GraceDaysInput, NewSystemGraceDaysInput,
            TotalShotsTakenInput;
    }

    public GameObject Root;
    public GameObject Panel;
    public GameObject ConnectionPanel;
    /// <summary>
    /// These are only references, and no onClick listener is added in this class.
    /// EmulateShotsEventListener is declared as a Button like the rest.
    /// </summary>
    public Button ShowButton, CloseButton, SaveChangesButton, SaveAsDefaultButton, LoadDefaultButton,
        SendCurrentLogsButton, SendPrevLogsButton, ArmBoxButton, DisarmBoxButton, MakeShotButton, ConnectToButton,
        ForceDirectModeButton, ForceNetworkModeButton, LeftHandButton, RightHandButton, SaveEmulatorButton,
        ResetEmulatorButton, EmulateShotsEventListener, UpdateMMSButton, SetModePuttingButton, SetModeNormalButton;
    /// <summary>
    /// EmulatorUiInput and EmulatorUiOutput are followed by min/max pairs for shot speed,
    /// horizontal angle, launch angle, backspin and side spin. Each bound is a separate text field,
    /// not tied to its partner here.
    /// </summary>
    public InputField EmulatorUiInput, EmulatorUiOutput, MinShotSpeedInput, MaxShotSpeedInput,
        MinHorizontalAngleInput, MaxHorizontalAngleInput, MinLaunchAngleInput, MaxLaunchAngleInput, MinBackSpinInput,
        MaxBackSpinInput, MinSideSpinInput, MaxSideSpinInput;
    /// <summary>
    /// There are two separate total-shot counters, one for the device and one local, and this class
    /// neither fills nor compares them.
    /// </summary>
    public Text DeviceTotalShotsCounter, LocalTotalShotsCounter;
    public Toggle ForceAPModeStatus;
    public MMSToggles MMSDataToggles;
    public MMSInputs MMSDataInputs;
}
