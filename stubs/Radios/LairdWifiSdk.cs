// Stand-in for the Laird (Summit) Wi-Fi radio SDK of the Windows CE image (sdk.dll): the radio
// on/off state, the access point it is associated with and the driver version. It keeps what
// the calls set; there is no radio here, so no access point is ever in range.
using System;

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

    public enum WEPTYPE
    {
        OPEN = 0,
        NONE = 1,
        WEP = 2,
        WPA = 3,
        WPA2 = 4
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

        public const string SdkVersion = "3.5.4.10";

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
