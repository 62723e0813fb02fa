using System;
using UnityEngine;

public static class SwingTypesExtensions
{
    public static string GetSwingTypeString(this SwingTypes swingType)
    {
        throw new NotImplementedException("[improve]");
    }

    public static Color GetSwingTypeColor(this SwingTypes swingType)
    {
        throw new NotImplementedException("[improve]");
    }
}
