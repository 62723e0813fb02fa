using System;

/// <summary>
/// Plays shots from the debug panel's input file through the shot pipeline and writes the results.
/// </summary>
public static class ShotsEmulatorController
{
    public static void EmulateShots()
    {
        throw new NotImplementedException("[range]");
    }

    public static void Update()
    {
        throw new NotImplementedException("[range]");
    }
}
