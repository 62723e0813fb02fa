/// <summary>
/// The club values the club sensor reports for one swing: speed in mph, angles in degrees.
/// </summary>
public class SkyProClubData
{
    public float ClubSpeed { get; set; }
    public float AngleOfAttack { get; set; }
    public float DynamicLoft { get; set; }
}
