using System.IO;
using System.Linq;
using DalviRelWrapper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The practice range (JOBS #9), units (#8) and the shot emulator (#28).</summary>
    public class RangeTests : EngineTest
    {
        private NumericDisplays Displays => CGameManager.instance.UiHolder.NumericDisplays;

        private static string Dial(string name) => Example.Program.DialText(name);

        private string ShotNumber => EngineHost.Get<Text>(Displays, "_shotNumber").text;

        /// <summary>A test shot from the launch monitor, played until the game waits for the next one.</summary>
        internal static TFlightData Hit(float speed, float launchAngle, float direction, float backSpin, float sideSpin)
        {
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = speed, launchAngle = launchAngle, horizontalAngle = direction },
                new RIPESpinParamsType { backSpin = backSpin, sideSpin = sideSpin }, new RIPEFlightParamsType());
            Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot));
            return CFlightDataStorage.instance.GetMostRecentFlight();
        }

        private void Click(string button) => Assert.True(EngineHost.Click(EngineHost.Get<Button>(Displays, button)));

        [Fact]
        public void ShotsReachTheDialsInYardsAndInMetres()
        {
            Example.Scenes.LoadRange();

            var straight = Hit(140f, 12f, 0f, 2600f, 0f);
            Assert.Equal("BALL SPEED / MPH: 140", Dial("ballSpeed"));
            Assert.Equal("CARRY: " + Mathf.RoundToInt(straight.carry) + " yd", Dial("secondaryDistanceDisplay"));
            var hook = Hit(160f, 12f, 0f, 2600f, -900f);
            Assert.Equal("TOTAL DISTANCE: " + (Mathf.RoundToInt(hook.carry) + Mathf.RoundToInt(hook.roll)) + " yd", Dial("practiceTotalYds"));
            Assert.Equal("OFFLINE (yd): " + Mathf.RoundToInt(-hook.offline) + " left", Dial("practiceOffline"));
            Assert.Equal("2 / 2", ShotNumber);

            UnitsConverter.Instance.IsMetricsEnabled = true;
            EngineHost.RunSeconds(1f);

            Assert.Equal("BALL SPEED / KM/H: 257", Dial("ballSpeed"));
            Assert.Equal("CARRY: " + Mathf.RoundToInt(hook.carry * 0.9144f) + " m", Dial("secondaryDistanceDisplay"));
            Assert.Equal("OFFLINE (m): " + Mathf.RoundToInt(-hook.offline * 0.9144f) + " left", Dial("practiceOffline"));
            Assert.EndsWith("KM/H", EngineHost.Get<NumericData>(CGameManager.instance.UiHolder.NumericDisplaysStatic, "ballSpeed").GetTitle());
            Assert.Contains("OFFLINE (m)", EngineHost.Get<NumericData>(CGameManager.instance.UiHolder.NumericDisplaysStatic, "offline").GetTitle());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void SwitchingUnitsRelabelsAndReplacesAtOnce()
        {
            Example.Scenes.LoadRange();
            var markers = Object.FindObjectOfType<RangeMarkers>();
            var labels = Example.Scenes.DistanceDials.Select(d => Displays.transform.Find(d + "/degreeLabel").GetComponent<Text>());
            Assert.Equal(91.44f, markers.marker100R.transform.position.z - TFlightData.TeePosition.z, 2);
            Assert.All(labels, l => Assert.Equal("yd", l.text));
            CGameManager.instance.UiHolder.GameSettings.SetDistanceToTotal(false);

            UnitsConverter.Instance.IsMetricsEnabled = true;

            Assert.Equal(100f, markers.marker100R.transform.position.z - TFlightData.TeePosition.z, 2);
            Assert.All(labels, l => Assert.Equal("m", l.text));
            Assert.StartsWith("CARRY DISTANCE:", Dial("practiceTotalYds"));
        }

        [Fact]
        public void EmulatorPlaysEachLineAndWritesItsResultOrWhyNot()
        {
            string input = Path.Combine(Directory.CreateDirectory(DataPath).FullName, "in.csv"), output = Path.Combine(DataPath, "out.csv");
            File.WriteAllLines(input, new[] { "D 150 12 0 2500 0", "DR 150 12 0 fast 0", "7I,120,16,0,7000,0" });
            // The paths that the debug panel saved.
            PlayerPrefs.SetString("EmulatorInput", input);
            PlayerPrefs.SetString("EmulatorOutput", output);
            Example.Scenes.LoadRange();

            ShotsEmulatorController.EmulateShots();
            // A row comes once its shot is stored, not when the game next waits (a game that ends or trims never does).
            Assert.True(EngineHost.RunUntil(() => File.ReadAllLines(output).Length > 1));
            Assert.Equal(1, CFlightDataStorage.instance.ShotsCount);
            Assert.True(EngineHost.RunUntil(() => File.ReadAllLines(output).Length == 4));

            var rows = File.ReadAllLines(output).Skip(1).Select(r => r.Split(',')).ToArray();
            var flights = CFlightDataStorage.instance.GetFlights();
            Assert.Equal(2, flights.Count);
            Assert.Equal(new[] { "1", "D", "150.0" }, rows[0].Take(3));
            Assert.Equal(flights[0].carry.ToString("F1", System.Globalization.CultureInfo.InvariantCulture), rows[0][7]);
            Assert.StartsWith("invalid line", rows[1][1]);
            Assert.Equal(new[] { "3", "7I", "120.0", "16.0" }, rows[2].Take(4));
            Assert.True(flights[1].carry < flights[0].carry);
            Assert.Equal("7 Iron", flights[1].clubName);

            // A line's back and side spin read as the same shot as its total spin and axis: 3000 rpm at 10 degrees.
            var pair = BatchShotData.CreateShot("D 150 12 0 2954 521", false);
            var total = BatchShotData.CreateShot("D 150 12 0 3000 10", true);
            Assert.Equal(total.BackSpin, pair.BackSpin, 0);
            Assert.Equal(10f, pair.SpinAxis, 1);
        }

        [Fact]
        public void SelectionDeleteAndNewSessionActOnTheRightShot()
        {
            Example.Scenes.LoadRange();
            var first = Hit(100f, 14f, 0f, 3000f, 0f);
            var second = Hit(120f, 14f, 0f, 3000f, 0f);
            var third = Hit(140f, 14f, 0f, 3000f, 0f);

            Click("_prevShotButton");
            Click("_prevShotButton");
            Click("_nextShotButton");
            Assert.Equal("2 / 3", ShotNumber);
            Assert.Equal("BALL SPEED / MPH: 120", Dial("ballSpeed"));
            // Refreshing the averages keeps the selected shot on the ball speed dial.
            Displays.UpdateCurrentAvg();
            EngineHost.RunSeconds(1f);
            Assert.Equal("BALL SPEED / MPH: 120", Dial("ballSpeed"));
            Click("deleteShotButton");
            EngineHost.RunSeconds(1f);

            Assert.Equal(new[] { first, third }, CFlightDataStorage.instance.GetFlights());
            Assert.Equal("2 / 2", ShotNumber);
            Assert.Equal("BALL SPEED / MPH: 140", Dial("ballSpeed"));
            Assert.Equal(2, CGameManager.instance.UiHolder.TracerManager.GetComponentsInChildren<LineRenderer>().Length);
            float average = (Mathf.RoundToInt(first.carry) + Mathf.RoundToInt(first.roll) + Mathf.RoundToInt(third.carry) + Mathf.RoundToInt(third.roll)) / 2f;
            Assert.Equal("AVG TOTAL: " + Mathf.RoundToInt(average) + " yd", Dial("avgTotal"));

            CGameManager.instance.NewSession();
            EngineHost.RunFrames(2);
            Assert.Equal(0, CFlightDataStorage.instance.ShotsCount);
            Assert.Equal("0 / 0", ShotNumber);
            Assert.Empty(CGameManager.instance.UiHolder.TracerManager.GetComponentsInChildren<LineRenderer>());
            Assert.False(Displays.deleteShotButton.gameObject.activeSelf);
            var next = Hit(130f, 14f, 0f, 3000f, 0f);
            Assert.Equal(Mathf.RoundToInt(next.carry).ToString(), EngineHost.Get<Text>(EngineHost.Get<NumericData>(CGameManager.instance.UiHolder.NumericDisplaysStatic, "secondaryDistanceDisplay"), "dataAmount").text);
        }

        [Fact]
        public void ReplayFliesTheSelectedShotAgainWithoutStoringIt()
        {
            Example.Scenes.LoadRange();
            var first = Hit(100f, 20f, 0f, 6000f, 0f);
            Hit(150f, 12f, 0f, 2500f, 0f);
            Click("_prevShotButton");

            Click("replayShotButton");
            EngineHost.RunFrames(1);
            Assert.True(CGameManager.instance.IsReplay);
            Assert.False(Displays.replayShotButton.gameObject.activeSelf);
            var ball = CSimulationManager.instance.ball;
            Assert.Equal(first.trajectory.Last().location.z + first.roll * 0.9144f, ball.GetTrajectory().GetRestingPosition().z, 1);
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = 90f }, new RIPESpinParamsType(), new RIPEFlightParamsType());

            Assert.True(EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot));
            EngineHost.RunSeconds(1f);
            Assert.False(CGameManager.instance.IsReplay);
            Assert.Equal(2, CFlightDataStorage.instance.ShotsCount);
            Assert.Equal("1 / 2", ShotNumber);
            Assert.Equal("BALL SPEED / MPH: 100", Dial("ballSpeed"));
        }

        [Fact]
        public void PauseMenuExitLeavesThroughTheExitPanelToTheMainMenu()
        {
            Example.Scenes.LoadRange();
            var ui = CGameManager.instance.UiHolder;
            Assert.True(EngineHost.Click(GameObject.Find("MenuButton")));
            Assert.True(EngineHost.Click(EngineHost.Get<Button>(ui.PauseMenuObj.GetComponent<PauseMenu>(), "_exitButton")));
            EngineHost.RunSeconds(1f);
            Assert.True(ui.GameExitPanel.IsActive);
            Assert.Contains("RESUME", EngineHost.ScreenTexts());

            Assert.True(EngineHost.Click(ui.GameExitPanel.transform.Find("_exitButton")));
            Assert.True(CGameManager.instance.shutdownComplete);
            EngineHost.RunFrames(1);

            Assert.Equal(Example.Scenes.MainMenu, EngineHost.ActiveSceneName);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
