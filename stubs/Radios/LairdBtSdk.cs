// Stand-in for the Laird Bluetooth stack of the Windows CE image (btd.dll/bthutil): the radio
// mode and the local stack versions. It keeps the mode the calls set; no peer is ever found.
using System.Collections.Generic;

namespace Laird.BT.SDK
{
    public static class Bth
    {
        private static int mode = 0;

        /// <summary>
        /// Radio off (0), connectable (1), discoverable (2) or device-under-test (3); returns 0
        /// on success as BthSetMode does.
        /// </summary>
        public static int SetMode(int radioMode)
        {
            mode = radioMode;
            return 0;
        }

        public static int Mode
        {
            get { return mode; }
        }

        /// <summary>
        /// Runs a device inquiry; returns the address and name of each peer that answered (none
        /// here).
        /// </summary>
        public static Dictionary<string, string> Inquiry()
        {
            return new Dictionary<string, string>();
        }

        public const string StackVersion = "Laird BT 1.2.0";

        public const string LmpVersion = "4.0";
    }
}
