/// <summary>
/// Converts between field types and zero-based indexes by subtracting or adding Easy1's value, so
/// Easy1 maps to 0. Neither direction checks the range.
/// </summary>
public static class PracticeAreaFieldExtensions
{
    public static int ToIndex(this PracticeAreaFieldType targetGreenField)
    {
        return (int)targetGreenField - (int)PracticeAreaFieldType.Easy1;
    }

    public static PracticeAreaFieldType FromIndexToPracticeAreaField(this int greensFieldIdx)
    {
        return (PracticeAreaFieldType)(greensFieldIdx + (int)PracticeAreaFieldType.Easy1);
    }
}
