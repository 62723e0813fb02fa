/// <summary>
/// The difficulty tabs of the fairways settings.
/// </summary>
public enum FieldComplexity
{
    Easy,
    Medium,
    Hard
}
