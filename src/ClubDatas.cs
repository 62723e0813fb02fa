/*
 * Groups two club data results from smartsg into one container.
 */
using smartsg;

public class ClubDatas
{
    #region FIELDS

    public SkyProClubData SkyproClubData;
    public PredsgResult IgorsClubData;

    #endregion
}
