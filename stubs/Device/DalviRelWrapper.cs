// Stands in for the launch monitor's wrapper types (namespace DalviRelWrapper): connection kinds, shot parameters and results, licence records.
using System;
using System.Collections;

namespace DalviRelWrapper
{
    public enum RIPEBoxConnectionType
    {
        RIPE_BOX_CONNECTION_DIRECT_MODE,
        RIPE_BOX_CONNECTION_NETWORK_MODE,
        RIPE_BOX_CONNECTION_USB_MODE
    }

    public struct RIPESpeedParamsType
    {
        public float horizontalAngle;
        public float launchAngle;
        public float totalSpeed;
    }

    public struct RIPESpinParamsType
    {
        public float backSpin;
        public float sideSpin;
        public float totalSpin;
        public float spinAxis;
    }

    public struct RIPEFlightParamsType
    {
        public float carry;
        public float maxHeight;
    }

    /// <summary>A shot as the device reports it: the launch it measured and the flight it worked out from it.
    /// Distances in yards, speed in mph, angles in degrees; the trajectory in metres from the tee (x right, y up,
    /// z downrange), evenly spaced in time from the strike to the landing.</summary>
    public class RIPEShotResultType
    {
        public int shotId;
        public RIPESpeedParamsType speed;
        public RIPESpinParamsType spin;
        public float carry;
        public float roll;
        public float offline;
        public float maxHeight;
        public float flightTime;
        public float descentAngle;
        public UnityEngine.Vector3[] trajectory;
    }

    /// <summary>Feature flags by their bit in the membership record.</summary>
    public enum STSWMMSFeatureFlagType
    {
        Settings_GolferOrientation = 30,
        Module_ClubCompare = 75
    }

    public enum STSWMMSValidationResultType
    {
        STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK
    }

    /// <summary>The membership record that the device keeps.</summary>
    public class STSWMMSDataType
    {
        public BitArray FeatureFlags;
        public int CustomerID;
        public int DataFormatVersion;
        public byte DeviceStatusFlag;
        public string ESNVerificationCode;
        public DateTime FirstUseDate;
        public short GraceDays;
        public DateTime InitialRegistrationDate;
        public string MemberFirstName;
        public string MemberLastName;
        public string MemberPhone;
        public DateTime MembershipExpireDate;
        public DateTime MembershipPackDate;
        public string MembershipName;
        public byte MembershipType;
        public short NewSystemGraceDays;
        public bool NewUnit;
        public string QuickAccessCode;
        public bool Registered;
        public short TotalShotsTaken;
        public DateTime TotalShotsTakenLastUpdatedDate;
        public string UnitType;
    }

    public class DalviRelSW
    {
        public class MMSLicense
        {
            public string Header;
            public string Body;
            public STSWMMSValidationResultType ValidationResult;
        }
    }
}
