using UnityEngine;

/// <summary>
/// The game scene's registry of views and settings, found under the main canvas.
/// </summary>
public class GameUIHolder : MonoBehaviour
{
    public GameObject PauseMenuObj;
    public GameSettings GameSettings;
    public ClubPopUpManager ClubPopUpManager;
    public TracerManager TracerManager;
    public NumericDisplays NumericDisplays;
    public NumericDisplayStatic NumericDisplaysStatic;
    public ClubDataView ClubDataView;
    public LeaderboardMenuView ChallengesGameView;
    public GameExitPanelView GameExitPanel;
    public GolfFieldFairwaysView FairwaysFieldView;
    public FairwaysOfflineView FairwaysOfflineView;
    public FairwaysSettingsView FairwaysSettingsView;
    public HitMissView HitMissView;
    public PracticeAreaHudView PracticeAreaHudView;
    public PracticeAreaSettingsView PracticeAreaSettingsView;
    public PracticeGreensSettingsView PracticeGreensSettingsView;
    /// <summary>The nine practice green targets, in field order; inactive templates that the greens copy.</summary>
    public PracticeGreensTargetView[] PracticeGreensTargets;
    public BagMappingHudView BagMappingHudView;
    public WedgeMatrixHudView WedgeMatrixHudView;
}
