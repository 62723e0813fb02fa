/*
 * Drives the range scene through the main canvas to check the club-data panel, club choice and
 * comparison, and the swing sensor's values, tiles and dial. Each test loads the range and clicks
 * through named canvas paths. It then reads view fields through EngineHost and compares what is
 * shown with the flight data that the hits return. The static helpers all go through
 * CGameManager.instance, so they only work once a scene has created it. Sensor tests must call
 * EnableSensor before swinging. Dispose signs the user out and resets synchronisation before the
 * base teardown, so no user or pending save carries into the next test.
 */
using System.Linq;
using System.Threading;
using Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The club-data panel (JOBS #10), choosing and comparing clubs (#11) and the club sensor (#12).</summary>
    public class ClubsTests : EngineTest
    {
        /// <summary>
        /// Resolved on each access rather than cached, so it follows the game manager of whichever
        /// scene the current test loaded.
        /// </summary>
        private static ClubDataView Panel => CGameManager.instance.UiHolder.ClubDataView;
        private static ClubPopUpManager Clubs => CGameManager.instance.UiHolder.ClubPopUpManager;
        /// <summary>
        /// The partner text colour. Tests compare sensor-drawn values against it to tell them apart
        /// from ball-derived ones.
        /// </summary>
        private static readonly Color32 SensorColor = ClubData3pSettings.GetTextColorByPartnerId("SKYPRO");

        /// <summary>
        /// Reads the text of the Text component in the panel's named field, so assertions compare
        /// strings exactly as displayed, rounding included.
        /// </summary>
        private static string Text(string field) => EngineHost.Get<Text>(Panel, field).text;
        private static Color32 TileColor(string field) => EngineHost.Get<Image>(Panel, field).color;
        /// <summary>
        /// Paths are relative to MainCanvas. A missing object makes GameObject.Find return null,
        /// and the call then fails with a null reference.
        /// </summary>
        private static T Find<T>(string path) => GameObject.Find("MainCanvas/" + path).GetComponent<T>();
        /// <summary>
        /// Looks the toggle up under the popup's transform instead of with GameObject.Find, which
        /// skips inactive objects. This lets it find toggles while the popup is closed.
        /// </summary>
        private static ClubSelectionToggle Toggle(string name) => Clubs.transform.Find("_clubSelectionPopup/" + name).GetComponent<ClubSelectionToggle>();
        /// <summary>
        /// Asserts that the click landed, so a wrong path fails here rather than at a later, less
        /// clear assertion.
        /// </summary>
        private static void Click(string path) => Assert.True(EngineHost.Click(GameObject.Find("MainCanvas/" + path)));
        /// <summary>
        /// Shorthand for RangeTests.Hit with zero for its third and fifth arguments.
        /// </summary>
        private static TFlightData Hit(float speed, float launchAngle, float backSpin) => RangeTests.Hit(speed, launchAngle, 0f, backSpin, 0f);

        private static void OpenPanel()
        {
            Click("ClubDataButton");
            // Runs 2.5 seconds of engine time after the click, so the panel has opened and filled
            // its texts before anything is read.
            EngineHost.RunSeconds(2.5f);
        }

        private static void ChooseClub(string id)
        {
            // Opens the club popup first. The toggle is then clicked by its object name, which is
            // the club's type id such as "7I".
            Click("ClubPopUp/_clubSelectionButton");
            Click("ClubPopUp/_clubSelectionPopup/" + id);
        }

        /// <summary>From the panel: its button shows the instructions, whose switch starts the sensor.</summary>
        private static void EnableSensor()
        {
            OpenPanel();
            Click("ClubData/_skyProButton");
            // A frame between the two clicks lets the instructions view become active, so its
            // switch can be found.
            EngineHost.RunFrame();
            Click("ClubData/_instructionsView/_skyProSlider");
            // The closing click only follows once the sensor reports ready.
            Assert.True(WaitFor(() => SkyProBLEManager.IsReady));
            EngineHost.RunFrame();
            Click("ClubData/_instructionsView/Close");
        }

        public override void Dispose()
        {
            // Signs out before the base teardown, so the next test starts as a guest unless it
            // signs in itself.
            LoginManager.SetSignedInUser(null);
            SynchronizationManager.Reset();
            base.Dispose();
        }

        [Fact]
        public void PanelShowsTheLatestShotDeletesItAndCloses()
        {
            Example.Scenes.LoadRange();
            // Two shots are hit so that deleting the latest leaves the first one to be shown.
            var first = Hit(150f, 12f, 2500f);
            var latest = RangeTests.Hit(140f, 13f, 3f, 2700f, 400f);
            OpenPanel();

            // The panel shows the latest shot, with values rounded to whole numbers.
            Assert.Equal(Mathf.RoundToInt(latest.carry).ToString(), Text("_carry"));
            Assert.Equal(Mathf.RoundToInt(latest.roll).ToString(), Text("_roll"));
            // The total is the sum of the rounded carry and roll, not the rounded sum. A carry of
            // 150.6 and roll of 10.6 show 151 and 11, and the total reads 162 rather than 161.
            Assert.Equal((Mathf.RoundToInt(latest.carry) + Mathf.RoundToInt(latest.roll)).ToString(), Text("_total"));
            // Offline is shown without its sign, so a shot the same distance left or right of
            // centre reads the same.
            Assert.Equal(Mathf.Abs(Mathf.RoundToInt(latest.offline)).ToString(), Text("_offline"));
            var graph = EngineHost.Get<ClubDataGraphView>(Panel, "_graphView");
            Assert.Equal(latest.maxHeight.ToString("F1"), EngineHost.Get<Text>(graph, "_maxHeight").text);
            Assert.Equal(latest.travelTime.ToString("F1"), EngineHost.Get<Text>(graph, "_flightTime").text);
            // The max-height point and the gridlines share one scale: its height over a gridline's label is its y over that line's.
            var gridline = (RectTransform)EngineHost.Get<System.Collections.Generic.List<GameObject>>(graph, "_axises")[0].transform;
            // The check allows 0.02 on the ratio. For example, a max height of 30 over a gridline
            // labelled 20 gives 1.5, so the point's y must be 1.5 times the gridline's y.
            Assert.Equal(latest.maxHeight / float.Parse(gridline.GetChild(0).GetComponent<Text>().text), EngineHost.Get<RectTransform>(graph, "_maxHeightPoint").anchoredPosition.y / gridline.anchoredPosition.y, 0.02);
            // Both trajectory lines must have been given points.
            Assert.NotEmpty(EngineHost.Get<UILineRenderer>(graph, "_leftGraph").Points);
            Assert.NotEmpty(EngineHost.Get<UILineRenderer>(graph, "_rightGraph").Points);

            Click("ClubData/_deleteShotButton");
            // After 2.5 seconds the storage holds only the first shot, and the panel has switched
            // to show it.
            EngineHost.RunSeconds(2.5f);
            Assert.Same(first, Assert.Single(CFlightDataStorage.instance.GetFlights()));
            Assert.Equal(Mathf.RoundToInt(first.carry).ToString(), Text("_carry"));

            Click("ClubData/_closeButton");
            EngineHost.RunFrame();
            // Closing deactivates the panel's content object, not the panel component itself.
            Assert.False(Panel.ContentGO.activeSelf);
            // Once the panel is closed, the sensor's enable label is no longer among the texts on
            // screen.
            Assert.DoesNotContain("ENABLE SKYPRO", EngineHost.ScreenTexts());
            // Metric is switched on before reopening. The max height is then converted at 0.9144
            // metres per yard, so 30.0 yards reads as 27.4.
            UnitsConverter.Instance.IsMetricsEnabled = true;
            OpenPanel();
            Assert.Equal((first.maxHeight * 0.9144f).ToString("F1"), EngineHost.Get<Text>(graph, "_maxHeight").text);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheChosenClubNamesTheNextShots()
        {
            Example.Scenes.LoadRange();
            var button = Find<ClubSelectionButton>("ClubPopUp/_clubSelectionButton");
            // With no choice made yet, the button names the driver.
            Assert.Equal("Driver", EngineHost.Get<Text>(button, "_clubName").text);

            ChooseClub("7I");
            // Choosing a club closes the popup, so its toggle is no longer active in the
            // hierarchy.
            Assert.False(Toggle("7I").gameObject.activeInHierarchy);
            Assert.Equal("7 Iron", EngineHost.Get<Text>(button, "_clubName").text);
            var shot = Hit(120f, 16f, 7000f);
            // The choice is stamped on the next shots: both the display name and the type id come
            // from the chosen club.
            Assert.Equal("7 Iron", shot.clubName);
            Assert.Equal("7I", shot.clubTypeID);

            var dropdown = Find<ClubSelectionDropdown>("ClubPopUp/ClubDropdown");
            // The dropdown opens the same selection popup, so the wedge toggle is found under the
            // same path.
            Click("ClubPopUp/ClubDropdown");
            Click("ClubPopUp/_clubSelectionPopup/PW");
            Assert.Equal("Pitching Wedge", dropdown.ClubName);
            Assert.Equal("PW", Hit(100f, 24f, 9000f).clubTypeID);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ToggleGroupKeepsOneClubAndDeselectingLeavesNone()
        {
            Example.Scenes.LoadRange();
            var iron = Toggle("7I");
            var wedge = Toggle("PW");
            // The toggles share a group, so choosing the wedge after the iron turns the iron off.
            ChooseClub("7I");
            ChooseClub("PW");
            Assert.False(iron.IsOn);
            Assert.True(wedge.IsOn);

            // Choosing the selected club again turns it off rather than keeping one on. This
            // leaves no current club and shows the panel's block window.
            ChooseClub("PW");
            Assert.False(wedge.IsOn);
            Assert.Equal(Club.UNDEFINED, Clubs.CurrentClubName);
            Assert.True(EngineHost.Get<GameObject>(Panel, "_blockWindow").activeSelf);
        }

        /// <summary>Needs [menu]: MembershipManager reading the device's licence record, and UIData with its upgrade
        /// window on the range.</summary>
        [Fact]
        public void CompareIsRefusedWithTheUpgradeWindowWithoutLicence()
        {
            Example.Scenes.LoadRange();
            // The upgrade window belongs to UIData, which the range may not contain, so one is
            // spawned when none exists.
            if (Object.FindObjectOfType<UIData>() == null)
                EngineHost.Spawn<UIData>("UIData");
            ChooseClub("7I");
            // A shot with the iron comes first, so there is a club and a shot to compare.
            Hit(120f, 16f, 7000f);
            Click("ClubPopUp/_clubSelectionButton");

            Click("ClubPopUp/_clubSelectionPopup/_compareButton");

            // The refusal shows in three ways: the compare index stays at zero, the club name gets
            // no "#" suffix, and the upgrade window's text is on screen.
            Assert.Equal(0, Clubs.ClubCompareIdx);
            Assert.Equal("7 Iron", Clubs.CurrentClubName);
            Assert.Contains("UPGRADE REQUIRED", EngineHost.ScreenTexts());
        }

        [Fact]
        public void CompareGroupsAreNamedAsTheirTogglesUpToFive()
        {
            Example.Scenes.LoadRange();
            ChooseClub("7I");
            Hit(120f, 16f, 7000f);
            // Calls the compare handler directly six times, each time with the current club name.
            for (int i = 0; i < 6; i++)
                Clubs.OnClubCompareButtonClick(Clubs.CurrentClubName);

            // The index stops at five while the name still advances to "#6". The five compare
            // toggles then hold "#2" to "#6", and the last one is selected.
            Assert.Equal(5, Clubs.ClubCompareIdx);
            Assert.Equal("7 Iron#6", Clubs.CurrentClubName);
            Click("ClubPopUp/_clubSelectionButton");
            Assert.Equal(new[] { "7 Iron#2", "7 Iron#3", "7 Iron#4", "7 Iron#5", "7 Iron#6" },
                Enumerable.Range(1, 5).Select(i => Toggle("Compare" + i).ClubName));
            Assert.True(Toggle("Compare5").IsOn);
            // Shots in a compare group keep the base club's type id.
            Assert.Equal("7I", Hit(120f, 16f, 7000f).clubTypeID);
        }

        [Fact]
        public void SensorSwingIsShownConvertedAndSavedForTheSignedInUser()
        {
            // A signed-in user is needed for the swing to be saved to the database.
            LoginManager.SetSignedInUser(new User(7));
            Example.Scenes.LoadRange();
            EnableSensor();
            // Enabling the sensor flips the button's label and lights the connection indicator in
            // the instructions view.
            Assert.Equal("DISABLE SKYPRO", Text("_skyProButtonText"));
            Assert.True(EngineHost.Get<GameObject>(EngineHost.Get<SkyProInstructionsView>(Panel, "_instructionsView"), "_conectionIndicator").activeSelf);

            var flight = Hit(120f, 16f, 7000f);
            // Swing values are given in metres per second and radians: 40 m/s, then 0.1 and 0.3
            // rad.
            Example.Clubs.Swing(40f, 0.1f, 0.3f);
            // The sensor data arrives asynchronously and is attached to the latest flight. The
            // wait ends once that flight has a club speed.
            Assert.True(WaitFor(() => flight.clubHeadSpeed3p != null));
            EngineHost.RunSeconds(2.5f);

            // Values are shown converted. 40 m/s times 2.2369 is 89.5 mph, shown as 89. 0.1 rad is
            // 5.7 degrees and positive, so it reads UPWARD. 0.3 rad is 17.2 degrees of dynamic
            // loft.
            Assert.Equal("89", Text("_clubSpeed"));
            Assert.Equal("5.7", Text("_angleOfAttackValue"));
            Assert.Equal("UPWARD", Text("_attackOfAngleStringValue"));
            Assert.Equal("17.2", Text("_dynamicLoftValue"));
            // Sensor-drawn values take the partner colour; the swing path text does not.
            Assert.Equal(SensorColor, (Color32)EngineHost.Get<Text>(Panel, "_clubSpeed").color);
            Assert.NotEqual(SensorColor, (Color32)EngineHost.Get<Text>(Panel, "_swingPathValue").color);

            int activity = SessionAndActivityManager.Instance.CurrentActivity.Id;
            // Reset drops what is held in memory, so the shot read back comes from the database.
            SynchronizationManager.Reset();
            var saved = Assert.Single(DatabaseManager.GetHistoryShotsAsFlightData(activity));
            Assert.Equal("SKYPRO", saved.partnerId3p);
            // Values are saved in display units, not raw ones: 40 × 2.2369 mph and 0.3 × 57.29578
            // degrees, checked to three decimals.
            Assert.Equal(40f * 2.2369f, saved.clubHeadSpeed3p.Value, 3);
            Assert.Equal(0.3f * 57.29578f, saved.dynamicLoft3p.Value, 3);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TilesAreGreenInsideTheClubsRangeYellowCloseToItAndRedBeyond()
        {
            Example.Scenes.LoadRange();
            ChooseClub("7I");
            // The iron is chosen before the sensor is enabled, so the optimal ranges shown are the
            // 7 iron's.
            EnableSensor();
            var flight = Hit(120f, 21f, 8000f);
            // The attack angle is negative, so this swing is downward.
            Example.Clubs.Swing(38f, -0.07f, 0.4f);
            Assert.True(WaitFor(() => flight.clubHeadSpeed3p != null));
            EngineHost.RunSeconds(2.5f);

            // Launch angle 21 is 2 above the 15-19 range, so its tile is yellow. Backspin 8000 is
            // 700 above 6500-7300, so its tile is red. The descent angle lands inside 47-52, so
            // its tile is green.
            Assert.Equal("15-19", Text("_launchAngleOptimalRange"));
            Assert.Equal(new Color32(220, 196, 0, 255), TileColor("_launchAngleBg"));
            Assert.Equal("6500-7300", Text("_backSpinOptimalRange"));
            Assert.Equal(new Color32(184, 45, 45, 255), TileColor("_backSpinBg"));
            Assert.Equal("47-52", Text("_descentAngleOptimalRange"));
            // The descent angle is checked against the range first, so the green tile is known to
            // mean inside the range.
            Assert.InRange(flight.descentAngle, 47f, 52f);
            Assert.Equal(new Color32(130, 183, 2, 255), TileColor("_descentAngleBg"));
        }

        [Fact]
        public void ClubGraphicsShowTheClubsTypeAndMirrorForLeftHandedPlayers()
        {
            Example.Scenes.LoadRange();
            var side = EngineHost.Get<ClubDataLeftGraphicView>(Panel, "_leftGraphView");
            var top = EngineHost.Get<ClubDataRightGraphicView>(Panel, "_rightGraphView");
            var sideIron = side.transform.Find("_ironClub");
            var topIron = top.transform.Find("_ironClub");
            // DeltaAngle maps the Euler z, which Unity gives in 0 to 360, into -180 to 180, so a
            // turn of 344 reads as -16.
            float Angle(Transform club) => Mathf.DeltaAngle(0f, club.localRotation.eulerAngles.z);

            // The same club and values are used for a right-handed and then a left-handed player;
            // only the sign of the expected values changes.
            foreach (bool lefty in new[] { false, true })
            {
                side.SetClub("7 Iron", lefty);
                top.SetClub("7 Iron", lefty);
                // The views are called directly with fixed values rather than from a shot, so the
                // expected angles are known. 20 and -4 turn the side view's iron to -16 degrees,
                // and 3 and -1 turn the top view's iron to -2.
                side.UpdateView(20f, -4f, lefty);
                top.UpdateView(3f, -1f, lefty);
                float mirror = lefty ? -1f : 1f;
                Assert.True(sideIron.gameObject.activeSelf);
                // An iron name shows the iron model and hides the driver model.
                Assert.False(side.transform.Find("_driverClub").gameObject.activeSelf);
                // Mirroring uses an x scale of -1, and the angle is negated along with it.
                Assert.Equal(mirror, sideIron.localScale.x);
                Assert.Equal(-16f * mirror, Angle(sideIron), 3);
                Assert.Equal(mirror, topIron.localScale.x);
                Assert.Equal(-2f * mirror, Angle(topIron), 3);
            }
        }

        [Fact]
        public void ClubSpeedDialWaitsWhileTheSensorIsStillReading()
        {
            Example.Scenes.LoadRange();
            EnableSensor();
            // A swing whose values the sensor is still reading, then the read let through.
            void SwingHeld(float clubSpeed)
            {
                // HoldReads keeps the sensor's read pending. The wait confirms the read has
                // started before the test goes on.
                BLEInterface.HoldReads = true;
                Example.Clubs.Swing(clubSpeed, 0.1f, 0.3f);
                Assert.True(WaitFor(() => SkyProBLEManager.IsReadInProgress));
            }
            void Release()
            {
                BLEInterface.HoldReads = false;
                // Lifting the hold lets the read finish off the test thread. SpinUntil waits up to
                // five seconds for it, then the short sleep and one second of engine time let the
                // main thread apply the result.
                Assert.True(SpinWait.SpinUntil(() => !SkyProBLEManager.IsReadInProgress, 5000));
                Thread.Sleep(50);
                EngineHost.RunSeconds(1f);
            }
            SwingHeld(40f);

            // A shot hit while the read is pending has no club speed yet, so the dial shows 0
            // rather than an older value.
            var flight = Hit(120f, 16f, 7000f);
            Assert.EndsWith(": 0", Example.Program.DialText("clubSpeed"));

            Release();
            Assert.NotNull(flight.clubHeadSpeed3p);
            // Once released, the pending swing is attached to that shot and the dial shows 89,
            // from 40 m/s.
            Assert.EndsWith(": 89", Example.Program.DialText("clubSpeed"));

            // The older shot replayed while the next swing is still being read keeps its own club speed.
            SwingHeld(30f);
            var next = Hit(130f, 16f, 7000f);
            var displays = CGameManager.instance.UiHolder.NumericDisplays;
            // Steps back to the previous shot and replays it while the 30 m/s swing is still held.
            Assert.True(EngineHost.Click(EngineHost.Get<Button>(displays, "_prevShotButton")));
            Assert.True(EngineHost.RunUntil(() => displays.replayShotButton.gameObject.activeSelf));
            Assert.True(EngineHost.Click(displays.replayShotButton));
            EngineHost.RunFrames(1);
            // Waits for the replay to end before releasing, so the read completes after the
            // replay.
            Assert.True(EngineHost.RunUntil(() => !CGameManager.instance.IsReplay));
            Release();
            Assert.NotNull(next.clubHeadSpeed3p);
            // The dial shows 89 from the replayed older shot, not the 67 that 30 m/s would give,
            // while the newer shot still gets its own club speed.
            Assert.EndsWith(": 89", Example.Program.DialText("clubSpeed"));

            // A new session while a swing is still being read leaves the club speed dial at zero.
            SwingHeld(35f);
            Hit(125f, 16f, 7000f);
            // The session is renewed between the shot and the release, so the late read must not
            // reach the dial.
            CGameManager.instance.NewSession();
            Release();
            Assert.EndsWith(": 0", Example.Program.DialText("clubSpeed"));
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
