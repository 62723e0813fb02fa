using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The practice range scene: the game manager with the flight store and the simulation, the range (tee, ball, pin,
    /// camera, yard markers, centre line) and the canvas with the dials, the shot and club-data panels, the pause menu
    /// and the exit panel; the practice area's parts come from PracticeScene.cs. Children named like a component's
    /// fields are the ones the scene fills those fields with.
    /// </summary>
    public static partial class Scenes
    {
        public const string Range = "OLD_DrivingRange_Mountain_new";

        /// <summary>The dials whose unit label follows the distance units.</summary>
        public static readonly string[] DistanceDials = { "practiceTotalYds", "secondaryDistanceDisplay", "avgTotal", "_shotHeight" };

        private static T Spawn<T>(string name, Component parent) where T : Component => EngineHost.Spawn<T>(name, parent.transform);

        /// <summary>Loads the range for practice, as the dashboard's practice button selects it.</summary>
        public static void LoadRange()
        {
            CGameSelectManager.GameSelected = CGameManager.GAME_RULES_TYPE.Practice;
            EngineHost.LoadScene(Range);
            EngineHost.RunFrames(2);
        }

        private static void BuildRange()
        {
            var manager = EngineHost.Spawn("GameManager", null, typeof(CGameManager), typeof(CFlightDataStorage),
                typeof(CSimulationManager), typeof(GrassManager));
            var tee = EngineHost.Spawn("Tee", null);
            tee.transform.position = TFlightData.TeePosition;
            var simulation = manager.GetComponent<CSimulationManager>();
            simulation.tee = tee.transform;
            simulation.ball = EngineHost.Spawn<CBall>("Ball");
            var pin = EngineHost.Spawn<PinManager>("Pin");
            pin.transform.position = TFlightData.TeePosition + new Vector3(0f, 0f, 137.16f);
            var camera = EngineHost.Spawn("Main Camera", null, typeof(Camera), typeof(CGolfCamera));
            camera.tag = "MainCamera";
            camera.transform.position = TFlightData.TeePosition + new Vector3(0f, 2f, -6f);
            EngineHost.Spawn<RangeMarkers>("RangeMarkers").drivingPin = tee;
            // Hands the club sensor's readings to the main thread.
            EngineHost.Spawn<UnityMainThreadDispatcher>();
            var centerline = EngineHost.Spawn<DashedCenterLine>("CenterLine");
            centerline.initialAnchorPositionObj = tee;

            var canvas = MainCanvas().GetComponent<Canvas>();
            Overlays();
            var ui = Spawn<GameUIHolder>("GameUIHolder", canvas);
            manager.GetComponent<CGameManager>().UiHolder = ui;
            ImprovementParts(canvas, ui);
            BuildPracticeArea(canvas, ui, manager.GetComponent<CGameManager>());

            ui.NumericDisplays = BuildDials(canvas);
            ui.NumericDisplaysStatic = Spawn<NumericDisplayStatic>("ShotPanel", canvas);
            ui.NumericDisplaysStatic.gameObject.AddComponent<SlideInAndOutPanel>();
            BuildLineGraph(ui.NumericDisplaysStatic);
            ui.ClubDataView = BuildClubData(canvas);
            ui.ChallengesGameView = BuildLeaderboardMenu(canvas);
            ui.GameSettings = Spawn<GameSettings>("Settings", canvas);
            EngineHost.Set(ui.GameSettings, "_centerline", centerline.gameObject);
            ui.ClubPopUpManager = BuildClubSelection(canvas);
            ui.TracerManager = Spawn<TracerManager>("Tracers", canvas);
            ui.GameExitPanel = BuildExitPanel(canvas);
            ui.PauseMenuObj = BuildPauseMenu(canvas, ui.GameExitPanel);
            ChallengeParts(canvas, ui, pin);

            var units = Spawn<UnitsConverterView>("Units", canvas);
            var labels = System.Array.ConvertAll(DistanceDials, d => Spawn<Text>("degreeLabel", ui.NumericDisplays.transform.Find(d)));
            EngineHost.Set(units, "_templateList", new[] { new UnitsConvertTemplate { Template = "{0}", Labels = labels } });
            RangeHistory(canvas.transform);
        }

        /// <summary>The practice dials: ball speed with a needle; spin axis and total spin hidden until the setting asks
        /// for them.</summary>
        private static NumericDisplays BuildDials(Canvas canvas)
        {
            var dials = EngineHost.Spawn("HUD", canvas.transform, typeof(NumericDisplays), typeof(CanvasGroup), typeof(PanelFade));
            EngineHost.Set(dials.GetComponent<PanelFade>(), "_canvasGroup", new[] { dials.GetComponent<CanvasGroup>() });
            foreach (var name in DistanceDials)
                EngineHost.Spawn(name, dials.transform, typeof(NumericData));
            var needle = EngineHost.Spawn<UI_NeedleAnimator>("Needle", EngineHost.Spawn("ballSpeed", dials.transform, typeof(NumericData)).transform);
            needle.SetUpNeedlePositions(0f, 270f, UI_NeedleAnimator.NEEDLE_DIRECTION.EULER_POSITIVE);
            EngineHost.Spawn("spinAxis", dials.transform, typeof(NumericData)).SetActive(false);
            EngineHost.Spawn("totalSpin", dials.transform, typeof(NumericData)).SetActive(false);
            var displays = dials.GetComponent<NumericDisplays>();
            BuildLineGraph(displays);
            displays.deleteShotButton = Spawn<Button>("deleteShotButton", displays);
            displays.deleteShotButton.onClick.AddListener(displays.DeleteSelectedShot);
            displays.replayShotButton = Spawn<Button>("replayShotButton", displays);
            displays.replayShotButton.onClick.AddListener(displays.ReplayShot);
            return displays;
        }

        /// <summary>The trajectory curves of a dial panel: a hidden template curve whose end dot is a sprite.</summary>
        private static void BuildLineGraph(Component panel)
        {
            var template = Spawn<GraphCurve>("lineGraph", Spawn<LineGraphManager>("lineGraphManager", panel));
            Spawn<SpriteRenderer>("_endDot", template);
            template.gameObject.SetActive(false);
        }

        /// <summary>Three buttons, each with its label as child 1.</summary>
        private static GameExitPanelView BuildExitPanel(Canvas canvas)
        {
            var panel = Spawn<GameExitPanelView>("ExitPanel", canvas);
            foreach (var name in new[] { "_newGameButton", "_repeatGameButton", "_exitButton" })
            {
                var button = Spawn<Button>(name, panel);
                EngineHost.Spawn("Icon", button.transform);
                Spawn<Text>("Label", button);
            }
            panel.gameObject.SetActive(false);
            return panel;
        }

        /// <summary>The pause menu opened by the menu button: its exit button leaves through the exit panel; the
        /// handedness switch stands on right.</summary>
        private static GameObject BuildPauseMenu(Canvas canvas, GameExitPanelView exitPanel)
        {
            var menu = Spawn<PauseMenu>("PauseMenu", canvas);
            menu.GameExitPanel = exitPanel;
            var slide = menu.gameObject.AddComponent<SlideInAndOutPanel>();
            Spawn<Button>("MenuButton", canvas).onClick.AddListener(slide.Show);
            Spawn<Button>("_exitButton", menu).onClick.AddListener(menu.LoadMainMenu);
            var handedness = Spawn<CustomSwitch>("Handedness", menu);
            EngineHost.Set(handedness, "_isPlayer", true);
            handedness.value = 1f;
            return menu.gameObject;
        }
    }
}
