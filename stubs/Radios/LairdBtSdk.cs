// Stand-in for the Laird Bluetooth stack of the Windows CE image (btd.dll/bthutil): the radio
// mode and the local stack versions. It keeps the mode the calls set; no peer is ever found.
using System;
using System.Collections.Generic;

namespace Laird.BT.SDK
{
    public static class Bth
    {
        private static int mode = 0;

        /// <summary>
        /// Radio off (0), connectable (1), discoverable (2) or device-under-test (3); returns 0
        /// on success as BthSetMode does. This stand-in instrument's Bluetooth is its BLE module
        /// (COM2): there is no classic chip to put under test, and the stack answers 1359 as it
        /// does on a BLE instrument.
        /// </summary>
        public static int SetMode(int radioMode)
        {
            if (radioMode == 3)
                return 1359;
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

        /// <summary>
        /// The local controller's versions (HCI Read Local Version and Supported Features) into
        /// the first element of each array: LMP and HCI version 6 (Bluetooth 4.0); returns 0.
        /// </summary>
        public static int ReadLocalVersion(byte[] lmpVersion, short[] lmpSubVersion, byte[] hciVersion, short[] hciRevision, short[] manufacturer, byte[] features)
        {
            lmpVersion[0] = 6;
            hciVersion[0] = 6;
            lmpSubVersion[0] = hciRevision[0] = manufacturer[0] = 0;
            Array.Clear(features, 0, features.Length);
            return 0;
        }

        public const string StackVersion = "Laird BT 1.2.0";

        public const string LmpVersion = "4.0";
    }
}
