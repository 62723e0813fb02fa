using System.Collections.Generic;

/// <summary>
/// The wedge-matrix game as its HUD, setup and results views see it.
/// </summary>
public interface IWedgeMatrixGameType : IGameImprovementGameType
{
    WedgeMatrixGameData GameData { get; }
    void ShowSettings();
    void SetupCompleted(int maxShotsPerPoint, int maxBestShotsSelected, bool isLefty, bool isTotal, List<WedgeMatrixPointSetup> pointSetups);
    void SetupUpdated(List<WedgeMatrixPointSetup> pointSetups, bool isLefty, bool isTotal);
}
