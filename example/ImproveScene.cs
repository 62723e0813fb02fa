using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the bag mapping and the wedge matrix use of the range scene: their HUDs (an animator for their states, the
    /// settings button that opens the setup again; the wedge matrix's club and swing). Their setup, point panel, popup
    /// and results come from their prefabs (Prefabs/BagMapping, Prefabs/WedgeMatrix).
    /// </summary>
    public static partial class Scenes
    {
        private const string BagMappingHudJson = """
        { "name": "BagMappingHud", "components": [ "UnityEngine.Animator", { "type": "BagMappingHudView", "fields": { "_settingsButton": "Settings" } } ],
          "children": [ { "name": "Settings", "components": [ { "type": "MultipleImageButton", "fields": { "onClick": { "m_Calls": [
            { "target": "", "method": "BagMappingHudView.SetupClicked" } ] } } } ] } ] }
        """;

        private const string WedgeMatrixHudJson = """
        { "name": "WedgeMatrixHud", "components": [ "UnityEngine.Animator", { "type": "WedgeMatrixHudView", "fields": { "_pointNumberLabel": "Club",
            "_currentSwingLabel": "Swing", "_settingsButton": "Settings" } } ],
          "children": [ { "name": "Club", "components": [ "UnityEngine.UI.Text" ] }, { "name": "Swing", "components": [ "UnityEngine.UI.Text" ] },
            { "name": "Settings", "components": [ { "type": "MultipleImageButton", "fields": { "onClick": { "m_Calls": [
            { "target": "", "method": "WedgeMatrixHudView.SetupClicked" } ] } } } ] } ] }
        """;

        /// <summary>Loads the range in a game-improvement mode, as the dashboard's buttons select it: its setup shows.</summary>
        public static void LoadImprovement(CGameManager.GAME_RULES_TYPE mode)
        {
            CGameSelectManager.GameSelected = mode;
            EngineHost.LoadScene(Range);
            EngineHost.RunFrames(2);
        }

        /// <summary>Makes the setup's choices as a player would (the clubs count slider, a club per slot, the shots and best
        /// shots sliders, the hand toggle, then what the mode adds), starts it and waits for the first club's popup.</summary>
        public static void ChooseImprovementSetup(string[] clubs, int shots, int best, bool lefty, System.Action<Transform> more = null)
        {
            var setup = Object.FindObjectOfType<GameImprovementSetupView>().transform;
            setup.Find("Count").GetComponent<Slider>().value = clubs.Length;
            for (int i = 0; i < clubs.Length; i++)
                EngineHost.SelectOption(setup.Find("Clubs/Slot" + (i + 1)).GetComponent<Dropdown>(), clubs[i]);
            setup.Find("Shots").GetComponent<Slider>().value = shots;
            setup.Find("Best").GetComponent<Slider>().value = best;
            if (setup.Find("Lefty").GetComponent<Toggle>().isOn != lefty)
                EngineHost.Click(setup.Find("Lefty"));
            more?.Invoke(setup);
            ClickOn(setup, "Start");
        }

        private static void ImprovementParts(Canvas canvas, GameUIHolder ui)
        {
            ui.BagMappingHudView = EngineHost.SpawnJson(BagMappingHudJson, canvas.transform).GetComponent<BagMappingHudView>();
            ui.WedgeMatrixHudView = EngineHost.SpawnJson(WedgeMatrixHudJson, canvas.transform).GetComponent<WedgeMatrixHudView>();
        }
    }
}
