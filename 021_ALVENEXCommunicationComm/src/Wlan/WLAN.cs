using System;
using System.Collections.Generic;
using Laird.WIFI.SDK;
using ALVENEX.Core.Configs.Settings;

namespace ALVENEX.Wlan.WIFI.Lrd
{
    public enum WLANConnectionStatus
    {
        Closed,
        Opening,
        Opened,
        Closing,
        Connecting,
        Associated,
        Connected,
        Failed
    }

    public delegate void OnWLanConnectionStatusChangedEventHandler(object sender, WLANConnectionStatus status);

    /// <summary>
    /// An access point seen by the last scan.
    /// </summary>
    public class WIFIAccessPoint
    {
        public string SSID { get; set; }

        public WEPTYPE WepType { get; set; }

        public int dBm { get; set; }
    }

    /// <summary>
    /// The Wi-Fi radio (Laird SDK): switched on and off with WLANSettingProfile.IsOpened,
    /// associated with one access point at a time.
    /// </summary>
    public class WLAN
    {
        public static readonly WLAN Entity = new WLAN();

        public event OnWLanConnectionStatusChangedEventHandler OnWLanConnectionStatusChanged;

        private WLANConnectionStatus connectionStatus = WLANConnectionStatus.Closed;
        private WEPTYPE encryptionMode = WEPTYPE.NONE;
        private readonly Dictionary<string, WIFIAccessPoint> accessPoints = new Dictionary<string, WIFIAccessPoint>();

        private WLAN()
        {
        }

        /// <summary>
        /// Switches the radio as the profile last left it, or off when WLAN is not enabled.
        /// </summary>
        public static void InitializeWLAN(bool enabled)
        {
            if (enabled && WLANSettingProfile.IsOpened)
                Entity.Open();
            else
                Entity.Close();
        }

        public WLANConnectionStatus ConnectionStatus
        {
            get { return connectionStatus; }
            private set
            {
                if (connectionStatus != value)
                {
                    connectionStatus = value;
                    if (OnWLanConnectionStatusChanged != null)
                        OnWLanConnectionStatusChanged(this, value);
                }
            }
        }

        public bool IsOpen
        {
            get { return ConnectionStatus != WLANConnectionStatus.Closed && ConnectionStatus != WLANConnectionStatus.Closing; }
        }

        public string SSID
        {
            get
            {
                CF10G_STATUS status = new CF10G_STATUS();
                GetCurrentStatus(ref status);
                return status.ssid;
            }
        }

        public WEPTYPE EncryptionMode
        {
            get { return encryptionMode; }
        }

        /// <summary>
        /// Signal of the associated access point.
        /// </summary>
        public int dBm
        {
            get
            {
                CF10G_STATUS status = new CF10G_STATUS();
                GetCurrentStatus(ref status);
                return status.rssi;
            }
        }

        public Dictionary<string, WIFIAccessPoint> AccessPoints
        {
            get { return accessPoints; }
        }

        public void GetCurrentStatus(ref CF10G_STATUS status)
        {
            Sdk.GetCurrentStatus(ref status);
        }

        public string GetFrameworkVersion()
        {
            return Sdk.SdkVersion;
        }

        public bool Open()
        {
            ConnectionStatus = WLANConnectionStatus.Opening;
            Sdk.RadioEnable(true);
            WLANSettingProfile.IsOpened = true;
            ConnectionStatus = WLANConnectionStatus.Opened;
            return true;
        }

        public bool Close()
        {
            ConnectionStatus = WLANConnectionStatus.Closing;
            Sdk.RadioEnable(false);
            ConnectionStatus = WLANConnectionStatus.Closed;
            return true;
        }

        public bool Connect(string ssid, WEPTYPE wepType, string key)
        {
            if (!IsOpen)
                return false;
            ConnectionStatus = WLANConnectionStatus.Connecting;
            if (!Sdk.Connect(ssid, wepType, key))
            {
                ConnectionStatus = WLANConnectionStatus.Failed;
                return false;
            }
            encryptionMode = wepType;
            WLANSettingProfile.Last = ssid;
            ConnectionStatus = WLANConnectionStatus.Connected;
            return true;
        }

        public void DisConnect()
        {
            Sdk.Disconnect();
            if (IsOpen)
                ConnectionStatus = WLANConnectionStatus.Opened;
        }
    }
}
