using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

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

    private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
    private static readonly FieldInfo[] Fields = typeof(MMSDataStructForInspector)
        .GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "mFeatureFlags").ToArray();

    public string SFirstUseDate
    {
        get { return Format(FirstUseDate); }
        set { FirstUseDate = ParseDate(value, FirstUseDate); }
    }

    public string SInitialRegistrationDate
    {
        get { return Format(InitialRegistrationDate); }
        set { InitialRegistrationDate = ParseDate(value, InitialRegistrationDate); }
    }

    public string SMembershipExpireDate
    {
        get { return Format(MembershipExpireDate); }
        set { MembershipExpireDate = ParseDate(value, MembershipExpireDate); }
    }

    public string SMembershipPackDate
    {
        get { return Format(MembershipPackDate); }
        set { MembershipPackDate = ParseDate(value, MembershipPackDate); }
    }

    public string STotalShotsTakenLastUpdatedDate
    {
        get { return Format(TotalShotsTakenLastUpdatedDate); }
        set { TotalShotsTakenLastUpdatedDate = ParseDate(value, TotalShotsTakenLastUpdatedDate); }
    }

    /// <summary>
    /// Reads what ToString wrote; a field missing from the data keeps its value.
    /// </summary>
    public void FromString(string data)
    {
        var json = new JSONObject(data);
        foreach (var field in Fields)
            if (json.HasField(field.Name))
                field.SetValue(this, Parse(json[field.Name].str, field.FieldType));
    }

    /// <summary>
    /// A JSON object of every field but mFeatureFlags, each as a string: dates as the S properties show them,
    /// the flags as one '0' or '1' per bit.
    /// </summary>
    public override string ToString()
    {
        var json = new JSONObject(JSONObject.Type.OBJECT);
        foreach (var field in Fields)
            json.AddField(field.Name, Format(field.GetValue(this)));
        return json.ToString();
    }

    private static string Format(object value)
    {
        if (value is DateTime date)
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        if (value is BitArray bits)
            return new string(bits.Cast<bool>().Select(b => b ? '1' : '0').ToArray());
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static object Parse(string text, Type type)
    {
        if (type == typeof(DateTime))
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(BitArray))
            return new BitArray(text.Select(c => c == '1').ToArray());
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // Typed-in dates that do not read as a date leave the date as it was.
    private static DateTime ParseDate(string text, DateTime current)
    {
        DateTime date;
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : current;
    }
}
