/*
 * Reads the kernel and board version strings from the registry Ident key once, at type
 * initialization, and exposes them parsed as iVersion values.
 */
using System;
using Microsoft.Win32;
using SelreFen.Application.Core;

namespace App.InitialRegistry
{
    public class MainBoard
    {
        #region Version
        public static iVersion SoftwareVersion { get; private set; }
        public static iVersion HardwareVersion { get; private set; }
        #endregion

        #region Constructor
        static MainBoard()
        {
            // Any exception here is swallowed, so a property not yet assigned when it is thrown
            // stays null.
            try
            {
                SoftwareVersion = new iVersion(Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", "").ToString());
                HardwareVersion = new iVersion(Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "BoardVersion", "").ToString());
            }
            catch { }
        }
        #endregion
    }
}
