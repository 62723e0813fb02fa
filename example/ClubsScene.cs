using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The range scene's club parts: the club choice (the club button opening the selection popup, its toggles and
    /// compare slots, a club dropdown) and the club-data panel with its charts, club graphics and the club sensor's
    /// switch.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>The clubs of the selection popup, by catalogue id; each toggle is named by its id.</summary>
        public const string ClubIds = "D 3W 5W 7W 3H 4H 5H 3I 4I 5I 6I 7I 8I 9I PW GW SW LW P";

        private static readonly string[] ClubGraphics = { "_driverClub", "_woodClub", "_hybridClub", "_ironClub", "_putterClub" };

        /// <summary>The popup opens from the club button (and from the dropdown); its toggles sit on the popup itself,
        /// the per-mode panels are its backgrounds.</summary>
        private static ClubPopUpManager BuildClubSelection(Canvas canvas)
        {
            var manager = Spawn<ClubPopUpManager>("ClubPopUp", canvas);
            var popup = Spawn<ClubSelectionPopup>("_clubSelectionPopup", manager);
            var group = Spawn<ClubSelectionToggleGroup>("Group", popup);
            EngineHost.Set(popup, "_clubToggles", ClubIds.Split(' ').Select(id => ClubToggle(id, Club.GetClubNameFromID(id), popup, group)).ToArray());
            EngineHost.Set(popup, "_clubCompareToggles", Enumerable.Range(1, 5).Select(i => ClubToggle("Compare" + i, "", popup, group)).ToArray());
            Spawn<Text>("Label", Spawn<Button>("_compareButton", popup)).text = "COMPARE";
            popup.gameObject.SetActive(false);

            var button = Spawn<ClubSelectionButton>("_clubSelectionButton", manager);
            EngineHost.Set(button, "_button", button.gameObject.AddComponent<Button>());
            button.GetComponent<Button>().onClick.AddListener(() => popup.Show(true));
            var dropdown = EngineHost.Spawn("ClubDropdown", manager.transform, typeof(Image), typeof(Button), typeof(ClubSelectionDropdown)).GetComponent<ClubSelectionDropdown>();
            EngineHost.Set(dropdown, "_clubSelectionPanel", popup);
            dropdown.GetComponent<Button>().onClick.AddListener(dropdown.OnDropdownClick);
            return manager;
        }

        private static ClubSelectionToggle ClubToggle(string name, string club, Component popup, ClubSelectionToggleGroup group)
        {
            var toggle = EngineHost.SpawnJson(@"{ ""name"": """ + name + @""", ""components"": [ ""UnityEngine.UI.Button"", { ""type"": ""ClubSelectionToggle"",
                ""fields"": { ""_clubName"": ""Label"", ""_selectedImage"": ""Background/Circle/Checkmark"", ""_unselectedImage"": ""Background/Circle/Center"" } } ],
              ""children"": [ { ""name"": ""Label"", ""components"": [ { ""type"": ""UnityEngine.UI.Text"", ""fields"": { ""text"": """ + club + @""" } } ] },
                { ""name"": ""Background"", ""children"": [ { ""name"": ""Circle"", ""children"": [ { ""name"": ""Checkmark"", ""components"": [ ""UnityEngine.UI.Image"" ] },
                  { ""name"": ""Center"", ""components"": [ ""UnityEngine.UI.Image"" ] } ] } ] } ] }", popup.transform).GetComponent<ClubSelectionToggle>();
            EngineHost.Set(toggle, "_togleGroup", group);
            return toggle;
        }

        /// <summary>The club-data panel, opened by the HUD's club-data button; each club graphic has its picture as
        /// child 0; the sensor's instructions switch it on with a tap and close with their own button.</summary>
        private static ClubDataView BuildClubData(Canvas canvas)
        {
            var root = EngineHost.Spawn("ClubData", canvas.transform, typeof(Animator), typeof(CanvasGroup), typeof(PanelClip), typeof(ClubDataView), typeof(SlideInAndOutPanel));
            var view = root.GetComponent<ClubDataView>();
            EngineHost.Set(view, "_animator", root.GetComponent<Animator>());
            root.GetComponent<PanelClip>().Content = EngineHost.Spawn("_contentObject", root.transform);
            Spawn<Button>("ClubDataButton", canvas).onClick.AddListener(root.GetComponent<SlideInAndOutPanel>().Show);

            var instructions = Spawn<SkyProInstructionsView>("_instructionsView", view);
            EngineHost.Spawn("_skyProSlider", instructions.transform, typeof(Slider), typeof(EventTrigger)).GetComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry());
            Spawn<Button>("Close", instructions).onClick.AddListener(() => instructions.gameObject.SetActive(false));
            instructions.gameObject.SetActive(false);

            var graph = Spawn<ClubDataGraphView>("_graphView", view);
            foreach (var area in new[] { "_leftGraphArea", "_rightGraphArea" })
                ((RectTransform)EngineHost.Spawn(area, graph.transform).transform).sizeDelta = new Vector2(600f, 300f);
            var axis = EngineHost.Spawn("_xAxisLeftPrefab", graph.transform);
            Spawn<Text>("Label", axis.transform);
            axis.SetActive(false);

            foreach (var graphic in new ClubDataGraphicBase[] { Spawn<ClubDataLeftGraphicView>("_leftGraphView", view), Spawn<ClubDataRightGraphicView>("_rightGraphView", view) })
                foreach (var club in ClubGraphics)
                    EngineHost.Spawn("Picture", EngineHost.Spawn(club, graphic.transform).transform);
            return view;
        }
    }

    /// <summary>The club sensor and the club-data panel as the example and the tests see them.</summary>
    public static class Clubs
    {
        private static readonly (string name, Color32 color)[] TileColors =
            { ("grey", new Color32(169, 169, 169, 255)), ("green", new Color32(130, 183, 2, 255)), ("yellow", new Color32(220, 196, 0, 255)), ("red", new Color32(184, 45, 45, 255)) };

        /// <summary>A swing of the club sensor: club head speed in m/s, attack angle and loft in radians.</summary>
        public static void Swing(float clubSpeed, float attackAngle, float dynamicLoft)
        {
            BLEInterface.Swing(new BLEValue { guid = "79DF503E-4D36-4B26-A70B-6CDF51B50816", val = clubSpeed },
                new BLEValue { guid = "609A13A2-86BC-4F0D-8ED2-A152C2B73ACB", val = attackAngle },
                new BLEValue { guid = "725E1740-FC83-11E7-8450-FEA9AA178066", val = dynamicLoft });
        }

        /// <summary>The latest shot's club; the panel's texts by field name, "(sensor)" after those in the sensor's
        /// colour; the colour of each optimal-range tile, the sensor's ready light and the chart's figures.</summary>
        public static IEnumerable<string> ClubDataTexts()
        {
            var view = CGameManager.instance.UiHolder.ClubDataView;
            Color32 sensor = ClubData3pSettings.GetTextColorByPartnerId("SKYPRO");
            yield return "club of the latest shot: " + CFlightDataStorage.instance.GetMostRecentFlight()?.clubName;
            foreach (var field in typeof(ClubDataView).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                string name = field.Name.TrimStart('_');
                if (field.GetValue(view) is Text text)
                    yield return name + ": " + text.text + (((Color32)text.color).Equals(sensor) ? " (sensor)" : "");
                else if (field.GetValue(view) is Image tile && name.EndsWith("Bg"))
                    yield return name + ": " + TileColors.FirstOrDefault(c => c.color.Equals((Color32)tile.color)).name;
            }
            yield return "sensor ready light: " + (EngineHost.Get<GameObject>(EngineHost.Get<SkyProInstructionsView>(view, "_instructionsView"), "_conectionIndicator").activeSelf ? "on" : "off");
            foreach (var chart in new[] { "_maxHeight", "_flightTime" })
                yield return chart.TrimStart('_') + ": " + EngineHost.Get<Text>(EngineHost.Get<ClubDataGraphView>(view, "_graphView"), chart).text;
        }
    }

    /// <summary>Plays a panel's Show and Hide clips, which the engine stand-in's Animator only records: shown, the
    /// panel is opaque and its content (if any) active; hidden, the other way round.</summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class PanelClip : MonoBehaviour
    {
        [System.NonSerialized] public GameObject Content;

        private void LateUpdate()
        {
            bool shown = GetComponent<Animator>().CurrentState == "Show";
            if (Content != null) Content.SetActive(shown);
            GetComponent<CanvasGroup>().alpha = shown ? 1f : 0f;
        }
    }
}
