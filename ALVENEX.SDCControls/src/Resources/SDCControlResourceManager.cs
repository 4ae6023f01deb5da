using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.SDCControls.Resources
{
    /// <summary>
    /// Texts, colours and defaults of the SDC screens: texts come from the program's language files.
    /// </summary>
    public static class SDCControlResourceManager
    {
        /// <summary>Response-code boxes closer together than this many seconds are dropped.</summary>
        public static readonly uint DefaultIgnoreResponseCodeErrorSecond = 10;

        /// <summary>After an abnormal device status box, this many further abnormal replies are not shown.</summary>
        public static readonly uint DefaultIgnoreAbnormalDeviceStatusCount = 10;

        /// <summary>The back colour of an item whose value the device has not taken.</summary>
        public static Color HighlightColor
        {
            get { return Color.FromArgb(255, 255, 0); }
        }

        public static string GetString(string key)
        {
            return StringsManager.GetString(key);
        }

        /// <summary>The text of an error code SDCModule reports when it cannot start.</summary>
        public static string GetSDCModuleErrorString(uint errorCode)
        {
            return GetString("SDC_Module_Error_" + errorCode);
        }

        /// <summary>The text of a warning code SDCModule reports while it starts.</summary>
        public static string GetSDCModuleWarningString(uint warningCode)
        {
            return GetString("SDC_Module_Warning_" + warningCode);
        }
    }
}
