// Stand-in for the Laird (Summit) Wi-Fi radio SDK of the Windows CE image (sdk.dll): the radio
// on/off state and mode, the access point configs, the access point it is associated with and
// the driver and radio versions. It keeps what the calls set; there is no radio here, so no
// access point is ever in range and a scan finds none.
using System;
using System.Collections.Generic;

namespace Laird.WIFI.SDK
{
    public enum CARDSTATE
    {
        CARDSTATE_NOT_INSERTED = 0,
        CARDSTATE_NOT_ASSOCIATED = 1,
        CARDSTATE_ASSOCIATED = 2,
        CARDSTATE_AUTHENTICATED = 3,
        CARDSTATE_FCCTEST = 4,
        CARDSTATE_NOT_SDC = 5,
        CARDSTATE_DISABLED = 6,
        CARDSTATE_ERROR = 7,
        CARDSTATE_AP_MODE = 8
    }

    /// <summary>
    /// The security of an access point: WEP_OFF (0, no key) to WPA2_AES as the setup screens name
    /// them, and the plain names the SCPI WLAN commands take.
    /// </summary>
    public enum WEPTYPE
    {
        WEP_OFF = 0,
        WEP_ON,
        WPA_PSK,
        WPA_AES,
        WPA_PSK_AES,
        WPA2_PSK,
        WPA2_AES,
        OPEN,
        NONE,
        WEP,
        WPA,
        WPA2
    }

    public enum RADIOMODE
    {
        B = 0,
        BG = 1,
        G = 2,
        ABG = 5,
        GN = 8,
        AN = 9,
        ABGN = 10,
        BGAN = 11,
        BGN = 12
    }

    /// <summary>
    /// A saved access point config: its SSID, security and key.
    /// </summary>
    public class SDCConfig
    {
        public string SSID = string.Empty;
        public WEPTYPE WepType = WEPTYPE.WEP_OFF;
        public string Key = string.Empty;
    }

    public struct CF10G_STATUS
    {
        public CARDSTATE cardState;
        public string ssid;
        public int rssi;
    }

    public static class Sdk
    {
        private static readonly object sync = new object();
        private static bool radioEnabled = false;
        private static string ssid = string.Empty;

        private static RADIOMODE radioMode = RADIOMODE.ABG;
        private static readonly List<SDCConfig> configs = new List<SDCConfig>();

        public const string SdkVersion = "3.5.4.10";
        public const string RadioChipset = "Wi-Fi stand-in";

        public static RADIOMODE RadioMode
        {
            get { lock (sync) return radioMode; }
            set { lock (sync) radioMode = value; }
        }

        /// <summary>
        /// The saved configs, each by its own SSID; a new config replaces one of the same SSID.
        /// </summary>
        public static SDCConfig[] GetAllConfigs()
        {
            lock (sync)
                return configs.ToArray();
        }

        public static void AddConfig(SDCConfig config)
        {
            lock (sync)
            {
                configs.RemoveAll(c => c.SSID == config.SSID);
                configs.Add(config);
            }
        }

        public static void DeleteConfig(string accessPoint)
        {
            lock (sync)
                configs.RemoveAll(c => c.SSID == accessPoint);
        }

        /// <summary>
        /// The access points in range; none is here.
        /// </summary>
        public static string[] Scan()
        {
            return new string[0];
        }

        public static void RadioEnable(bool enabled)
        {
            lock (sync)
            {
                radioEnabled = enabled;
                if (!enabled)
                    ssid = string.Empty;
            }
        }

        public static void GetCurrentStatus(ref CF10G_STATUS status)
        {
            lock (sync)
            {
                status.cardState = !radioEnabled ? CARDSTATE.CARDSTATE_DISABLED
                    : ssid.Length > 0 ? CARDSTATE.CARDSTATE_AUTHENTICATED : CARDSTATE.CARDSTATE_NOT_ASSOCIATED;
                status.ssid = ssid;
                status.rssi = ssid.Length > 0 ? -60 : -100;
            }
        }

        /// <summary>
        /// Associates with the access point named ssid when it is in range; none is here.
        /// </summary>
        public static bool Connect(string accessPoint, WEPTYPE wepType, string key)
        {
            return false;
        }

        public static void Disconnect()
        {
            lock (sync)
                ssid = string.Empty;
        }
    }
}
