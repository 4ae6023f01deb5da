using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using WindowsCE;

namespace SelreFen.OS
{
    public static class FontManager
    {
        private const string SystemLinkKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\FontLink\SystemLink";
        private const string ClearTypeKey = @"System\GDI\ClearType";

        /// <summary>
        /// Links each base face name to the "file,face" given, so glyphs missing from the base font
        /// come from the linked one.
        /// </summary>
        public static void SetRegFontLink(Dictionary<string, string> fonts)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SystemLinkKey))
            {
                foreach (KeyValuePair<string, string> font in fonts)
                {
                    key.SetValue(font.Key, new string[] { font.Value }, RegistryValueKind.MultiString);
                }
            }
        }

        public static bool ClearTypeEnabled
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ClearTypeKey))
                {
                    return key != null && Convert.ToInt32(key.GetValue("", 0)) != 0;
                }
            }
            set
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ClearTypeKey))
                {
                    key.SetValue("", value ? 1 : 0, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Unloads every font file of the folder from the system's font table.
        /// </summary>
        public static void RemoveFontResources(string folder)
        {
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder))
            {
                CEGdi.RemoveFontResource(file);
            }
        }
    }
}
