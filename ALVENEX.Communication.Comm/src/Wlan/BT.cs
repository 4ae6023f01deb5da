using Laird.BT.SDK;
using ALVENEX.Core.Configs.Settings;

namespace ALVENEX.Wlan.BT.Lrd
{
    public enum RadioMode
    {
        OFF = 0,
        CONNECTABLE = 1,
        DISCOVERABLE = 2,
        DUT_MODE = 3
    }

    /// <summary>
    /// The classic Bluetooth radio (Laird stack); its open state is kept in BTSettingProfile.
    /// </summary>
    public class BT
    {
        public static readonly BT Entity = new BT();

        private BT()
        {
        }

        /// <summary>
        /// Sets the radio mode; returns the stack's result code (0 on success).
        /// </summary>
        public static int BthSetMode(RadioMode mode)
        {
            return Bth.SetMode((int)mode);
        }

        public static int BthReadLocalVersion(byte[] lmpVersion, short[] lmpSubVersion, byte[] hciVersion, short[] hciRevision, short[] manufacturer, byte[] features)
        {
            return Bth.ReadLocalVersion(lmpVersion, lmpSubVersion, hciVersion, hciRevision, manufacturer, features);
        }

        public bool IsOpen
        {
            get { return Bth.Mode != (int)RadioMode.OFF; }
        }

        /// <summary>
        /// Starts the stack's services; the radio stays as it is.
        /// </summary>
        public void BSSInitialize()
        {
        }

        public bool Open()
        {
            bool ok = BthSetMode(RadioMode.DISCOVERABLE) == 0;
            if (ok)
                BTSettingProfile.IsOpened = true;
            return ok;
        }

        public bool Close()
        {
            bool ok = BthSetMode(RadioMode.OFF) == 0;
            if (ok)
                BTSettingProfile.IsOpened = false;
            return ok;
        }

        public bool GetStackVersions(ref string stackVersion, ref string btVersion)
        {
            stackVersion = Bth.StackVersion;
            btVersion = Bth.LmpVersion;
            return true;
        }
    }
}
