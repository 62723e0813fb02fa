using System.Collections.Generic;

/// <summary>
/// The bag-mapping game as its HUD, setup and results views see it.
/// </summary>
public interface IBagMappingGameType
{
    BagMappingGameData GameData { get; }
    void ShowSettings();
    void SetupCompleted(int maxShotsPerPoint, int maxBestShotsSelected, float intendedGap, float gapTolerance, bool isLefty, List<BagMappingPointSetup> pointSetups);
    void SetupUpdated(List<BagMappingPointSetup> pointSetups, bool isLefty);
}
