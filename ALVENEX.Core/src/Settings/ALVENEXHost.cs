using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.Core.Settings
{
    /// <summary>
    /// The identity and the options of this instrument, kept in section General of the INI file
    /// Profiles\ALVENEX.Host (serial number, model, range, languages, feature enables, boot-up
    /// password). Every read goes to the file, so changes made by the updater or by SCPI
    /// (DIAGnostic:HOST:FIELD) are seen at once.
    /// </summary>
    public static class ALVENEXHost
    {
        private const string GeneralSection = "General";

        private static readonly iProfile Profile = new iProfile(string.Format(@"{0}\ALVENEX.Host", FilePath.Profiles));

        private static string GetText(string key, string defaultValue)
        {
            return Profile.GetValue(GeneralSection, key, defaultValue).Trim();
        }

        private static bool GetBool(string key)
        {
            bool value;
            return bool.TryParse(GetText(key, "False"), out value) && value;
        }

        private static float GetFloat(string key)
        {
            float value;
            if (float.TryParse(GetText(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return float.NaN;
        }

        public static string SerialNumber
        {
            get { return GetText("SerialNumber", string.Empty); }
            set { Profile.SetValue(GeneralSection, "SerialNumber", value); }
        }

        public static string Model
        {
            get { return GetText("Model", string.Empty); }
            set { Profile.SetValue(GeneralSection, "Model", value); }
        }

        public static string Name
        {
            get { return GetText("Name", string.Empty); }
            set { Profile.SetValue(GeneralSection, "Name", value); }
        }

        public static string Tag
        {
            get { return GetText("Tag", string.Empty); }
            set { Profile.SetValue(GeneralSection, "Tag", value); }
        }

        public static string Guid
        {
            get { return GetText("Guid", string.Empty); }
            set { Profile.SetValue(GeneralSection, "Guid", value); }
        }

        /// <summary>
        /// Version of the program.
        /// </summary>
        public static Version AppVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Name of the language in use, e.g. "en-US".
        /// </summary>
        public static string CurrentLanguage
        {
            get { return GetText("CurrentLanguage", "en-US"); }
            set { Profile.SetValue(GeneralSection, "CurrentLanguage", value); }
        }

        /// <summary>
        /// The languages this instrument offers (comma-separated in the file).
        /// </summary>
        public static List<string> Language
        {
            get
            {
                List<string> languages = new List<string>();
                foreach (string name in GetText("Language", CurrentLanguage).Split(','))
                {
                    if (name.Trim().Length > 0)
                        languages.Add(name.Trim());
                }
                return languages;
            }
            set { Profile.SetValue(GeneralSection, "Language", string.Join(",", value.ToArray())); }
        }

        /// <summary>
        /// Low end of the temperature range in RangeUnit; NaN while no range is set.
        /// </summary>
        public static float RangeLow
        {
            get { return GetFloat("RangeLow"); }
        }

        /// <summary>
        /// High end of the temperature range in RangeUnit; NaN while no range is set.
        /// </summary>
        public static float RangeHigh
        {
            get { return GetFloat("RangeHigh"); }
        }

        public static TemperatureUnit RangeUnit
        {
            get
            {
                int id;
                TemperatureUnit unit = null;
                if (int.TryParse(GetText("RangeUnit", string.Empty), out id))
                    unit = TemperatureUnit.Parse(id);
                return unit ?? TemperatureUnit.C;
            }
        }

        public static string RangeLowText
        {
            get { return TextConverter.Format(RangeLow, 1); }
        }

        public static string RangeHighText
        {
            get { return TextConverter.Format(RangeHigh, 1); }
        }

        public static void SetRange(float low, float high, TemperatureUnit unit)
        {
            Profile.SetValue(GeneralSection, "RangeLow", low.ToString(CultureInfo.InvariantCulture));
            Profile.SetValue(GeneralSection, "RangeHigh", high.ToString(CultureInfo.InvariantCulture));
            Profile.SetValue(GeneralSection, "RangeUnit", unit.Id);
        }

        /// <summary>
        /// The range as shown on the information screen, e.g. "-25.0 ~ 155.0℃".
        /// </summary>
        public static string GetRangeText()
        {
            return string.Format("{0} ~ {1}{2}", RangeLowText, RangeHighText, RangeUnit.Name);
        }

        public static bool WLANEnable
        {
            get { return GetBool("WLANEnable"); }
            set { Profile.SetValue(GeneralSection, "WLANEnable", value); }
        }

        public static bool BTEnable
        {
            get { return GetBool("BTEnable"); }
            set { Profile.SetValue(GeneralSection, "BTEnable", value); }
        }

        public static bool HARTEnable
        {
            get { return GetBool("HARTEnable"); }
            set { Profile.SetValue(GeneralSection, "HARTEnable", value); }
        }

        public static bool TASKEnable
        {
            get { return GetBool("TASKEnable"); }
            set { Profile.SetValue(GeneralSection, "TASKEnable", value); }
        }

        public static bool ElectricEnable
        {
            get { return GetBool("ElectricEnable"); }
            set { Profile.SetValue(GeneralSection, "ElectricEnable", value); }
        }

        /// <summary>
        /// The top external reference sensor can be chosen as control sensor.
        /// </summary>
        public static bool TopExtEnable
        {
            get { return GetBool("TopExtEnable"); }
            set { Profile.SetValue(GeneralSection, "TopExtEnable", value); }
        }

        public static bool BootUpPasswordProtectionEnable
        {
            get { return GetBool("BootUpPasswordProtectionEnable"); }
        }

        public static string BootUpPassword
        {
            get { return GetText("BootUpPassword", string.Empty); }
        }
    }
}
