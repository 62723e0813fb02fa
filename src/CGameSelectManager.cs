/// <summary>
/// Holds the game rules type chosen for play in one static property, which starts at None.
/// </summary>
public static class CGameSelectManager
{
    //-------------------------------------------------------------------------
    public static CGameManager.GAME_RULES_TYPE GameSelected { get; set; } = CGameManager.GAME_RULES_TYPE.None;
    //-------------------------------------------------------------------------
}
