/*
 * Reads four serial port settings from a profile file once, when the class is first used, and
 * keeps them in static fields that start out with built-in defaults. Each property setter updates
 * its field and then writes the new value to the same profile section.
 */
namespace ALVENEX.Core.Settings.Configs
{
    using System.IO.Ports;
    using SelreFen.IO.Profile;

    /// <summary>
    /// Port settings of the USB-to-serial adapter (COM10), kept in section Usb of
    /// SystemSettings.config.
    /// </summary>
    public class USBToSerialSettings
    {
        /// <summary>
        /// Defaults are 115200 baud, 8 data bits, one stop bit, no parity. The values are static,
        /// so changes apply process-wide.
        /// </summary>
        private const string SECTION = "Usb";

        private static readonly iProfile Profile = new iProfile(string.Format(@"{0}\SystemSettings.config", FilePath.Profiles_Config));

        private static int baudRate = 115200;
        private static int dataBits = 8;
        private static StopBits stopBit = StopBits.One;
        private static Parity parity = Parity.None;

        static USBToSerialSettings()
        {
            // Values parse in order inside one try, so if DataBits fails to parse, BaudRate keeps
            // its read value while DataBits, StopBits and Parity keep their defaults.
            try
            {
                baudRate = int.Parse(Profile.GetValue(SECTION, "BaudRate", baudRate.ToString()));
                dataBits = int.Parse(Profile.GetValue(SECTION, "DataBits", dataBits.ToString()));
                // The fallback passed here is the enum member name from ToString, such as One,
                // which Enum.Parse turns back into the same value.
                stopBit = (StopBits)System.Enum.Parse(typeof(StopBits), Profile.GetValue(SECTION, "StopBits", stopBit.ToString()));
                parity = (Parity)System.Enum.Parse(typeof(Parity), Profile.GetValue(SECTION, "Parity", parity.ToString()));
            }
            catch
            {
            }
        }

        public static int BaudRate
        {
            get { return baudRate; }
            // The field changes before the profile write, so a failing write still leaves the new
            // value in effect for this process.
            set { baudRate = value; Profile.SetValue(SECTION, "BaudRate", value); }
        }

        public static int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; Profile.SetValue(SECTION, "DataBits", value); }
        }

        public static StopBits StopBits
        {
            get { return stopBit; }
            set { stopBit = value; Profile.SetValue(SECTION, "StopBits", value); }
        }

        public static Parity Parity
        {
            get { return parity; }
            set { parity = value; Profile.SetValue(SECTION, "Parity", value); }
        }
    }
}
