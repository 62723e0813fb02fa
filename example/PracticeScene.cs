/*
 * Builds the range's practice area in two halves: world objects (the field, the dog-leg target,
 * the landing detector and nine green templates) and canvas panels (HUD, HIT/MISS banners, offline
 * target, practice, greens and fairways settings). BuildPracticeArea is the entry point. It stores
 * each built view on the GameUIHolder and hands the detector and the game manager what they need.
 * Private fields of views are filled through EngineHost.Set under the field's own name, so a
 * child's name must match that field. Panels, banners and templates are deactivated once their
 * children are in place.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The range's practice area. In the world: the field with its dog-leg fairway target (whose material holds the
    /// target's shape, read back by the landing test), the landing detector and the nine practice greens (inactive
    /// templates: flat collider parts on the "Driving Range Environment" layer whose texture is opaque on the green).
    /// On the canvas: the HUD, the HIT / MISS banner, the offline panel's target and the settings panels (practice
    /// area, greens, fairways with the performance table).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Each green part is put on this layer by name in BuildGreen.
        /// </summary>
        public const string GreensLayer = "Driving Range Environment";

        /// <summary>The dog-leg shader's own shape values, as fractions of the field.</summary>
        private static readonly (string name, float value)[] DogTargetShape =
            { ("_BorderTextureWidth", 0.005f), ("_TargetHorizontalLimit", 0.05f), ("_TargetVerticalLimit", 0.05f) };

        /// <summary>Green diameters in yards for easy, medium and hard; a green's variant number is its number of parts.</summary>
        private static readonly float[] GreenDiameters = { 30f, 20f, 12f };

        /// <summary>
        /// Index order matters: BuildGreen derives a green's difficulty from index / 3 and its part
        /// count from index % 3 + 1, and names it after PracticeAreaFieldType at the same index.
        /// The greens settings toggles follow this order too.
        /// </summary>
        public static readonly string[] FieldNames =
        {
            PracticeAreaController.Easy1FieldName, PracticeAreaController.Easy2FieldName, PracticeAreaController.Easy3FieldName,
            PracticeAreaController.Med4FieldName, PracticeAreaController.Med5FieldName, PracticeAreaController.Med6FieldName,
            PracticeAreaController.Hard7FieldName, PracticeAreaController.Hard8FieldName, PracticeAreaController.Hard9FieldName
        };

        /// <summary>
        /// Order of steps: the field and the detector first, then the greens, then the canvas
        /// views. The settings view is built before the HUD, because the HUD's settings button
        /// keeps a reference to it.
        /// </summary>
        private static void BuildPracticeArea(Canvas canvas, GameUIHolder ui, CGameManager manager)
        {
            var field = EngineHost.Spawn<GolfFieldFairwaysView>("GolfField");
            EngineHost.Spawn("_golfFieldNormal", field.transform);
            EngineHost.Spawn("_golfFieldFairways", field.transform).SetActive(false);
            EngineHost.Spawn("_dogTargetColumn", field.transform).SetActive(false);
            var dogTarget = EngineHost.Spawn("_dogTarget", field.transform, typeof(MeshRenderer), typeof(DogTargetHelper));
            // DogTargetMaterial makes a new material on each call, so this target and the offline
            // panel's image (below) get separate materials with the same shape values.
            dogTarget.GetComponent<MeshRenderer>().sharedMaterial = DogTargetMaterial();
            dogTarget.SetActive(false);
            var detect = EngineHost.Spawn<GreensDetectService>("GreensDetect");
            // The detector reads the target's shape through the helper on the same object that
            // carries the material set above.
            EngineHost.Set(detect, "_dogTargetHelper", dogTarget.GetComponent<DogTargetHelper>());
            EngineHost.Set(detect, "_detectHeight", 2f);
            manager.FieldEllipses = EngineHost.Spawn<GameFieldEllipses>("FieldEllipses");

            // A null parent leaves the greens root at the top of the scene rather than under the
            // field.
            var greens = EngineHost.Spawn("PracticeGreens", null).transform;
            // One material, with its disc texture, is shared by every part of every green.
            var greenMaterial = new Material();
            greenMaterial.SetTexture("_MainTex", DiscTexture());
            // Example: index 4 gives a medium green (20 yd) of two parts; the array's order
            // matches FieldNames.
            ui.PracticeGreensTargets = Enumerable.Range(0, FieldNames.Length).Select(i => BuildGreen(greens, i, greenMaterial)).ToArray();

            ui.FairwaysFieldView = field;
            ui.HitMissView = Spawn<HitMissView>("HitMiss", canvas);
            // Each banner is a child of the HIT/MISS view with a "Label" text child, hidden until
            // shown.
            foreach (var (name, label) in new[] { ("_hit", "HIT"), ("_miss", "MISS") })
            {
                var banner = EngineHost.Spawn(name, ui.HitMissView.transform);
                Label(banner, label);
                banner.SetActive(false);
            }
            ui.FairwaysOfflineView = Spawn<FairwaysOfflineView>("FairwaysOffline", canvas);
            var image = Spawn<Image>("_dogTargetImage", ui.FairwaysOfflineView);
            image.material = DogTargetMaterial();
            image.gameObject.SetActive(false);

            // The settings view is stored on the UI holder and kept locally for the sub-panels
            // built under it.
            var settings = ui.PracticeAreaSettingsView = Spawn<PracticeAreaSettingsView>("PracticeSettings", canvas);
            ui.PracticeAreaHudView = BuildHud(canvas, settings);
            Spawn<Text>("_header", settings);
            var main = EngineHost.Spawn("_mainContent", settings.transform).transform;
            LabelledButton(main, "Greens", "PRACTICE GREENS", settings.GreensClick);
            LabelledButton(main, "Fairways", "FAIRWAYS", settings.FairwaysClick);
            // Closing only hides the settings view; the other two buttons go to the view's own
            // handlers.
            LabelledButton(main, "Close", "CLOSE", () => settings.Show(false));
            ui.PracticeGreensSettingsView = BuildGreensSettings(settings);
            ui.FairwaysSettingsView = BuildFairwaysSettings(settings);
            // Hidden last, after its greens and fairways sub-panels are spawned as children.
            settings.gameObject.SetActive(false);
        }

        /// <summary>The lite HUD (header and settings button) and its extended part (target and statistics).</summary>
        private static PracticeAreaHudView BuildHud(Canvas canvas, PracticeAreaSettingsView settings)
        {
            // Wire-up: each stat row gets a child named by its caption, a "Label" text under it,
            // and under that label the text the HUD writes to.
            var hud = Spawn<PracticeAreaHudView>("PracticeHud", canvas);
            Spawn<Text>("_header", hud).text = "PRACTICE AREA";
            var button = EngineHost.Spawn("_settingsButton", hud.transform, typeof(Image), typeof(Button));
            button.GetComponent<Button>().onClick.AddListener(() => settings.Show(true));
            Label(button, "SETTINGS");
            var extended = EngineHost.Spawn("_extendedContent", hud.transform).transform;
            // Example: ("_hits", "HITS") builds _extendedContent/HITS/Label/_hits and assigns that
            // last Text to the HUD's _hits field.
            foreach (var (name, label) in new[] { ("_targetName", "TARGET"), ("_targetDistance", "AT"), ("_shots", "SHOTS"),
                         ("_hits", "HITS"), ("_misses", "MISSES"), ("_accuracy", "ACCURACY") })
                EngineHost.Set(hud, name, Spawn<Text>(name, Label(EngineHost.Spawn(label, extended), label)));
            hud.gameObject.SetActive(false);
            return hud;
        }

        /// <summary>A green of this field: round parts side by side, at the tee's height, until the greens place a copy.</summary>
        private static PracticeGreensTargetView BuildGreen(Transform greens, int index, Material material)
        {
            var green = EngineHost.Spawn<PracticeGreensTargetView>(((PracticeAreaFieldType)index).ToString(), greens);
            // Example: index 7 gives 7 % 3 + 1 = 2 parts of GreenDiameters[2] = 12 yd, which is 12
            // × 0.9144 = 10.97 m.
            int parts = index % 3 + 1;
            float diameter = GreenDiameters[index / 3] * 0.9144f;
            // Side by side, each part on its own square, so that the landing ray finds the part under the ball.
            for (int i = 0; i < parts; i++)
            {
                var part = EngineHost.Spawn("Part" + i, green.transform, typeof(PracticeGreensColliderView), typeof(BoxCollider), typeof(MeshRenderer));
                part.layer = LayerMask.NameToLayer(GreensLayer);
                // Centres the row on the green's origin. Three parts of diameter d sit at -d, 0
                // and d; two parts sit at -d/2 and d/2.
                part.transform.localPosition = new Vector3((i - (parts - 1) / 2f) * diameter, 0f, 0f);
                // Thin square boxes one diameter wide, so neighbouring parts touch edge to edge
                // without overlapping.
                part.GetComponent<BoxCollider>().size = new Vector3(diameter, 0.1f, diameter);
                part.GetComponent<MeshRenderer>().sharedMaterial = material;
            }
            // Inactive template; the returned view is stored in PracticeGreensTargets at its
            // field's index.
            green.gameObject.SetActive(false);
            return green;
        }

        private static PracticeGreensSettingsView BuildGreensSettings(PracticeAreaSettingsView settings)
        {
            var view = Spawn<PracticeGreensSettingsView>("_pgSettings", settings);
            EngineHost.Set(view, "_practiceArea", settings);
            var group = Spawn<ToggleGroup>("Greens", view);
            // One toggle per field, named and labelled with the field name, in FieldNames order.
            // Sharing the group keeps at most one on at a time.
            var toggles = FieldNames.Select(name => LabelledToggle(group, name, name)).ToArray();
            // The first field starts selected, so the panel never opens with nothing chosen.
            toggles[0].isOn = true;
            EngineHost.Set(view, "_fieldToggles", toggles);
            EngineHost.Set(view, "_distanceSlider", DistanceRow(view.transform, "_distanceSlider"));
            // The listeners run in the order given: the view applies its choice, then the whole
            // settings view is hidden.
            LabelledButton(view.transform, "Apply", "APPLY", view.Apply, () => settings.Show(false));
            LabelledButton(view.transform, "Back", "BACK", view.BackClicked);
            view.gameObject.SetActive(false);
            return view;
        }

        /// <summary>The fairways panel: settings and performance tabs; difficulty tabs with three variants each, the
        /// distance row, apply and back; the performance table with its row template.</summary>
        private static FairwaysSettingsView BuildFairwaysSettings(PracticeAreaSettingsView settings)
        {
            var view = Spawn<FairwaysSettingsView>("_fairwaySettings", settings);
            EngineHost.Set(view, "_practiceArea", settings);
            var top = Spawn<ToggleGroup>("Tabs", view);
            // The listener ignores the bool, so switching a tab on or off both reach the view's
            // handler.
            LabelledToggle(top, "SETTINGS", "_settingsToggle", view).onValueChanged.AddListener(on => view.SettingsClicked());
            LabelledToggle(top, "PERFORMANCE", "_performanceToggle", view).onValueChanged.AddListener(on => view.PerformanceClicked());

            var content = EngineHost.Spawn("_settingsContent", view.transform).transform;
            var complexity = Spawn<ToggleGroup>("Complexity", content);
            // Each difficulty gets a tab toggle and a group of three variant toggles named prefix
            // + number + "Toggle" (for example "_med2Toggle"). Each one is stored in the view's
            // field of that name, and any change refreshes the distance slider's visibility.
            foreach (var (tab, prefix, label) in new[] { ("_easyTabToggle", "_easy", "EASY"), ("_mediumTabToggle", "_med", "MEDIUM"), ("_hardTabToggle", "_hard", "HARD") })
            {
                LabelledToggle(complexity, label, tab, view).onValueChanged.AddListener(on => view.UpdateDistanceSliderVisiblity());
                var variants = Spawn<ToggleGroup>(label + " variants", content);
                for (int i = 1; i <= 3; i++)
                    LabelledToggle(variants, i.ToString(), prefix + i + "Toggle", view).onValueChanged.AddListener(on => view.UpdateDistanceSliderVisiblity());
            }
            // This view's field is named "distanceSlider", while the greens panel uses
            // "_distanceSlider"; the child's name must match each view's field.
            EngineHost.Set(view, "distanceSlider", DistanceRow(content, "distanceSlider"));
            LabelledButton(content, "Apply", "APPLY", view.Apply, () => settings.Show(false));
            LabelledButton(content, "Back", "BACK", view.BackClicked);
            // The settings content starts hidden; the tab handlers decide which content shows.
            content.gameObject.SetActive(false);

            PerformanceTable(view.transform, "_performanceContent");
            view.gameObject.SetActive(false);
            return view;
        }

        /// <summary>The performance table, hidden, with its row template (a PerformanceItemView) beside its rows.</summary>
        private static PerformanceView PerformanceTable(Transform parent, string name)
        {
            var performance = EngineHost.Spawn<PerformanceView>(name, parent);
            Spawn<Text>("_performancePracticeNameLabel", performance);
            var row = EngineHost.Spawn<PerformanceItemView>("_itemViewPrefab", EngineHost.Spawn("Rows", performance.transform).transform);
            // The view gets the row's GameObject as its item template; the row sits under "Rows"
            // with its eight cell texts.
            EngineHost.Set(performance, "_itemViewPrefab", row.gameObject);
            foreach (var cell in new[] { "_gameType", "_field", "_club", "_distance", "_shots", "_hits", "_misses", "_accuracy" })
                Spawn<Text>(cell, row);
            // Hidden so the template itself never shows as a table row.
            row.gameObject.SetActive(false);
            performance.gameObject.SetActive(false);
            return performance;
        }

        /// <summary>A distance slider of 10 to 300 (yards or metres) in a row of its own, with its step buttons' triggers
        /// (pointer down, then up) and its label.</summary>
        private static DistanceSlider DistanceRow(Transform parent, string name)
        {
            var slider = EngineHost.Spawn<DistanceSlider>(name, EngineHost.Spawn("DistanceRow", parent).transform);
            // The range is 10 to 300 in whatever unit is displayed; the slider itself does no unit
            // conversion.
            slider.minValue = 10f;
            slider.maxValue = 300f;
            foreach (var trigger in new[] { "_decreaseEventTrigger", "_increaseEventTrigger" })
            {
                var steps = Spawn<EventTrigger>(trigger, slider);
                // Entries carry only the event type, pointer down then pointer up; their callbacks
                // start empty.
                steps.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
                steps.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
            }
            Spawn<Text>("_distanceTxt", slider);
            return slider;
        }

        /// <summary>
        /// The label shown and the object name can differ. When a view is passed, the toggle is
        /// also assigned to the view's field named name.
        /// </summary>
        private static Toggle LabelledToggle(ToggleGroup group, string label, string name, Component view = null)
        {
            var toggle = Spawn<Toggle>(name, group);
            toggle.group = group;
            Label(toggle.gameObject, label);
            if (view != null) EngineHost.Set(view, name, toggle);
            return toggle;
        }

        /// <summary>
        /// Every given action is added to the click, in order, before the label child.
        /// </summary>
        private static void LabelledButton(Transform parent, string name, string label, params UnityAction[] actions)
        {
            var button = EngineHost.Spawn<Button>(name, parent);
            foreach (var action in actions) button.onClick.AddListener(action);
            Label(button.gameObject, label);
        }

        /// <summary>
        /// Returns the label's Text so callers can parent more objects under it, as BuildHud does.
        /// </summary>
        private static Text Label(GameObject owner, string text)
        {
            var label = Spawn<Text>("Label", owner.transform);
            label.text = text;
            return label;
        }

        private static Material DogTargetMaterial()
        {
            var material = new Material();
            // Only the three shape floats are set; the dog-leg target's size as a fraction of the
            // field lives in them.
            foreach (var (name, value) in DogTargetShape) material.SetFloat(name, value);
            return material;
        }

        /// <summary>A green's texture: opaque inside the circle, clear around it.</summary>
        private static Texture2D DiscTexture()
        {
            const int size = 32;
            var texture = new Texture2D(size, size);
            // A pixel is green when its centre lies within 16 px of the texture's centre. For
            // example, pixel (16,16) is 0.71 px off centre and is green, while corner pixel (0,0)
            // is 21.9 px off and stays clear.
            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                    texture.SetPixel(x, y, new Vector2(x + 0.5f - size / 2f, y + 0.5f - size / 2f).magnitude <= size / 2f ? Color.green : Color.clear);
            return texture;
        }
    }
}
