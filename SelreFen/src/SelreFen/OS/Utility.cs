using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace SelreFen.OS
{
    public static class Utility
    {
        /// <summary>
        /// The program's folder, without a trailing separator.
        /// </summary>
        public static string StartupPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static bool IsDesignTime
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        public static bool IsRunTime
        {
            get { return !IsDesignTime; }
        }

        /// <summary>
        /// Turns off the automatic daylight-saving change of the Windows CE clock.
        /// </summary>
        public static void CloseAutoDST()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Clock"))
            {
                key.SetValue("AutoDST", 0, RegistryValueKind.DWord);
            }
        }
    }
}
