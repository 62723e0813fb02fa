/// <summary>
/// The nine practice-area targets, three per difficulty; stored as the sub-activity's SubTypeId.
/// </summary>
public enum PracticeAreaFieldType
{
    Easy1,
    Easy2,
    Easy3,
    Med1,
    Med2,
    Med3,
    Hard1,
    Hard2,
    Hard3
}
