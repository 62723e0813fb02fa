using System;
using System.Collections;

/// <summary>
/// The device's membership record as the debug panel edits it; saved as a string in the player prefs.
/// </summary>
[Serializable]
public class MMSDataStructForInspector
{
    public MMSFeatureFlagsForInspector mFeatureFlags = new MMSFeatureFlagsForInspector();
    public BitArray FeatureFlags;
    public int CustomerId;
    public int DataFormatVersion;
    public byte DeviceStatusFlag;
    public string EsnVerificationCode;
    public DateTime FirstUseDate;
    public DateTime InitialRegistrationDate;
    public DateTime MembershipExpireDate;
    public DateTime MembershipPackDate;
    public DateTime TotalShotsTakenLastUpdatedDate;
    public short GraceDays;
    public short NewSystemGraceDays;
    public short TotalShotsTaken;
    public string MemberFirstName;
    public string MemberLastName;
    public string MemberPhone;
    public string MembershipName;
    public byte MembershipType;
    public string QuickAccessCode;
    public string UnitType;
    public bool NewUnit;
    public bool Registered;

    public string SFirstUseDate
    {
        get { throw new NotImplementedException("[menu]"); }
        set { throw new NotImplementedException("[menu]"); }
    }

    public string SInitialRegistrationDate
    {
        get { throw new NotImplementedException("[menu]"); }
        set { throw new NotImplementedException("[menu]"); }
    }

    public string SMembershipExpireDate
    {
        get { throw new NotImplementedException("[menu]"); }
        set { throw new NotImplementedException("[menu]"); }
    }

    public string SMembershipPackDate
    {
        get { throw new NotImplementedException("[menu]"); }
        set { throw new NotImplementedException("[menu]"); }
    }

    public string STotalShotsTakenLastUpdatedDate
    {
        get { throw new NotImplementedException("[menu]"); }
        set { throw new NotImplementedException("[menu]"); }
    }

    public void FromString(string data)
    {
        throw new NotImplementedException("[menu]");
    }

    public override string ToString()
    {
        throw new NotImplementedException("[menu]");
    }
}
