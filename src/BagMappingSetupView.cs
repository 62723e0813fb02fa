/*
 * Bag-mapping setup panel built on GameImprovementSetupView. Init restores the two gap sliders
 * from a saved setup, lets the base class restore the shared controls, and then binds the sliders.
 * Apply turns the chosen clubs into points. While a game is running, only the points and
 * handedness are sent on; the slider values, shots per club and best shots are passed only when
 * setup completes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag-mapping setup: clubs, shots per club, best shots kept, intended gap and its tolerance (yards) and
/// handedness.
/// </summary>
public class BagMappingSetupView : GameImprovementSetupView
{
    private const string PathToPrefab = "Prefabs/BagMapping/BagMappingSetup";

    [SerializeField] private Slider _intendedGap;
    [SerializeField] private Slider _gapTolerance;

    private IBagMappingGameType _gameType;

    /// <summary>
    /// A game counts as running once its game type holds GameData.
    /// </summary>
    protected override bool IsGameRunning => _gameType.GameData != null;

    /// <summary>
    /// Appending the sliders here makes them part of the controls that the base class treats as
    /// setup-only.
    /// </summary>
    protected override IEnumerable<Selectable> SetupOnlyControls => base.SetupOnlyControls.Concat(new[] { _intendedGap, _gapTolerance });

    public static BagMappingSetupView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<BagMappingSetupView>();
    }

    public void Init(IBagMappingGameType gameType, JSONObject savedSetup)
    {
        _gameType = gameType;
        if (savedSetup != null)
        {
            // Starting from the sliders' current values means that a saved setup without one of
            // the keys leaves that slider unchanged.
            float gap = _intendedGap.value, tolerance = _gapTolerance.value;
            savedSetup.GetField(ref gap, BagMappingGameType.IntendedGapKey);
            savedSetup.GetField(ref tolerance, BagMappingGameType.GapToleranceKey);
            _intendedGap.value = gap;
            _gapTolerance.value = tolerance;
        }
        InitView(savedSetup, BagMappingGameType.ClubsListKey, BagMappingGameType.ShotsPerTargetKey,
            BagMappingGameType.BestShotsSelectedKey, BagMappingGameType.IsLeftyKey);
        Bind(_intendedGap);
        Bind(_gapTolerance);
    }

    protected override void Apply(List<string> clubs, int shotsPerClub, int bestShots, bool isLefty)
    {
        var points = clubs.Select(club => new BagMappingPointSetup { ClubName = club }).ToList();
        if (IsGameRunning)
            _gameType.SetupUpdated(points, isLefty);
        else
            _gameType.SetupCompleted(shotsPerClub, bestShots, _intendedGap.value, _gapTolerance.value, isLefty, points);
    }
}
