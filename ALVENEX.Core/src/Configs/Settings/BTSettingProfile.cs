/*
 * Keeps one "IsOpened" flag in a static field and mirrors it to the "BT" section of the BT.Config
 * profile. The static constructor loads the stored value once. The setter writes back only when
 * the value changes, and FactoryRestore removes the stored key.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.IO.Log;

namespace ALVENEX.Core.Configs.Settings
{
    public class BTSettingProfile
    {
        static iProfile _profile = null;
        static iProfile Profile
        {
            get
            {
                // The profile object is created on first use and reused by every later read, write
                // and delete.
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\BT.Config", FilePath.Profiles_Config));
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
                // Assigning the current value again causes no profile write.
                if (_IsOpened != value)
                {
                    _IsOpened = value;
                    Profile.SetValue(Section, "IsOpened", value);
                }
            }
        }  
      

        static BTSettingProfile()
        {
            Section = "BT";

            if (true != Utility.IsDesignTime)
            {
                try
                {
                    // A missing key yields "False". A value that does not parse throws, the
                    // exception is swallowed, and the flag stays false.
                    _IsOpened = bool.Parse(Profile.GetValue(Section, "IsOpened", "False"));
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
                // Only the stored key is deleted; the in-memory flag keeps its current value.
                Profile.DeleteKey(Section, "IsOpened");
            }
            catch
            {
            }
        }
    }
}
