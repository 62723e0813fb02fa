using UnityEngine;

public static class SwingTypesExtensions
{
    /// <summary>The swing as the views name it; the quarter swing is the pitch (shown without " SWING").</summary>
    public static string GetSwingTypeString(this SwingTypes swingType)
    {
        switch (swingType)
        {
            case SwingTypes.OneQuarter:
                return "PITCH";
            case SwingTypes.Half:
                return "1/2";
            case SwingTypes.ThreeQuarters:
                return "3/4";
            default:
                return "FULL";
        }
    }

    /// <summary>The swing's colour, as the wedge-matrix export draws its bars.</summary>
    public static Color GetSwingTypeColor(this SwingTypes swingType)
    {
        switch (swingType)
        {
            case SwingTypes.OneQuarter:
                return new Color(0.86328125f, 0.2734375f, 0.72265625f);
            case SwingTypes.Half:
                return new Color(0.6484375f, 0.98046875f, 0.2421875f);
            case SwingTypes.ThreeQuarters:
                return new Color(0.140625f, 0.72265625f, 0.98828125f);
            default:
                return new Color(0.9921875f, 0.94921875f, 0.20703125f);
        }
    }
}
