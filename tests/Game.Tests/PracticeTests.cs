using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Data;
using DalviRelWrapper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The practice area: fairways (JOBS #13), greens (#14) and the performance table (#15).</summary>
    public class PracticeTests : EngineTest
    {
        private static GameUIHolder Ui => CGameManager.instance.UiHolder;

        private static Shot LastShot => SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity();

        public override void Dispose()
        {
            LoginManager.SetSignedInUser(null);
            SynchronizationManager.Reset();
            base.Dispose();
        }

        private static void LoadRange(bool signedIn)
        {
            if (signedIn)
                LoginManager.SetSignedInUser(new User(7));
            Example.Scenes.LoadRange();
        }

        /// <summary>Opens the fairways panel and applies a difficulty tab and variant (their toggles' fields) at a
        /// distance.</summary>
        private static void Fairways(string tab, string variant, float distance)
        {
            Ui.PracticeAreaSettingsView.Show(true);
            Ui.PracticeAreaSettingsView.FairwaysClick();
            EngineHost.RunFrame();
            var view = Ui.FairwaysSettingsView;
            EngineHost.Get<Toggle>(view, tab).isOn = true;
            EngineHost.Get<Toggle>(view, variant).isOn = true;
            EngineHost.Get<Slider>(view, "distanceSlider").value = distance;
            view.Apply();
        }

        private static void Greens(int green, float distance)
        {
            Ui.PracticeAreaSettingsView.Show(true);
            Ui.PracticeAreaSettingsView.GreensClick();
            EngineHost.RunFrame();
            var view = Ui.PracticeGreensSettingsView;
            EngineHost.Get<Toggle[]>(view, "_fieldToggles")[green].isOn = true;
            EngineHost.Get<Slider>(view, "_distanceSlider").value = distance;
            view.Apply();
        }

        private static TFlightData Hit(float speed, float launchAngle, float direction, float backSpin) => RangeTests.Hit(speed, launchAngle, direction, backSpin, 0f);

        private static string Banner => string.Join(" ", new[] { "_hit", "_miss" }.Where(b => Ui.HitMissView.transform.Find(b).gameObject.activeSelf));

        private static string HudStatistics => string.Join(" ", new[] { "_shots", "_hits", "_misses", "_accuracy" }.Select(f => EngineHost.Get<Text>(Ui.PracticeAreaHudView, f).text));

        private static Shot Stored(Shot shot)
        {
            DataEntry.ForgetAll();
            return DataEntry.GetInstance<Shot>(shot.Id);
        }

        [Fact]
        public void AFairwayLandingInsideIsAHitAndOutsideAMissSavedOnTheShot()
        {
            LoadRange(true);
            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Assert.Equal("FAIRWAYS", EngineHost.Get<Text>(Ui.PracticeAreaHudView, "_header").text);
            Assert.Equal("2 EASY 200 yd", EngineHost.Get<Text>(Ui.PracticeAreaHudView, "_targetName").text + " " + EngineHost.Get<Text>(Ui.PracticeAreaHudView, "_targetDistance").text);

            Hit(140f, 12f, 0f, 2600f);
            Assert.Equal("_hit", Banner);
            var inside = LastShot;
            Hit(140f, 12f, 25f, 2600f);
            Assert.Equal("_miss", Banner);
            var outside = LastShot;

            Assert.Equal("2 1 1 50%", HudStatistics);
            Assert.Same(inside.Activity, outside.Activity);
            Assert.Equal((101, (int)PracticeAreaFieldType.Easy2, 200f), (inside.Activity.TypeId, inside.Activity.SubTypeId, inside.Activity.DistanceToTarget));
            Assert.Equal(1, Stored(inside).ChallengeScoreDetail);
            Assert.Equal(0, Stored(outside).ChallengeScoreDetail);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void AGreenLandingIsAHit()
        {
            LoadRange(true);
            Greens(0, 140f);
            var green = Object.FindObjectsOfType<PracticeGreensTargetView>().Single();
            Assert.Equal(140f * 0.9144f, green.transform.position.z, 2);

            var onGreen = Hit(100f, 24f, 0f, 9000f);
            Assert.InRange(onGreen.carry + onGreen.roll, 135f, 145f);
            Assert.Equal("_hit", Banner);
            Assert.Equal(1, Stored(LastShot).ChallengeScoreDetail);
            Hit(150f, 12f, 0f, 2500f);
            Assert.Equal("_miss", Banner);
            Assert.Equal("2 1 1 50%", HudStatistics);

            Ui.PracticeGreensSettingsView.BackClicked();
            EngineHost.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<PracticeGreensTargetView>());
            Assert.Equal("PRACTICE AREA", EngineHost.Get<Text>(Ui.PracticeAreaHudView, "_header").text);
        }

        [Fact]
        public void ThePerformanceTableGroupsAndCountsByGameFieldClubAndDistance()
        {
            LoadRange(true);
            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Hit(140f, 12f, 0f, 2600f);
            Hit(140f, 12f, 25f, 2600f);
            Ui.FairwaysSettingsView.BackClicked();
            Greens(0, 140f);
            Hit(100f, 24f, 0f, 9000f);
            Ui.PracticeGreensSettingsView.BackClicked();

            Ui.PracticeAreaSettingsView.FairwaysClick();
            EngineHost.Get<Toggle>(Ui.FairwaysSettingsView, "_performanceToggle").isOn = true;
            var rows = EngineHost.Get<List<IPerformaceItem>>(EngineHost.Get<GameObject>(Ui.FairwaysSettingsView, "_performanceContent").GetComponent<PerformanceView>(), "_performanceItems")
                .Select(row => string.Join(" | ", row.GameObject.GetComponentsInChildren<Text>().Select(t => t.text)));
            Assert.Equal(new[] { "FAIRWAYS | 2 EASY | Driver | 200 yd | 2 | 1 | 1 | 50%", "PRACTICE GREENS | 1 EASY | Driver | 140 yd | 1 | 1 | 0 | 100%" }, rows);

            // The same shots make one club's dispersion on the field, hidden while the setting is off.
            var ellipse = EngineHost.Get<List<GameFieldEllipseView>>(CGameManager.instance.FieldEllipses, "_dispersionEllipses").Single();
            Assert.False(ellipse.gameObject.activeSelf);
            Assert.NotEqual(Vector3.zero, ellipse.transform.localScale);
            Assert.Equal(Club.GetClubColorByIndex(0), ellipse.GetComponent<SpriteRenderer>().color);
        }

        [Fact]
        public void FieldWidthsAndAnglesFollowTheSettingAndReachTheTargetsMaterial()
        {
            var fields = (PracticeAreaFieldType[])Enum.GetValues(typeof(PracticeAreaFieldType));
            Assert.Equal(new[] { 65f, 65f, 65f, 40f, 40f, 40f, 20f, 20f, 20f }, fields.Select(f => new FairwaysSettings { FieldType = f }.Width));
            Assert.Equal(new[] { -30f, 0f, 30f, -30f, 0f, 30f, -30f, 0f, 30f }, fields.Select(FairwaysSettings.GetAngle));

            LoadRange(true);
            Fairways("_hardTabToggle", "_hard2Toggle", 150f);
            var row = EngineHost.Get<DistanceSlider>(Ui.FairwaysSettingsView, "distanceSlider").transform.parent.gameObject;
            Assert.False(row.activeSelf);
            Fairways("_hardTabToggle", "_hard3Toggle", 150f);
            Assert.True(row.activeSelf);

            var material = Object.FindObjectOfType<DogTargetHelper>().GetComponent<Renderer>().material;
            Assert.Equal(20f * 0.9144f / 365.76f, material.GetFloat("_Width"), 4);
            Assert.Equal(30.001f, material.GetFloat("_Angle"), 3);
            Assert.True(EngineHost.Get<GameObject>(Ui.FairwaysFieldView, "_dogTargetColumn").activeSelf);
            Hit(140f, 12f, 0f, 2600f);
            // At this width the fairway has bent away to the right at 150 yd before a straight drive lands.
            Assert.Equal("_miss", Banner);
        }

        [Fact]
        public void GuestsSeeHitOrMissButRecordNothing()
        {
            LoadRange(false);
            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Hit(140f, 12f, 0f, 2600f);

            Assert.Equal("_hit", Banner);
            Assert.Empty(EngineHost.Exceptions);
            Assert.Equal("0 0 0 0%", HudStatistics);
            Assert.Null(SessionAndActivityManager.Instance.CurrentActivity);
            Ui.PracticeAreaSettingsView.Show(true);
            EngineHost.Get<Toggle>(Ui.FairwaysSettingsView, "_performanceToggle").isOn = true;
            Assert.False(EngineHost.Get<GameObject>(Ui.FairwaysSettingsView, "_performanceContent").activeSelf);
        }

        [Fact]
        public void SettingsAreIgnoredWhileNoShotIsAwaited()
        {
            LoadRange(true);
            Security.IDalviRelSW device = Security.SecurityWrapperService.Instance;
            device.MakeTestShot(new RIPESpeedParamsType { totalSpeed = 120f, launchAngle = 14f }, new RIPESpinParamsType { backSpin = 5000f }, new RIPEFlightParamsType());
            EngineHost.RunFrames(10);
            Assert.Equal(CGameManager.GAME_SUBSTATE.WATCH_SHOT, CGameManager.instance.gameSubState);

            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Greens(0, 140f);
            Assert.False(Ui.PracticeAreaSettingsView.IsFairwayEnabled || Ui.PracticeAreaSettingsView.IsPracticeGreenEnabled);
            Assert.Null(SessionAndActivityManager.Instance.GetLastShotFromCurrentActivity().Activity.Parent);
            Assert.Equal("PRACTICE AREA", EngineHost.Get<Text>(Ui.PracticeAreaHudView, "_header").text);
            Assert.Empty(Object.FindObjectsOfType<PracticeGreensTargetView>());
        }

        [Fact]
        public void AClubChangeOpensANewSubActivity()
        {
            LoadRange(true);
            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Fairways("_easyTabToggle", "_easy2Toggle", 200f);
            Hit(140f, 12f, 0f, 2600f);
            var before = LastShot.Activity;

            // What the club selection raises when another club is chosen.
            ((Action)typeof(ClubPopUpManager).GetField("OnClubWasChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Ui.ClubPopUpManager))();
            Hit(140f, 12f, 25f, 2600f);
            var after = LastShot.Activity;

            Assert.NotSame(before, after);
            // The next activity stored: no empty one between them.
            Assert.Equal(before.Id + 1, after.Id);
            Assert.Same(before.Parent, after.Parent);
            Assert.Equal((before.SubTypeId, before.DistanceToTarget, before.AdditionalData), (after.SubTypeId, after.DistanceToTarget, after.AdditionalData));
            Assert.Equal("1 0 1 0%", HudStatistics);

            // BACK ends the game: a club change then neither opens a sub-activity nor shows the old target.
            Ui.FairwaysSettingsView.BackClicked();
            Ui.ClubPopUpManager.SetClub("7 Iron");
            Assert.False(EngineHost.Get<GameObject>(Ui.PracticeAreaHudView, "_extendedContent").activeSelf);
        }
    }
}
