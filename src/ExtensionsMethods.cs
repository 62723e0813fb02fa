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

    /// <summary>
    /// Midnight of the given weekday on or before the date, e.g. Monday 00:00 of the date's week.
    /// </summary>
    public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
    {
        return date.Date.AddDays(-((7 + (date.DayOfWeek - startOfWeek)) % 7));
    }
}
