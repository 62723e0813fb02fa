using DalviRelWrapper;
using Security;

/// <summary>
/// Tells which features the user's membership grants.
/// </summary>
public static class MembershipManager
{
    /// <summary>
    /// A feature is granted only by a checked licence whose record has the feature's bit set.
    /// </summary>
    public static bool GetAccess(STSWMMSFeatureFlagType feature)
    {
        var service = SecurityWrapperService.Instance;
        var flags = service.MMSData != null ? service.MMSData.FeatureFlags : null;
        int bit = (int)feature;
        return service.IsLicenseChecked && flags != null && bit < flags.Count && flags[bit];
    }
}
