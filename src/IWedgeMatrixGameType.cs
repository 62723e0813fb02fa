/// <summary>
/// The wedge-matrix game as its HUD, setup and results views see it.
/// </summary>
public interface IWedgeMatrixGameType : IGameImprovementGameType
{
    void ShowSettings();
}
