using System;

public static class ExtensionsMethods
{
    /// <summary>
    /// True when the two values differ by less than one unit in the given decimal place, e.g. 0.99996 and 1 with
    /// 4 digits.
    /// </summary>
    public static bool NearEquals(this float a, float b, int digits = 4)
    {
        return Math.Abs(a - b) < Math.Pow(10, -digits);
    }
}
