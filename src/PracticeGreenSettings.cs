/// <summary>
/// The target and distance chosen in the practice greens' settings.
/// </summary>
public struct PracticeGreenSettings
{
    public PracticeAreaFieldType FieldType;
    public float Distance;
}
