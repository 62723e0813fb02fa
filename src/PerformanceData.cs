/// <summary>
/// Holds one practice result row for a game type, field, club and distance, with shot, hit and miss
/// counts and accuracy. ToString writes the field type under the label TARGET.
/// </summary>
public struct PerformanceData
{
    public PracticeAreaGameType GameType;
    public PracticeAreaFieldType FieldType;
    public string ClubName;
    public float Distance;
    public int Shots;
    public int Hits;
    public int Misses;
    public float Accuracy;

    public override string ToString()
    {
        return $"TARGET:{FieldType}, CLUB:{ClubName}, DISTANCE:{Distance}, SHOTS:{Shots}, HITS:{Hits}, MISSES:{Misses}, ACCURACY:{Accuracy}";
    }
}
