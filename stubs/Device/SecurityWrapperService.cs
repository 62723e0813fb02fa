// Stands in for the launch monitor's service (namespace Security): a plain device that searches (discovering, then
// connecting) and stays connected unless the host says otherwise; battery, handedness, shot modes, arm/disarm,
// connection mode; a licence store that always refuses (IsLicenseChecked stays false, the membership record is an
// unregistered one with no feature flag); and test shots, which FlightModel turns into flights reported through
// OnShotResult.
using System;
using System.Collections;
using DalviRelWrapper;
using UnityEngine;

namespace Security
{
    public interface IDalviRelSW
    {
        void MakeTestShot(RIPESpeedParamsType speed, RIPESpinParamsType spin, RIPEFlightParamsType flight);
    }

    public class SecurityWrapperService : IDalviRelSW
    {
        public enum ConnectionStateType
        {
            Discovering,
            Connecting,
            Connected,
            NotConnected
        }

        private const float DiscoveringSeconds = 1f;
        private const float ConnectingSeconds = 1f;
        private const int FeatureFlagCount = 112;

        public static SecurityWrapperService Instance { get; } = new SecurityWrapperService();

        private float _searchStartTime;
        private ConnectionStateType? _hostState;
        private bool _isArmed;

        private SecurityWrapperService()
        {
            Reset();
        }

        /// <summary>Raised with each shot the device reports (while armed).</summary>
        public event Action<RIPEShotResultType> OnShotResult;

        /// <summary>Discovering, then connecting, then connected, counted on game time from the last search; the host
        /// can hold any state instead.</summary>
        public ConnectionStateType ConnectionState
        {
            get
            {
                if (_hostState.HasValue) return _hostState.Value;
                float elapsed = Time.time - _searchStartTime;
                if (elapsed < DiscoveringSeconds) return ConnectionStateType.Discovering;
                return elapsed < DiscoveringSeconds + ConnectingSeconds ? ConnectionStateType.Connecting : ConnectionStateType.Connected;
            }
        }

        public bool IsConnected => ConnectionState == ConnectionStateType.Connected;
        public bool IsLicenseChecked => false;
        public RIPEBoxConnectionType ConnectionType { get; private set; }
        public float BoxBatteryPercent { get; private set; }
        public bool BatteryIsCharging { get; private set; }
        public bool IsBoxForcedInAPMode { get; private set; }
        public bool IsLefty { get; private set; }
        public int TotalShotsTaken { get; private set; }
        public STSWMMSDataType MMSData { get; private set; }

        /// <summary>For the host: holds the connection in this state (null searches again).</summary>
        public void SetConnectionState(ConnectionStateType? state)
        {
            if (state.HasValue) _hostState = state;
            else Search();
        }

        /// <summary>For the host: the battery's charge and whether it is charging.</summary>
        public void SetBattery(float percent, bool charging)
        {
            BoxBatteryPercent = percent;
            BatteryIsCharging = charging;
        }

        /// <summary>A fresh device, as the host's reset gives.</summary>
        internal void Reset()
        {
            OnShotResult = null;
            ConnectionType = RIPEBoxConnectionType.RIPE_BOX_CONNECTION_DIRECT_MODE;
            BoxBatteryPercent = 100f;
            BatteryIsCharging = false;
            IsBoxForcedInAPMode = false;
            IsLefty = false;
            TotalShotsTaken = 0;
            _isArmed = true;
            Search();
            UpdateMMS();
        }

        private void Search()
        {
            _hostState = null;
            _searchStartTime = Time.time;
        }

        public void ConnectToDevice(string btDeviceName)
        {
            Search();
        }

        public void ArmBox()
        {
            _isArmed = true;
        }

        public void DisarmBox()
        {
            _isArmed = false;
        }

        public void ForceNetworkConnect()
        {
            ConnectionType = RIPEBoxConnectionType.RIPE_BOX_CONNECTION_NETWORK_MODE;
            IsBoxForcedInAPMode = false;
            Search();
        }

        public void ForceDirectConnect()
        {
            ConnectionType = RIPEBoxConnectionType.RIPE_BOX_CONNECTION_DIRECT_MODE;
            IsBoxForcedInAPMode = true;
            Search();
        }

        public void SetHandedness(bool isLefty)
        {
            IsLefty = isLefty;
        }

        /// <summary>Reads the membership record again: unregistered, no feature flag, the device's shot count.</summary>
        public void UpdateMMS()
        {
            MMSData = new STSWMMSDataType
            {
                FeatureFlags = new BitArray(FeatureFlagCount),
                NewUnit = true,
                TotalShotsTaken = (short)TotalShotsTaken,
                TotalShotsTakenLastUpdatedDate = DateTime.Now
            };
        }

        public void SetShotModeNormal() { }

        public void SetShotModePutting() { }

        /// <summary>The flight parameters are the device's to work out, so those passed in are not used.</summary>
        void IDalviRelSW.MakeTestShot(RIPESpeedParamsType speed, RIPESpinParamsType spin, RIPEFlightParamsType flight)
        {
            if (!_isArmed) return;
            var shot = FlightModel.Fly(speed, spin);
            shot.shotId = ++TotalShotsTaken;
            OnShotResult?.Invoke(shot);
        }

        /// <summary>The unit's serial number, made up once per device.</summary>
        public string ESN { get; } = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
    }
}
