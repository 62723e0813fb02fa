/// <summary>
/// The point controls of a game-improvement mode, as its next-point popup uses them.
/// </summary>
public interface IGameImprovementGameType
{
    void NextPoint();
    void RedoPoint();
    void RedoShot();
}
