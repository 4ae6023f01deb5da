/*
 * Holds host settings as static values backed by a profile file: the static constructor reads the
 * volume ceiling and two CJC coefficients once, and each setter writes its new value back to the
 * profile. The profile object is created on first access.
 */
using System;
using SelreFen.IO.Profile;

namespace ALVENEX.Core.Settings
{
    public class HostConfiguration
    {
        /// <summary>
        /// Serves both as the field's initial value and as the fallback text when the profile lacks
        /// the VolumeMax key.
        /// </summary>
        private const UInt16 VOLUME_MAX_DEFAULT = 0x9999;
        private static iProfile _profile = null;
        private static iProfile Profile
        {
            get
            {
                // The profile path is the profiles folder joined with a fixed file name.
                if (_profile == null)
                    _profile = new iProfile(string.Format("{0}\\ALVENEX.Configuration.Host", FilePath.Profiles));
                return _profile;
            }
        }

        private static readonly string SystemConfiguratoinSection = "System";
        private static UInt16 _VolumeMax = VOLUME_MAX_DEFAULT;
        /// <summary>
        /// 获取或设置，音量按钮最大的阈值。
        /// </summary>
        public static UInt16 VolumeMax
        {
            get { return _VolumeMax; }
            set
            {
                // Writes to the profile only when the value changes, whereas the CJC setters write
                // on every assignment.
                if (_VolumeMax != value)
                {
                    _VolumeMax = value;
                    Profile.SetValue(SystemConfiguratoinSection, "VolumeMax", _VolumeMax);
                }
            }
        }

        private static readonly string CJCSection = "CJC";
        private static double _cjc_k_h = 0.01;
        private static double _cjc_k_l = 0;
        public static double Cjc_k_h
        {
            get { return _cjc_k_h; }
            set
            {
                _cjc_k_h = value;
                Profile.SetValue(CJCSection, "Cjc_k_h", _cjc_k_h);
            }
        }
        public static double Cjc_k_l
        {
            get { return _cjc_k_l; }
            set
            {
                _cjc_k_l = value;
                Profile.SetValue(CJCSection, "Cjc_k_l", _cjc_k_l);
            }
        }


        /// <summary>
        /// 构造时需要将参数读取出来
        /// </summary>
        static HostConfiguration()
        {
            // If one parse throws, later values keep their field defaults; for example, a bad
            // VolumeMax leaves both CJC coefficients at their initial values.
            try
            {
                _VolumeMax = UInt16.Parse(Profile.GetValue(SystemConfiguratoinSection, "VolumeMax", VOLUME_MAX_DEFAULT.ToString()));
                _cjc_k_l = double.Parse(Profile.GetValue(CJCSection, "Cjc_k_l", "0"));
                _cjc_k_h = double.Parse(Profile.GetValue(CJCSection, "Cjc_k_h", 0.01.ToString()));
            }
            catch
            {
            }
        }

    }
}
