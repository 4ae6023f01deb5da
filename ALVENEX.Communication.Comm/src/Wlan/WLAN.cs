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

    public delegate void OnWLanAccesspointFoundEventHandler(object sender, WIFIAccessPoint accessPoint);

    /// <summary>
    /// An access point seen by the last scan.
    /// </summary>
    public class WIFIAccessPoint
    {
        public string SSID { get; set; }

        public WEPTYPE WepType { get; set; }

        public int Rssi { get; set; }

        /// <summary>
        /// Whether a config (key) for this access point is saved.
        /// </summary>
        public bool IsEncryptionSaved { get; set; }
    }

    /// <summary>
    /// The Wi-Fi radio (Laird SDK): switched on and off with WLANSettingProfile.IsOpened,
    /// associated with one access point at a time, by the configs saved for access points.
    /// </summary>
    public class WLAN
    {
        public static readonly WLAN Entity = new WLAN();

        /// <summary>
        /// Told the result of an asynchronous call: a bool, true when it succeeded.
        /// </summary>
        public delegate void AyncCallBack(object result);

        public event OnWLanConnectionStatusChangedEventHandler OnWLanConnectionStatusChanged;

        public event OnWLanAccesspointFoundEventHandler OnWLanAccesspointFound;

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

        public bool IsConnected
        {
            get { return ConnectionStatus == WLANConnectionStatus.Connected; }
        }

        public string HwVersion
        {
            get { return Sdk.RadioChipset; }
        }

        public string FwVersion
        {
            get { return Sdk.SdkVersion; }
        }

        /// <summary>
        /// The radio mode the radio opens with (WLANSettingProfile.RadioMode).
        /// </summary>
        public static RADIOMODE DefaultRadioMode
        {
            get { return Sdk.RadioMode; }
            set { Sdk.RadioMode = value; }
        }

        public static void AsyncOpen(AyncCallBack callBack)
        {
            Async(() => Entity.Open(), callBack);
        }

        public static void AsyncClose(AyncCallBack callBack)
        {
            Async(() => Entity.Close(), callBack);
        }

        /// <summary>
        /// Connects to the access point last used (WLANSettingProfile.Last) by its saved config.
        /// </summary>
        public static void AsyncConnect(AyncCallBack callBack)
        {
            Async(() => Entity.Connect(WLANSettingProfile.Last, 3), callBack);
        }

        /// <summary>
        /// Scans for access points: each one found is raised by OnWLanAccesspointFound and kept in
        /// AccessPoints.
        /// </summary>
        public static void AsyncScanAccessPoints(AyncCallBack callBack)
        {
            Async(() => Entity.ScanAccessPoints(), callBack);
        }

        private static void Async(Func<bool> call, AyncCallBack callBack)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                bool result = call();
                if (callBack != null)
                    callBack(result);
            });
        }

        private bool ScanAccessPoints()
        {
            if (!IsOpen)
                return false;
            lock (accessPoints)
                accessPoints.Clear();
            foreach (string ssid in Sdk.Scan())
            {
                WIFIAccessPoint accessPoint = new WIFIAccessPoint() { SSID = ssid };
                lock (accessPoints)
                    accessPoints[ssid] = accessPoint;
                if (OnWLanAccesspointFound != null)
                    OnWLanAccesspointFound(this, accessPoint);
            }
            return true;
        }

        public SDCConfig[] GetConfigs()
        {
            return Sdk.GetAllConfigs();
        }

        public bool IsExistConfig(string ssid)
        {
            return Array.Exists(Sdk.GetAllConfigs(), c => c.SSID == ssid);
        }

        /// <summary>
        /// Saves the config of an access point without a key.
        /// </summary>
        public void CreateConfig(string ssid)
        {
            CreateConfig(ssid, WEPTYPE.WEP_OFF, string.Empty);
        }

        public void CreateConfig(string ssid, WEPTYPE wepType, string key)
        {
            Sdk.AddConfig(new SDCConfig() { SSID = ssid, WepType = wepType, Key = key });
        }

        /// <summary>
        /// Forgets the access point: its config, and the association when it is the one in use.
        /// </summary>
        public void DeleteAccessPoint(string ssid)
        {
            if (SSID == ssid)
                DisConnect();
            Sdk.DeleteConfig(ssid);
        }

        public void ClearAllAccessPoints()
        {
            foreach (SDCConfig config in Sdk.GetAllConfigs())
                DeleteAccessPoint(config.SSID);
        }

        /// <summary>
        /// Connects to ssid by its saved config, trying up to retries times.
        /// </summary>
        public bool Connect(string ssid, int retries)
        {
            SDCConfig config = Array.Find(Sdk.GetAllConfigs(), c => c.SSID == ssid);
            if (config == null)
                return false;
            for (int i = 0; i < retries; i++)
            {
                if (Connect(config.SSID, config.WepType, config.Key))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ends a connection attempt that did not succeed.
        /// </summary>
        public void AbortConnect()
        {
            if (!IsConnected)
                DisConnect();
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
