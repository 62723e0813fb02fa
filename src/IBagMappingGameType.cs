/// <summary>
/// The bag-mapping game as its HUD, setup and results views see it.
/// </summary>
public interface IBagMappingGameType
{
    void ShowSettings();
}
