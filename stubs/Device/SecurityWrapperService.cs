// Stands in for the launch monitor's service (namespace Security): connection, battery, handedness, licence store and test shots.
using System;
using DalviRelWrapper;

namespace Security
{
    public interface IDalviRelSW
    {
        void MakeTestShot(RIPESpeedParamsType speed, RIPESpinParamsType spin, RIPEFlightParamsType flight);
    }

    public class SecurityWrapperService : IDalviRelSW
    {
        public static SecurityWrapperService Instance { get; } = new SecurityWrapperService();

        public bool IsConnected { get; private set; }
        public bool IsLicenseChecked { get; private set; }
        public RIPEBoxConnectionType ConnectionType { get; private set; }
        public float BoxBatteryPercent { get; private set; }
        public bool BatteryIsCharging { get; private set; }
        public bool IsBoxForcedInAPMode { get; private set; }
        public bool IsLefty { get; private set; }
        public int TotalShotsTaken { get; private set; }
        public STSWMMSDataType MMSData { get; private set; }

        public void ConnectToDevice(string btDeviceName) { throw new NotImplementedException("[range]"); }
        public void ArmBox() { throw new NotImplementedException("[range]"); }
        public void DisarmBox() { throw new NotImplementedException("[range]"); }
        public void ForceNetworkConnect() { throw new NotImplementedException("[range]"); }
        public void ForceDirectConnect() { throw new NotImplementedException("[range]"); }
        public void SetHandedness(bool isLefty) { throw new NotImplementedException("[range]"); }
        public void UpdateMMS() { throw new NotImplementedException("[range]"); }
        public void SetShotModeNormal() { throw new NotImplementedException("[range]"); }
        public void SetShotModePutting() { throw new NotImplementedException("[range]"); }

        void IDalviRelSW.MakeTestShot(RIPESpeedParamsType speed, RIPESpinParamsType spin, RIPEFlightParamsType flight)
        {
            throw new NotImplementedException("[range]");
        }

        /// <summary>The unit's serial number, made up once per device.</summary>
        public string ESN { get; } = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
    }
}
