/// <summary>
/// One player of a challenge.
/// </summary>
public class PLAYER
{
    public string playerName;
    public bool isLHanded;
}
