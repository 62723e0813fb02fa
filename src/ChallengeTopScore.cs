/// <summary>
/// One row of a challenge's top scores: the score and the date it was made.
/// </summary>
public class ChallengeTopScore
{
    public float Score;
    public string Date;
}
