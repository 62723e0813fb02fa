/// <summary>
/// Which practice-area mode a sub-activity was played in.
/// </summary>
public enum PracticeAreaGameType
{
    PracticeGreens,
    Fairways
}
