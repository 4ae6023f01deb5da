/*
 * Entry point that reads one semicolon-separated argument such as
 * "InitialRegistry=TRUE;Reboot=TRUE". It applies or reverts the registry setup through
 * RegistryHelper and can then restart the device.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using SelreFen.OS;

namespace App.InitialRegistry
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args != null && args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                string initialRegistryValue = GetValueFrom(args[0], "InitialRegistry");
                string rebootValue = GetValueFrom(args[0], "Reboot");
                // Only TRUE or FALSE, in any letter case, acts; any other or missing value leaves
                // the registry untouched.
                if (initialRegistryValue.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase))
                    RegistryHelper.InitializeAllRegistry();
                else
                    if (initialRegistryValue.Equals("FALSE", StringComparison.InvariantCultureIgnoreCase))
                        RegistryHelper.CancelLanuchExe();
                if (rebootValue.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Flush commits pending registry writes so the changes made above persist
                    // across the reboot.
                    Registry.LocalMachine.Flush();
                    Thread.Sleep(2000);
                    RegistryHelper.ReBoot();
                }
            }
        }

        #region Privates
        /// <summary>
        /// Returns the value of the first entry whose trimmed key matches case-insensitively, or an
        /// empty string if none does. Entries without '=' are skipped, and text after the first '='
        /// is rejoined, so for "a= x=y ;b=2" the key "a" gives "x=y".
        /// </summary>
        public static string GetValueFrom(string text, string key)
        {
            string[] lines = text.Split(';');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] texts = lines[i].Split('=');
                if (texts != null && texts.Length >= 2)
                {
                    texts[0] = texts[0].Trim();
                    if (texts[0].Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return string.Join("=", texts, 1, texts.Length - 1).Trim();
                    }
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
