/*
 * Builds scene objects in code through EngineHost. Overlays creates the UIData holder and fills
 * its private fields by name. Dashboard adds the dashboard and the connection-status views under a
 * given canvas. Member names are passed as strings, so they must match the fields of the spawned
 * components exactly; a renamed field is not caught at compile time. Each panel data object gets
 * its view member cleared by Unset before it is handed to UIData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The overlays' owner that every scene has, kept over scene loads, with the debug panel on.</summary>
        private static void Overlays()
        {
            var ui = EngineHost.Spawn<UIData>("UIData");
            EngineHost.Set(ui, "enableDebugPanel", true);
            // The overlays' views come from their prefabs when UIData builds them.
            EngineHost.Set(ui, "UiRoot", null);
            // Unset clears the named member and returns the same object, so the cleared data goes
            // straight into the UIData field in one expression.
            EngineHost.Set(ui, "mUpgradeRequiredWindowData", Unset(new UpgradeRequiredWindowData(), "Ui"));
            EngineHost.Set(ui, "mEvaluationPeriodWindowData", Unset(new EvaluationPeriodWindowData(), "Ui"));
            EngineHost.Set(ui, "mBatteryPanelData", Unset(new BatteryPanelData(), "Ui"));
            EngineHost.Set(ui, "_menuPopupData", Unset(new MenuPopupData(), "Ui"));
            // The loading panel's view member is LoadingPanelUi, not Ui as for the other panels.
            EngineHost.Set(ui, "_loadingPanelData", Unset(new LoadingPanelData(), "LoadingPanelUi"));
            EngineHost.Set(ui, "mDebugPanelData", Unset(new DebugPanelData(), "Ui"));
        }

        private static T Unset<T>(T data, string member)
        {
            EngineHost.Set(data, member, null);
            return data;
        }

        /// <summary>The dashboard with its mode buttons and feedback line, and the three launch-monitor status views.</summary>
        private static void Dashboard(Transform canvas)
        {
            var dashboard = EngineHost.Spawn<LoadLvls>("Dashboard", canvas);
            // The feedback text is spawned inactive, so nothing shows until something activates
            // it.
            EngineHost.Spawn("_dashboardUserFeedback", dashboard.transform, typeof(Text)).SetActive(false);
            Button(dashboard, "Practice", "Practice", dashboard.LoadPracticeLevel);
            Button(dashboard, "LongDrive", "Long drive", dashboard.LoadLongDrivChallenge);
            Button(dashboard, "TargetPractice", "Target practice", dashboard.LoadTargetPracticeChallenge);
            Button(dashboard, "ClosestToPin", "Closest to pin", dashboard.LoadClosestToPinChallenge);
            Button(dashboard, "SkillsAssessment", "Skills assessment", dashboard.LoadSkillsAssessment);
            Button(dashboard, "BagMapping", "Bag mapping", dashboard.LoadBagMapping);
            Button(dashboard, "WedgeMatrix", "Wedge matrix", dashboard.LoadWedgeMatrix);

            // One linear curve is shared by the device and pill views. It runs from 0 at time 0 to
            // 1 at time 0.5, so time 0.25 gives 0.5.
            var fill = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            var status = EngineHost.Spawn("Status", canvas).transform;
            var device = EngineHost.Spawn<UIConnectionStatusDevice>("Device", status);
            EngineHost.Set(device, "_fillCurve", fill);
            var dot = EngineHost.Spawn<UIConnectionStatusDot>("Dot", status);
            var spinner = EngineHost.Spawn("spinParentTransform", dot.transform);
            // The spin sprite does not sit directly under the dot: it sits under the
            // spinParentTransform child, which is itself under the dot.
            dot.spinSprite = EngineHost.Spawn("spinSprite", spinner.transform, typeof(Image));
            EngineHost.Set(EngineHost.Spawn<UIConnectionStatusPill>("Pill", status), "_fillCurve", fill);
        }
    }
}
