using System.Collections.Generic;
using Laird.BT.SDK;

namespace ALVENEX.Wlan.BT.Lrd
{
    /// <summary>
    /// The devices the classic Bluetooth radio finds around it.
    /// </summary>
    public static class Bluetooth
    {
        /// <summary>
        /// Runs an inquiry; the result maps each device's address to its name.
        /// </summary>
        public static Dictionary<string, string> GetDiscoveredDevices()
        {
            return Bth.Inquiry();
        }
    }
}
