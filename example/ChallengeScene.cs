using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the challenges use of the range scene: the pill before and after a shot, the leaderboard button with the
    /// two distance panels, the line from the ball to the pin, the UI camera of the ball markers, the target rings,
    /// the field view (unless the scene has one) and the stored handedness. The wizard, results and score panels come
    /// from their prefabs.
    /// </summary>
    public static partial class Scenes
    {
        private const string ShotPillJson = """
        { "name": "ShotPill", "active": false, "components": [ "UnityEngine.UI.Image", { "type": "PreAndPostShotPillView", "fields": { "_bgImage": "",
            "_distanceToPinGroup": { "GroupObject": "ToPin", "Distance": "ToPin/Value" }, "_hitDistanceGroup": { "GroupObject": "Drive", "Distance": "Drive/Value" },
            "_distanceToPinFeetGroup": { "GroupObject": "FromPin", "Distance": "FromPin/Value" },
            "_disqualifiedGroup": { "GroupObject": "OB", "Distance": "OB/Value" } } } ],
          "children": [
            { "name": "ToPin", "children": [ { "name": "Label", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "TO PIN" } } ] },
                { "name": "Value", "components": [ "UnityEngine.UI.Text" ] } ] },
            { "name": "Drive", "children": [ { "name": "Label", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "DRIVE" } } ] },
                { "name": "Value", "components": [ "UnityEngine.UI.Text" ] } ] },
            { "name": "FromPin", "children": [ { "name": "Label", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "FROM PIN" } } ] },
                { "name": "Value", "components": [ "UnityEngine.UI.Text" ] } ] },
            { "name": "OB", "children": [ { "name": "Label", "components": [ { "type": "UnityEngine.UI.Text", "fields": { "text": "OUT OF BOUNDS" } } ] },
                { "name": "Value", "components": [ "UnityEngine.UI.Text" ] } ] } ] }
        """;

        private const string LeaderboardMenuJson = """
        { "name": "Leaderboard", "components": [ { "type": "LeaderboardMenuView", "fields": { "_logoBtnGo": "Logo", "_leaderboardBtn": "LeaderboardButton",
            "_challengeOfflineDistance": "OfflinePanel/Offline", "_challengeTotalDistance": "TotalPanel/Total" } } ],
          "children": [ { "name": "Logo" },
            { "name": "LeaderboardButton", "components": [ "UnityEngine.UI.Button", { "type": "UnityEngine.UI.Text", "fields": { "text": "LEADERBOARD" } } ] },
            { "name": "OfflinePanel", "children": [ { "name": "Offline", "components": [ "NumericData" ] } ] },
            { "name": "TotalPanel", "children": [ { "name": "Total", "components": [ "NumericData" ] } ] } ] }
        """;

        private const string FieldJson = """
        { "name": "GolfField", "components": [ { "type": "GolfFieldFairwaysView", "fields": { "_dogTarget": "DogTarget" } } ],
          "children": [ { "name": "DogTarget", "components": [ "UnityEngine.MeshRenderer" ] } ] }
        """;

        /// <summary>Loads the range for a challenge, as the dashboard's challenge buttons select it: the setup wizard
        /// shows.</summary>
        public static void LoadChallenge(CGameManager.GAME_RULES_TYPE challenge)
        {
            CGameSelectManager.GameSelected = challenge;
            EngineHost.LoadScene(Range);
            EngineHost.RunFrames(2);
        }

        /// <summary>Makes the wizard's choices as a player would: single player or the number of players (the hands as
        /// the switches stand, or as each visit of the handedness page sets them, e.g. "LR", before its Next and Back),
        /// six rounds by the rounds switch, the distance by dragging its slider (0 keeps it), the difficulty toggle
        /// (1 easy, 2 medium, 3 hard); then starts and waits for the first tee.</summary>
        public static void ChooseChallengeSettings(int players, bool sixRounds, int distance, int difficulty, string[] hands = null)
        {
            var wizard = Object.FindObjectOfType<UIOptions>().transform.Find("Anchors");
            ClickOn(wizard, players == 1 ? "PlayerSelect/SinglePlayer" : "PlayerSelect/MultiPlayer");
            if (players > 1)
            {
                ClickOn(wizard, "NumberOfPlayers/" + players);
                ClickOn(wizard, "Buttons/Next");
                foreach (var visit in hands ?? new string[0])
                {
                    for (int i = 0; i < visit.Length; i++)
                    {
                        var hand = wizard.Find("Handedness/Player" + (i + 1) + "/Switch");
                        if ((hand.GetComponent<Slider>().value < 0.5f) != (visit[i] == 'L'))
                            EngineHost.Click(hand);
                    }
                    ClickOn(wizard, "Buttons/Next");
                    ClickOn(wizard, "Buttons/Back");
                }
                ClickOn(wizard, "Buttons/Next");
            }
            var settings = wizard.GetComponentInChildren<ChallengeSettingsContainer>().transform;
            if (sixRounds)
                EngineHost.Click(settings.Find("Rounds"));
            if (distance > 0)
                settings.Find("Distance").GetComponent<DistanceSlider>().value = distance;
            if (difficulty > 1)
                ClickOn(settings, "Difficulty/" + new[] { "Easy", "Medium", "Hard" }[difficulty - 1]);
            ClickOn(wizard, "Buttons/Start");
            EngineHost.RunUntil(() => CGameManager.instance.IsReadyForShot);
        }

        /// <summary>Clicks the button or toggle at this path under root, then runs a frame.</summary>
        public static void ClickOn(Transform root, string path)
        {
            if (!EngineHost.Click(root.Find(path))) throw new System.ArgumentException("Not on the screen: " + path);
            EngineHost.RunFrame();
        }

        private static LeaderboardMenuView BuildLeaderboardMenu(Canvas canvas)
            => EngineHost.SpawnJson(LeaderboardMenuJson, canvas.transform).GetComponent<LeaderboardMenuView>();

        private static void ChallengeParts(Canvas canvas, GameUIHolder ui, PinManager pin)
        {
            EngineHost.SpawnJson(ShotPillJson, canvas.transform);
            if (ui.FairwaysFieldView == null)
                ui.FairwaysFieldView = EngineHost.SpawnJson(FieldJson).GetComponent<GolfFieldFairwaysView>();
            pin.targetRings = EngineHost.Spawn("targetRings", pin.transform, typeof(MeshRenderer));
            EngineHost.Spawn<DistanceLineManager>("DistanceLine").tag = "DistanceLine";
            EngineHost.Spawn<Camera>("CameraUI").tag = "CameraUI";
            EngineHost.Spawn<ApplicationDataManager>("Managers");
        }
    }
}
