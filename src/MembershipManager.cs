using System;
using DalviRelWrapper;

/// <summary>
/// Tells which features the user's membership grants.
/// </summary>
public static class MembershipManager
{
    public static bool GetAccess(STSWMMSFeatureFlagType feature)
    {
        throw new NotImplementedException("[menu]");
    }
}
