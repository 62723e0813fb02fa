/*
 * Creates the wedge-matrix setup screen from a Resources prefab under the main canvas. Init
 * restores the total toggle and the shared fields from a saved setup, and Apply turns the chosen
 * clubs into point setups for the game type. Init must run before Apply or IsGameRunning, because
 * both dereference the stored game type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wedge-matrix setup: wedges, shots per swing, best shots kept, carry or total (the toggle on is total) and
/// handedness.
/// </summary>
public class WedgeMatrixSetupView : GameImprovementSetupView
{
    private const string PathToPrefab = "Prefabs/WedgeMatrix/WedgeMatrixSetup";

    [SerializeField] private Toggle _total;

    private IWedgeMatrixGameType _gameType;

    protected override bool IsGameRunning => _gameType.GameData != null;

    public static WedgeMatrixSetupView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<WedgeMatrixSetupView>();
    }

    public void Init(IWedgeMatrixGameType gameType, JSONObject savedSetup)
    {
        _gameType = gameType;
        // The toggle's current state is the default, and it is kept when there is no saved setup.
        bool isTotal = _total.isOn;
        if (savedSetup != null) savedSetup.GetField(ref isTotal, WedgeMatrixGameType.IsTotalKey);
        _total.isOn = isTotal;
        InitView(savedSetup, WedgeMatrixGameType.ClubsListKey, WedgeMatrixGameType.ShotsPerTargetKey,
            WedgeMatrixGameType.BestShotsSelectedKey, WedgeMatrixGameType.IsLeftyKey);
    }

    protected override void Apply(List<string> clubs, int shotsPerClub, int bestShots, bool isLefty)
    {
        var points = clubs.Select(club => new WedgeMatrixPointSetup { ClubName = club }).ToList();
        // A running game receives only the updated clubs, handedness and total flag. Shots per
        // club and best shots are passed only when a new game is being set up.
        if (IsGameRunning)
            _gameType.SetupUpdated(points, isLefty, _total.isOn);
        else
            _gameType.SetupCompleted(shotsPerClub, bestShots, isLefty, _total.isOn, points);
    }
}
