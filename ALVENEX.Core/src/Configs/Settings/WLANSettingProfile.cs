/*
 * Holds three settings in static fields, backed by the "WLAN" section of WLAN.Config: an opened
 * flag, the last used access point name and a radio mode. The static constructor loads the values
 * once, and each setter writes to the profile only when its value changes. FactoryRestore deletes
 * all three stored keys.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.IO.Log;

namespace ALVENEX.Core.Configs.Settings
{
    public class WLANSettingProfile
    {
        static iProfile _profile = null;
        static iProfile Profile
        {
            get
            {
                // Created lazily, so the first profile access, in the static constructor, is what
                // opens this file.
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\WLAN.Config", FilePath.Profiles_Config));
                }
                return _profile;
            }
        }

        static readonly String Section;

        static bool _IsOpened = false;
        public static bool IsOpened
        {
            get { return _IsOpened; }
            set
            {
                if (_IsOpened != value)
                {
                    _IsOpened = value;
                    Profile.SetValue(Section, "IsOpened", value);
                }
            }
        }

        static string _Last = "";
        public static string Last
        {
            get
            {
                return _Last;
            }
            set
            {
                // Null or empty names are ignored, so this setter can never clear a stored name.
                if (_Last != value && !string.IsNullOrEmpty(value))
                {
                    _Last = value;
                    Profile.SetValue(Section, "LastUsedAccessPoint", value);
                }
            }
        }

        /// <summary>
        /// 5 is both the field's initial value and the fallback used when the key is absent.
        /// </summary>
        static int _radioMode = 5;
        public static int RadioMode
        {
            get { return _radioMode; }
            set
            {
                if (_radioMode != value)
                {
                    _radioMode = value;
                    Profile.SetValue(Section, "RadioMode", value);
                }
            }
        }


        static WLANSettingProfile()
        {
            Section = "WLAN";

            if (true != Utility.IsDesignTime)
            {
                // All three reads share one try block. If the IsOpened value fails to parse, Last
                // and RadioMode are not read and keep "" and 5. If only RadioMode fails, the first
                // two are already loaded.
                try
                {
                    _IsOpened = bool.Parse(Profile.GetValue(Section, "IsOpened", "False"));
                    _Last = Profile.GetValue(Section, "LastUsedAccessPoint", "");
                    _radioMode = int.Parse(Profile.GetValue(Section, "RadioMode", "5"));
                }
                catch
                {
                }
            }
        }

        public static void FactoryRestore(Roles role)
        {
            try
            {
                Profile.DeleteKey(Section, "IsOpened");
                Profile.DeleteKey(Section, "LastUsedAccessPoint");
                // Only the stored keys are deleted; the cached fields keep their values until a
                // setter changes them.
                Profile.DeleteKey(Section, "RadioMode");
            }
            catch
            {
            }
        }
    }
}
