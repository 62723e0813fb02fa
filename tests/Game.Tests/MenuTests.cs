using System.Collections.Generic;
using System.Linq;
using DalviRelWrapper;
using Security;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The overlays (JOBS #1), the dashboard behind the licence check (#6), the launch-monitor status, battery
    /// and windows (#7) and the debug panel (#27), on the menu and range scenes with the refusing device stand-in.</summary>
    public class MenuTests : EngineTest
    {
        private static readonly string[] OverlayNames =
            { "UpgradeRequiredWindow", "EvaluationPeriodWindow", "BatteryPanel", "DebugPanel", "MenuPopup", "LoadingPanel" };

        private static UIData Overlays => MonoSingleton<UIData>.Singleton;

        private static Transform Canvas => GameObject.FindGameObjectWithTag("MainCanvas").transform;

        private static T Find<T>(string path) => Canvas.Find(path).GetComponent<T>();

        private static string Label(string path) => Find<Text>(path).text;

        private static IEnumerable<string> OverlaysOnCanvas()
            => Canvas.Cast<Transform>().Select(t => t.name).Where(n => n.Contains(" Level:"));

        private static void LoadMenu()
        {
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            EngineHost.RunFrame();
        }

        private static void Click(Button button) => Assert.True(EngineHost.Click(button));

        public override void Dispose()
        {
            var exceptions = new List<System.Exception>(EngineHost.Exceptions);
            base.Dispose();
            Assert.Empty(exceptions);
        }

        [Fact]
        public void EachSceneLoadBuildsTheOverlaysOnceAndTheLoadingPanelShowsAndHides()
        {
            LoadMenu();
            var overlays = Overlays;
            Assert.Equal(OverlayNames.Select(n => n + "(Clone) Level:0"), OverlaysOnCanvas());
            overlays.LoadingPanelData.Show();
            Assert.True(overlays.LoadingPanelData.LoadingPanelUi.gameObject.activeSelf);
            overlays.LoadingPanelData.Hide();
            Assert.False(overlays.LoadingPanelData.LoadingPanelUi.gameObject.activeSelf);

            Example.Scenes.LoadRange();
            Assert.Same(overlays, Overlays);
            Assert.Single(Object.FindObjectsOfType<UIData>());
            Assert.Equal(OverlayNames.Select(n => n + "(Clone) Level:1"), OverlaysOnCanvas());
        }

        [Fact]
        public void ModeButtonsOnlyWarnWhileTheLicenceIsRefusedAndLoadGoesBehindTheLoadingScreen()
        {
            CGameSelectManager.GameSelected = CGameManager.GAME_RULES_TYPE.None;
            LoadMenu();
            EngineHost.RunSeconds(3f);
            Assert.True(SecurityWrapperService.Instance.IsConnected);

            Assert.True(EngineHost.Click(Canvas.Find("Dashboard/Practice")));
            Assert.Equal("Please Verify Device Connectivity", Label("Dashboard/_dashboardUserFeedback"));
            EngineHost.RunSeconds(4.9f);
            Assert.True(Canvas.Find("Dashboard/_dashboardUserFeedback").gameObject.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.False(Canvas.Find("Dashboard/_dashboardUserFeedback").gameObject.activeSelf);
            Assert.Equal(CGameManager.GAME_RULES_TYPE.None, CGameSelectManager.GameSelected);
            Assert.Equal(Example.Scenes.MainMenu, EngineHost.ActiveSceneName);

            CGameSelectManager.GameSelected = CGameManager.GAME_RULES_TYPE.Practice;
            Object.FindObjectOfType<LoadLvls>().Load(Example.Scenes.Range);
            EngineHost.RunSeconds(1.5f);
            var bar = Canvas.GetComponentInChildren<AsyncSceneLoadingView>();
            Assert.Equal(0.5f, EngineHost.Get<Slider>(bar, "_loadingProgressBar").value, 1);
            Assert.Equal(Example.Scenes.MainMenu, EngineHost.ActiveSceneName);
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveSceneName == Example.Scenes.Range, 2f));
        }

        [Fact]
        public void StatusViewsFollowTheDeviceAndTheBatteryStaysHiddenWhileUnlicensed()
        {
            SecurityWrapperService.Instance.SetBattery(5f, false);
            LoadMenu();
            var device = Canvas.Find("Status/Device").GetComponentInChildren<Animator>();
            Assert.Equal("LOOKING FOR CONNECTION...", Label("Status/Dot/connectionLabel"));
            Assert.Equal("DISCOVERING...", Label("Status/Pill/_connStatusText"));
            Assert.Equal("Discovering", device.CurrentState);

            EngineHost.RunSeconds(1f);
            Assert.Equal("CHECKING LICENSE FILES...", Label("Status/Dot/connectionLabel"));
            Assert.Equal("PLEASE WAIT", Label("Status/Pill/_connStatusText"));

            EngineHost.RunSeconds(1f);
            Assert.Equal("CONNECTED", Label("Status/Dot/connectionLabel"));
            Assert.Equal("DIRECT MODE", Label("Status/Pill/_connStatusText"));
            Assert.Equal("Normal", device.CurrentState);
            EngineHost.RunSeconds(5.1f);
            Assert.Equal("", Label("Status/Dot/connectionLabel"));

            SecurityWrapperService.Instance.SetConnectionState(SecurityWrapperService.ConnectionStateType.NotConnected);
            EngineHost.RunFrame();
            Assert.Equal("NOT CONNECTED", Label("Status/Dot/connectionLabel"));
            Assert.Equal("NOT CONNECTED", Label("Status/Pill/_connStatusText"));

            // Connected with 5 % left, but unlicensed: no battery panel and no low-battery warning.
            SecurityWrapperService.Instance.SetConnectionState(SecurityWrapperService.ConnectionStateType.Connected);
            EngineHost.RunSeconds(10f);
            Assert.False(Overlays.BatteryPanelData.Ui.Root.activeSelf);
            Assert.False(Overlays.MenuPopupData.Ui.gameObject.activeSelf);
            var battery = Overlays.BatteryPanelData.Ui;
            battery.SetLowLevelBattery();
            var low = battery.BatteryFill.color;
            battery.SetGoodLevelBattery();
            Assert.NotEqual(low, battery.BatteryFill.color);
            Assert.Equal(battery.BatteryFill.color, battery.BatteryIcon.color);
        }

        [Fact]
        public void UpgradeAndEvaluationWindowsShowTheirTextsAndHideAfterTheirDelay()
        {
            LoadMenu();
            EngineHost.RunSeconds(3f);
            var upgrade = Overlays.UpgradeRequiredWindowData;
            var caller = Canvas.Find("Dashboard/BagMapping").gameObject;
            upgrade.Show(caller);
            Assert.True(upgrade.Ui.Root.activeSelf);
            Assert.Equal("UPGRADE REQUIRED", upgrade.Ui.Header.text);
            Assert.StartsWith("You must upgrade to the Premium Package", upgrade.Ui.WarningText.text);
            Assert.Equal(caller.transform.position, upgrade.Ui.Origin.position);
            EngineHost.RunSeconds(3.1f);
            Assert.False(upgrade.Ui.Root.activeSelf);

            SecurityWrapperService.Instance.SetConnectionState(SecurityWrapperService.ConnectionStateType.NotConnected);
            upgrade.Show(caller, null, "Plug it in");
            Assert.Equal("HARDWARE REQUIRED", upgrade.Ui.Header.text);
            Assert.Equal("Plug it in", upgrade.Ui.WarningText.text);

            var evaluation = Overlays.EvaluationPeriodWindowData;
            evaluation.Show(new DalviRelSW.MMSLicense { Header = "EVALUATION", Body = "Register your unit.",
                ValidationResult = STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK });
            Assert.Equal("Register your unit.", evaluation.Ui.WarningText.text);
            Assert.True(evaluation.Ui.RegisterDeviceButton.gameObject.activeSelf);
            Click(evaluation.Ui.BackgroundButton);
            Assert.True(evaluation.Ui.Root.activeSelf);
            EngineHost.RunSeconds(5.1f);
            Assert.False(evaluation.Ui.Root.activeSelf);

            // No delay: shown until the user presses a button.
            evaluation.Show(new DalviRelSW.MMSLicense { Header = "EVALUATION", Body = "Days left: 3" }, 0f);
            EngineHost.RunSeconds(10f);
            Assert.True(evaluation.Ui.Root.activeSelf);
        }

        [Fact]
        public void MenuPopupsShowInArrivalOrderAutoHideAndGiveTheirOwnButtons()
        {
            LoadMenu();
            var popups = Overlays.MenuPopupData;
            string clicked = null;
            popups.Show("FIRST", "Goes by itself", 2f, true);
            popups.Show(new MenuPopupData.MenuPopupParams { Header = "SECOND", Content = "Asks", Buttons = new List<MenuPopupData.MenuPopupButton>
                { new MenuPopupData.MenuPopupButton { ButtonHeader = "Later", ButtonHandler = () => clicked = "Later" } } });
            popups.Show("THIRD", "Last");
            var ui = popups.Ui;
            EngineHost.RunSeconds(1.9f);
            Assert.Equal("FIRST", ui.HeaderLabel.text);
            Assert.Empty(ui.Grid.GetComponentsInChildren<Button>());

            EngineHost.RunSeconds(0.2f);
            Assert.Equal("SECOND", ui.HeaderLabel.text);
            EngineHost.RunFrame();
            var later = ui.Grid.GetComponentsInChildren<Button>().Single();
            Assert.Equal("Later", later.transform.Find("Text").GetComponent<Text>().text);
            Click(later);
            Assert.Equal("Later", clicked);
            Assert.Equal("SECOND", ui.HeaderLabel.text);

            popups.HidePopup();
            Assert.Equal("THIRD", ui.HeaderLabel.text);
            popups.HidePopup();
            Assert.False(ui.gameObject.activeSelf);
        }

        [Fact]
        public void DebugPanelsRandomTestShotReachesTheRange()
        {
            Example.Scenes.LoadRange();
            var panel = Overlays.DebugPanelData.Ui;
            Click(panel.ShowButton);

            Click(panel.MakeShotButton);
            Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot && CFlightDataStorage.instance.ShotsCount == 1));
            var flight = CFlightDataStorage.instance.GetMostRecentFlight();
            Assert.Equal(45f, flight.totalSpeedMPH);
            Assert.Equal(15f, flight.launchAngle);
            Assert.InRange(flight.horizontalAngle, -25f, 24f);
            Assert.True(PlayerPrefs.HasKey("DebugPanelSettings"));
            Assert.Equal("1", panel.LocalTotalShotsCounter.text);

            EngineHost.PressKey(KeyCode.A);
            Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot && CFlightDataStorage.instance.ShotsCount == 2));
        }

        [Fact]
        public void DebugPanelsSavedOverrideGrantsNothing()
        {
            LoadMenu();
            var debug = Overlays.DebugPanelData;
            Assert.True(debug.DefaultMMSDataStruct.NewUnit);
            Click(debug.Ui.ShowButton);
            Assert.True(debug.Ui.MMSDataToggles.NewUnitToggle.isOn);
            Assert.Equal(SecurityWrapperService.Instance.MMSData.TotalShotsTakenLastUpdatedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                debug.Ui.MMSDataInputs.TotalShotsSaveDateInput.text);

            Assert.True(EngineHost.Click(debug.Ui.MMSDataToggles.OverrideMmsDataToggle));
            Assert.True(EngineHost.Click(debug.Ui.MMSDataToggles.ModuleClubCompareToggle));
            Assert.True(EngineHost.Click(debug.Ui.MMSDataToggles.SettingsGolferOrientationToggle));
            Click(debug.Ui.SaveChangesButton);
            Assert.Equal(1, PlayerPrefs.GetInt("OverrideMMS"));
            Assert.False(MembershipManager.GetAccess(STSWMMSFeatureFlagType.Module_ClubCompare));

            LoadMenu();
            debug = Overlays.DebugPanelData;
            Assert.True(debug.OverrideMMSData);
            Assert.True(debug.MMSDataStruct.mFeatureFlags.Module_ClubCompare);
            Assert.True(debug.MMSDataStruct.mFeatureFlags.Settings_GolferOrientation);
            Assert.False(MembershipManager.GetAccess(STSWMMSFeatureFlagType.Module_ClubCompare));
            Assert.False(MembershipManager.GetAccess(STSWMMSFeatureFlagType.Settings_GolferOrientation));
        }

        [Fact]
        public void DebugPanelCommandsTheDeviceKeepsEmulatorPathsAndSendsLogs()
        {
            LoadMenu();
            var panel = Overlays.DebugPanelData.Ui;
            var device = SecurityWrapperService.Instance;
            Assert.False(panel.MakeShotButton.gameObject.activeInHierarchy);
            Click(panel.ShowButton);

            Click(panel.LeftHandButton);
            Assert.True(device.IsLefty);
            Click(panel.ForceNetworkModeButton);
            Assert.Equal(RIPEBoxConnectionType.RIPE_BOX_CONNECTION_NETWORK_MODE, device.ConnectionType);
            Assert.False(device.IsConnected);
            Click(panel.DisarmBoxButton);
            Click(panel.MakeShotButton);
            Assert.Equal(0, device.TotalShotsTaken);

            EngineHost.TypeText(panel.EmulatorUiOutput, "/out.csv");
            Click(panel.SaveEmulatorButton);
            Assert.EndsWith("ShotsToEmulateOutput.csv/out.csv", PlayerPrefs.GetString("EmulatorOutput"));
            Click(panel.ResetEmulatorButton);
            Assert.Equal(DataPath + "/ShotsToEmulateOutput.csv", PlayerPrefs.GetString("EmulatorOutput"));

            Click(panel.SendCurrentLogsButton);
            Assert.StartsWith("mailto:?subject=Current%20log&body=", EngineHost.OpenedUrls.Last());
            Assert.Contains("Left%20Hand%20click", EngineHost.OpenedUrls.Last());
        }
    }
}
