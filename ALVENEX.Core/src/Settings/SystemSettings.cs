/*
 * Keeps the device's system settings in static fields, each mirrored into a SystemSettings.config
 * profile under a named section. The static constructor loads the values from the profile once,
 * unless running at design time. Most setters write back to the profile only when the value
 * actually changes, and some also check a range first. Two events report changes to the slew-rate
 * limit and the temperature unit. FactoryRestore deletes profile sections, the set depending on
 * the caller's role, without touching the in-memory fields.
 */
using SelreFen.OS;
using SelreFen.IO.Profile;
using SelreFen.Conversion;
using SelreFen.Application.Core;

namespace ALVENEX.Core.Settings
{
    /// <summary>
    /// 系統設定配置類
    /// </summary>
    public class SystemSettings
    {
        /// <summary>
        /// One constant is shared by the setter and the static constructor, so both use the same
        /// profile entry.
        /// </summary>
        private const string SCREENSAVER_TIMEOUT_KEY = "ScreenSaverTimeout";

        private const string DataSecuritySection = "DataSecurity";
        private const string PowerGridSection = "PowerGrid";
        private static iProfile _profile = null;
        /// <summary>
        /// The profile is created on first access, which is first reached from the static
        /// constructor. The path is built from FilePath.Profiles_Config.
        /// </summary>
        public static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format(@"{0}\SystemSettings.config", FilePath.Profiles_Config));
                }
                return _profile;
            }
        }

        #region General
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// every section name and default is already set when loading starts.
        /// </summary>
        private static readonly string GeneralSection = "General";
        /// <summary>
        /// These initial values remain when the profile is not read, at design time or after a load
        /// failure before that key.
        /// </summary>
        private static bool _Enabled24V = true;
        public static bool Enabled24V
        {
            get
            {
                return _Enabled24V;
            }
            set
            {
                // An unchanged value skips the profile write. The field is updated before the
                // write.
                if (_Enabled24V == value)
                    return;
                _Enabled24V = value;
                Profile.SetValue(GeneralSection, "Enabled24V", value);
            }
        }

        /// <summary>
        /// No range check, so any uint is stored and persisted.
        /// </summary>
        private static uint _brightness = 50;
        public static uint Brightness
        {
            get
            {
                return _brightness;
            }
            set
            {
                if (_brightness == value)
                    return;
                _brightness = value;
                Profile.SetValue(GeneralSection, "Brightness", value);
            }
        }

        /// <summary>
        /// The initializer false applies only when the profile is not read. A missing TouchBeep key
        /// loads as true.
        /// </summary>
        private static bool _TouchBeepEnable = false;
        public static bool TouchBeepEnable
        {
            get { return _TouchBeepEnable; }
            set
            {
                if (_TouchBeepEnable == value)
                    return;
                _TouchBeepEnable = value;
                Profile.SetValue(GeneralSection, "TouchBeep", _TouchBeepEnable);
            }
        }

        private static bool _PromptBeepEnable = true;
        public static bool PromptBeepEnable
        {
            get { return _PromptBeepEnable; }
            set
            {
                if (_PromptBeepEnable == value)
                    return;
                _PromptBeepEnable = value;
                Profile.SetValue(GeneralSection, "PromptBeep", _PromptBeepEnable);
            }
        }

        /// <summary>
        /// As with TouchBeep, a missing OverRangeBeep key loads as true, not this false.
        /// </summary>
        private static bool _OverRangeBeepEnable = false;
        public static bool OverRangeBeepEnable
        {
            get { return _OverRangeBeepEnable; }
            set
            {
                if (_OverRangeBeepEnable == value)
                    return;
                _OverRangeBeepEnable = value;
                Profile.SetValue(GeneralSection, "OverRangeBeep", _OverRangeBeepEnable);
            }
        }

        /// <summary>
        /// The same integer is stored and persisted with no conversion. It is 10 when the profile
        /// is not read, and 60 when the key is missing at load.
        /// </summary>
        private static int _ScreenSaverTimeoutSeconds = 10;
        public static int ScreenSaverTimeroutMinutes
        {
            get
            {
                return _ScreenSaverTimeoutSeconds;
            }
            set
            {
                if (_ScreenSaverTimeoutSeconds == value)
                    return;
                _ScreenSaverTimeoutSeconds = value;
                Profile.SetValue(GeneralSection, SCREENSAVER_TIMEOUT_KEY, value);
            }
        }

        private static string _SelectedThemeName = "Dark";
        public static string SelectedThemeName
        {
            get
            {
                return _SelectedThemeName;
            }
            set
            {
                // String inequality is an ordinal comparison, so a theme name differing only in
                // case counts as a change and is written.
                if (_SelectedThemeName != value)
                {
                    _SelectedThemeName = value;
                    Profile.SetValue(GeneralSection, "Theme", value);
                }
            }
        }

        /// <summary>
        /// Stored and persisted as given, with no range check.
        /// </summary>
        private static int _ElectricalChannelItem = 0;
        public static int ElectricalChannelItem
        {
            get
            {
                return _ElectricalChannelItem;
            }
            set
            {
                if (_ElectricalChannelItem == value)
                    return;
                _ElectricalChannelItem = value;
                Profile.SetValue(GeneralSection, "ElectricalChannelItem", value);
            }
        }

        /// <summary>
        /// Stored and persisted as given, with no range check.
        /// </summary>
        private static int _NotificationRollBackupIndex = 0;
        public static int NotificationRollBackupIndex
        {
            get
            {
                return _NotificationRollBackupIndex;
            }
            set
            {
                if (_NotificationRollBackupIndex == value)
                    return;
                _NotificationRollBackupIndex = value;
                Profile.SetValue(GeneralSection, "NotificationRollBackupIndex", value);
            }
        }

        public delegate void ControlSlewRateLimitChangedEventHandler(bool enable);
        public static event ControlSlewRateLimitChangedEventHandler ControlSlewRateLimitChanged;
        private static bool _SlewRateLimit = false;
        public static bool SlewRateLimit
        {
            get { return _SlewRateLimit; }
            set
            {
                // There is no equality check here. Every assignment writes the profile and raises
                // ControlSlewRateLimitChanged, even when the value is unchanged.
                _SlewRateLimit = value;
                Profile.SetValue(GeneralSection, "SlewRateLimit", _SlewRateLimit);
                // The event is null when no handler is attached, so it is invoked only after this
                // check.
                if (ControlSlewRateLimitChanged != null)
                    ControlSlewRateLimitChanged(value);
            }
        }
        #endregion

        #region SecuritySetting

        /// <summary>
        /// The three DataSecurity flags follow the same pattern: the write is skipped when
        /// unchanged, and each loads as false when its key is missing.
        /// </summary>
        private static bool _EnabledTaskDataSecurity = false;
        public static bool EnabledTaskDataSecurity
        {
            get { return _EnabledTaskDataSecurity; }
            set
            {
                if (_EnabledTaskDataSecurity == value)
                    return;
                _EnabledTaskDataSecurity = value;
                Profile.SetValue(DataSecuritySection, "EnabledTaskDataSecurity", value);
            }
        }

        private static bool _EnabledSensorDataSecurity = false;
        public static bool EnabledSensorDataSecurity
        {
            get { return _EnabledSensorDataSecurity; }
            set
            {
                if (_EnabledSensorDataSecurity == value)
                    return;
                _EnabledSensorDataSecurity = value;
                Profile.SetValue(DataSecuritySection, "EnabledSensorDataSecurity", value);
            }
        }

        private static bool _EnabledBlockDataSecurity = false;
        public static bool EnabledBlockDataSecurity
        {
            get { return _EnabledBlockDataSecurity; }
            set
            {
                if (_EnabledBlockDataSecurity == value)
                    return;
                _EnabledBlockDataSecurity = value;
                Profile.SetValue(DataSecuritySection, "EnabledBlockDataSecurity", value);
            }
        }

        /// <summary>
        /// The default is AuthorityManager's MD5 form of the admin password. The setter does not
        /// hash, so the stored string is whatever form the caller passes.
        /// </summary>
        private static string _DataPassword = AuthorityManager.GetPasswordMD5(AuthorityManager.UserAdminPassword);
        public static string DataPassword
        {
            get { return _DataPassword; }
            set
            {
                if (_DataPassword != value)
                {
                    _DataPassword = value;
                    Profile.SetValue(DataSecuritySection, "DataPassword", value);
                }
            }
        }
        #endregion

        #region Manufacturer
        private static readonly string ManufacturerSection = "Manufacturer";
        /// <summary>
        /// Defaults to true, both here and when the FirstStartUp key is missing at load.
        /// </summary>
        private static bool _isFirstStartUp = true;
        public static bool IsFirstStartUp 
        {
            get
            {
                return _isFirstStartUp;
            }
            set
            {
                if (_isFirstStartUp == value)
                    return;
                _isFirstStartUp = value;
                Profile.SetValue(ManufacturerSection, "FirstStartUp", _isFirstStartUp);
            }
        }

        private static bool _isSensorTableInitialized = false;
        public static bool IsSensorTableInitialized
        {
            get
            {
                return _isSensorTableInitialized;
            }
            set
            {
                if (_isSensorTableInitialized == value)
                    return;
                _isSensorTableInitialized = value;
                // The key text must match the one read in the static constructor exactly, or the
                // saved flag will not load back.
                Profile.SetValue(ManufacturerSection, "SensorTableInitalized", _isSensorTableInitialized);
            }
        }

        #endregion

        #region CJC
        private static readonly string CjCSection = "CJC";
        private static string _cjcACalDate = string.Empty;
        public static string CJCA_CalDate
        {
            get { return _cjcACalDate; }
            set
            {
                if (_cjcACalDate != value)
                {
                    // Unlike the General setters, the CJC dates write the profile before updating
                    // the field, so if SetValue throws, the field keeps its old value.
                    Profile.SetValue(CjCSection, "CJCA_CalDate", value);
                    _cjcACalDate = value;
                }
            }
        }

        private static string _cjcBCalDate = string.Empty;
        public static string CJCB_CalDate
        {
            get { return _cjcBCalDate; }
            set
            {
                if (_cjcBCalDate != value)
                {
                    Profile.SetValue(CjCSection, "CJCB_CalDate", value);
                    _cjcBCalDate = value;
                }
            }
        }

        private static string _cjcRefCalDate = string.Empty;
        public static string CJCRef_CalDate
        {
            get { return _cjcRefCalDate; }
            set
            {
                if (_cjcRefCalDate != value)
                {
                    Profile.SetValue(CjCSection, "CJCRef_CalDate", value);
                    _cjcRefCalDate = value;
                }
            }
        }
        #endregion

        #region Display

        private static readonly string DisplaySection = "Display";
        /// <summary>
        /// Holds the loaded temperature-unit id only until the static constructor's finally block
        /// resolves it. It stays 0 if loading fails before the TemperatureUnit key.
        /// </summary>
        private static int unitId;
        private static TemperatureUnit systemTemperatureUnit = TemperatureUnit.C;
        public delegate void SystemSettingTemperatureUnitChangedEventHandler(TemperatureUnit unit);
        public static event SystemSettingTemperatureUnitChangedEventHandler OnSystemTemperatureUnitChanged;
        public static TemperatureUnit SystemTemperatureUnit
        {
            get { return systemTemperatureUnit; }
            set
            {
                // Null is ignored. Only the unit's Id is persisted, and listeners are notified
                // after the write.
                if (value != null && systemTemperatureUnit != value)
                {
                    systemTemperatureUnit = value;
                    Profile.SetValue(DisplaySection, "TemperatureUnit", systemTemperatureUnit.Id);
                    if (OnSystemTemperatureUnitChanged != null)
                        OnSystemTemperatureUnitChanged(value);
                }
            }
        }

        private static byte _doubleDisplayFormat = 0;
        public static byte DoubleDisplayFormat
        {
            get { return _doubleDisplayFormat;  }
            set
            {
                // Only 0 or 1 is accepted, and other values are silently ignored. The static
                // constructor sets the field directly, so a profile value such as "5" loads
                // unchecked.
                if ((_doubleDisplayFormat != value) && (value >= 0 && value <= 1))
                {
                    _doubleDisplayFormat = value;
                    Profile.SetValue(DisplaySection, "DoubleDisplayFormat", value);
                }
            }
        }

        #endregion

        #region Sensor
        private static readonly string SensorSection = "Sensor";
        /// <summary>
        /// The enum is persisted as an int. Loading casts the int back without checking that it
        /// names a defined SensorDisplay member.
        /// </summary>
        private static SensorDisplay _rtdDisplay = SensorDisplay.Name;
        public static SensorDisplay RTDDisplay
        {
            get { return _rtdDisplay; }
            set
            {
                if (_rtdDisplay == value)
                    return;
                _rtdDisplay = value;
                Profile.SetValue(SensorSection, 
                                 "RtdDisplay", 
                                 (int)_rtdDisplay);
            }
        }

        private static SensorDisplay _sprtDisplay = SensorDisplay.Name;
        public static SensorDisplay SPRTDisplay
        {
            get { return _sprtDisplay; }
            set
            {
                if (_sprtDisplay == value)
                    return;
                _sprtDisplay = value;
                Profile.SetValue(SensorSection, 
                                 "SprtDisplay", 
                                 (int)_sprtDisplay);
            }
        }

        private static SensorDisplay _cvdDisplay = SensorDisplay.Name;
        public static SensorDisplay CVDDisplay
        {
            get { return _cvdDisplay; }
            set
            {
                if (_cvdDisplay == value)
                    return;
                _cvdDisplay = value;
                Profile.SetValue(SensorSection, 
                                 "CvdDisplay", 
                                 (int)_cvdDisplay);
            }
        }

        private static SensorDisplay _thermistorDisplay = SensorDisplay.Name;
        public static SensorDisplay ThermistroDisplay
        {
            get { return _thermistorDisplay; }
            set
            {
                if (_thermistorDisplay == value)
                    return;
                _thermistorDisplay = value;
                // The key matches the one read in the static constructor, so the value loads back.
                Profile.SetValue(SensorSection, 
                                 "ThermistroDisplay", 
                                 (int)_thermistorDisplay);
            }
        }

        private static SensorDisplay _smartDisplay = SensorDisplay.Name;
        public static SensorDisplay SmartDisplay
        {
            get { return _smartDisplay; }
            set
            {
                if (_smartDisplay == value)
                    return;
                _smartDisplay = value;
                Profile.SetValue(SensorSection, 
                                 "SmartDisplay", 
                                 (int)_smartDisplay);
            }
        }

        private static SensorDisplay _tcDisplay = SensorDisplay.Name;
        public static SensorDisplay TCDisplay
        {
            get { return _tcDisplay; }
            set
            {
                if (_tcDisplay == value)
                    return;
                _tcDisplay = value;
                Profile.SetValue(SensorSection, 
                                 "TCDisplay", 
                                 (int)_tcDisplay);
            }
        }

        #endregion

        #region Power Grid
        private static int _PowerGridVoltage = 220;
        public static int PowerGridVoltage
        {
            get { return _PowerGridVoltage; }
            set
            {
                // Accepts 0–300 inclusive and silently ignores anything else. For example, 230 is
                // stored while 400 leaves 220.
                if ((_PowerGridVoltage != value) && (value >= 0 && value <= 300))
                {
                    _PowerGridVoltage = value;
                    Profile.SetValue(PowerGridSection, "PowerVoltage", value);
                }
            }
        }

        private static int _PowerGridFrequency = 60;
        public static int PowerGridFrequency
        {
            get { return _PowerGridFrequency; }
            set
            {
                // Accepts 0–100 inclusive and silently ignores anything else.
                if ((_PowerGridFrequency != value) && (value >= 0 && value <= 100))
                {
                    _PowerGridFrequency = value;
                    Profile.SetValue(PowerGridSection, "PowerFrequency", value);
                }
            }
        }

        public static int PowerGridFrequencyIndex
        {
            get
            {
                // 50 maps to index 0 and every other frequency to 1. A stored 55 therefore reads
                // as index 1.
                switch (PowerGridFrequency)
                {
                    case 50:
                        return 0;
                    default:
                        return 1;
                }
            }
            set
            {
                // Index 0 sets 50 and any other index sets 60. Going through PowerGridFrequency
                // applies its range check and profile write.
                switch (value)
                {
                    case 0:
                        PowerGridFrequency = 50;
                        break;
                    default:
                        PowerGridFrequency = 60;
                        break;
                }
            }
        }

        #endregion
        
        #region Cal Interval

        private static readonly string CalIntervalSection = "CalCycle";
        private static int _ElectricCalInterval = 12;
        private static int _ControllerCalInterval = 12;

        public static int ElectricCalInterval
        {
            get { return _ElectricCalInterval; }
            set
            { 
                // There is no equality check, so every assignment writes. The field changes only
                // when SetValue reports success.
                if(Profile.SetValue(CalIntervalSection, "Electric", value))
                    _ElectricCalInterval = value; 
            }
        }

        public static int ControllerCalInterval
        {
            get { return _ControllerCalInterval; }
            set
            {
                if(Profile.SetValue(CalIntervalSection, "Controller", value))
                    _ControllerCalInterval = value;
            }
        }

        #endregion

        static SystemSettings()
        {
            // At design time the profile is not read and the initializer defaults stay.
            if (Utility.IsDesignTime == false)
            {
                // One try covers all of these loads. The first value that fails to parse, for
                // example a non-numeric Brightness, skips every later key in the block. Those keep
                // their initializer defaults, while keys already read keep their loaded values.
                try
                {
                    _PowerGridVoltage = int.Parse(Profile.GetValue(PowerGridSection, "PowerVoltage", "220"));
                    _PowerGridFrequency = int.Parse(Profile.GetValue(PowerGridSection, "PowerFrequency", "60"));
                    
                    _SlewRateLimit = bool.Parse(Profile.GetValue(GeneralSection, "SlewRateLimit", "false"));
                    _Enabled24V = bool.Parse(Profile.GetValue(GeneralSection, "Enabled24V", bool.TrueString));
                    _brightness = uint.Parse(Profile.GetValue(GeneralSection, "Brightness", "50"));
                    _TouchBeepEnable = bool.Parse(Profile.GetValue(GeneralSection, "TouchBeep", bool.TrueString));
                    _PromptBeepEnable = bool.Parse(Profile.GetValue(GeneralSection, "PromptBeep", bool.TrueString));
                    _OverRangeBeepEnable = bool.Parse(Profile.GetValue(GeneralSection, "OverRangeBeep", bool.TrueString));
                    _ScreenSaverTimeoutSeconds = int.Parse(Profile.GetValue(GeneralSection, SCREENSAVER_TIMEOUT_KEY, "60"));
                    _SelectedThemeName = Profile.GetValue(GeneralSection, "Theme", "Dark");
                    _ElectricalChannelItem = int.Parse(Profile.GetValue(GeneralSection, "ElectricalChannelItem", "0"));
                    _NotificationRollBackupIndex = int.Parse(Profile.GetValue(GeneralSection, "NotificationRollBackupIndex", "0"));

                    _EnabledSensorDataSecurity = bool.Parse(Profile.GetValue(DataSecuritySection, "EnabledSensorDataSecurity", bool.FalseString));
                    _EnabledBlockDataSecurity = bool.Parse(Profile.GetValue(DataSecuritySection, "EnabledBlockDataSecurity", bool.FalseString));
                    _EnabledTaskDataSecurity = bool.Parse(Profile.GetValue(DataSecuritySection, "EnabledTaskDataSecurity", bool.FalseString));
                    _DataPassword = Profile.GetValue(DataSecuritySection, "DataPassword", AuthorityManager.GetPasswordMD5(AuthorityManager.UserAdminPassword));
                    _isFirstStartUp = bool.Parse(Profile.GetValue(ManufacturerSection, "FirstStartUp", bool.TrueString));
                    _isSensorTableInitialized = bool.Parse(Profile.GetValue(ManufacturerSection, "SensorTableInitalized", bool.FalseString));

                    _cjcACalDate = Profile.GetValue(CjCSection, "CJCA_CalDate", string.Empty);
                    _cjcBCalDate = Profile.GetValue(CjCSection, "CJCB_CalDate", string.Empty);
                    _cjcRefCalDate = Profile.GetValue(CjCSection, "CJCRef_CalDate", string.Empty);

                    // The id is resolved later in the finally block, not here.
                    unitId = int.Parse(Profile.GetValue(DisplaySection, "TemperatureUnit", "1001"));
                    _doubleDisplayFormat = byte.Parse(Profile.GetValue(DisplaySection, "DoubleDisplayFormat", "0"));

                    _rtdDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "RtdDisplay", "0"));
                    _sprtDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "SprtDisplay", "0"));
                    _cvdDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "CvdDisplay", "0"));
                    _thermistorDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "ThermistroDisplay", "0"));
                    _smartDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "SmartDisplay", "0"));
                    _tcDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "TCDisplay", "0"));

                }
                catch { }
                finally
                {
                    // The finally block runs even after a parse failure, so a unit is always
                    // chosen, with C as the fallback when the id is not a TemperatureUnit.
                    // Assigning through the property means a unit other than C is written back to
                    // the profile and raises OnSystemTemperatureUnitChanged.
                    Unit unit = SelreFen.Application.Core.Units.GetUnitById(unitId);
                    if (unit != null && unit is TemperatureUnit)
                        SystemTemperatureUnit = unit as TemperatureUnit;
                    else
                        SystemTemperatureUnit = TemperatureUnit.C;
                }

                // A separate try lets the calibration intervals load even when the block above
                // failed. A failure here keeps the default of 12.
                try
                {
                    _ElectricCalInterval = int.Parse(Profile.GetValue(CalIntervalSection, "Electric", "12"));
                    _ControllerCalInterval = int.Parse(Profile.GetValue(CalIntervalSection, "Controller", "12"));
                }
                catch  {
                }
            }
        }

        /// <summary>
        /// Every role deletes General, Display and Sensor, and Manufactory also deletes
        /// DataSecurity, PowerGrid and Manufacturer. CJC and CalCycle remain. The static fields are
        /// not reset, so current values stay in memory until the next changed assignment writes a
        /// key back. Any exception is swallowed.
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            try
            {
                if (Roles.Manufactory == role)
                {
                    Profile.DeleteSections(DataSecuritySection, PowerGridSection, ManufacturerSection);
                }
                Profile.DeleteSections(GeneralSection, DisplaySection, SensorSection);
            }
            catch { }
        }
    }
}
