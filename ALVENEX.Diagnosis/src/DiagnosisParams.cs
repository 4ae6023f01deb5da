/*
 * Holds numeric low/high limits and a few single tolerances as static float properties, each kept
 * in memory and stored in one of three profile sections: MainBoard, Controller or Electric. When
 * the type is first used, C# runs the static field initializers, and then the static constructor
 * calls LoadParams. LoadParams reads every key through a lazily created iProfile bound to the
 * SelfTestParams config and overwrites the initializer values. Getters return the in-memory copy,
 * and each setter writes its single key back only when the new value differs. FactoryRestore
 * deletes the three sections and reloads, so the string fallbacks inside LoadParams take over.
 */
using ALVENEX.Core;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace ALVENEX.Diagnosis
{
    public class DiagnosisParams
    {
        /// <summary>
        /// Built once as a static initializer that runs before the static constructor, so
        /// LoadParams and the lazy Profile getter both see the finished path. It joins
        /// FilePath.Profiles to a fixed relative part with backslash separators.
        /// </summary>
        private static string _diagnosisParamsPath = string.Format("{0}\\DiagnosisDatas\\Configs\\SelfTestParams.config", FilePath.Profiles);
        /// <summary>
        /// Held only in memory. Unlike the limit properties, assigning this field writes nothing to
        /// the profile, and FactoryRestore neither deletes nor resets it.
        /// </summary>
        public static int Decimals = 3;

        #region 主板
        /// <summary>
        /// Name of the section that holds every MB* key. LoadParams, the MB* setters and
        /// FactoryRestore all refer to this one field, so reads, writes and deletes always target
        /// the same section.
        /// </summary>
        private static readonly string MainBoardSection = "MainBoard";
        #endregion
        #region 控制器
        /// <summary>
        /// Section for the largest group of keys: the fan rates, the zero and constant-current
        /// limits, the thermocouple and block-sensor ranges, the over-temperature voltages, the
        /// ratio resistance, and every CB* and AC* range.
        /// </summary>
        private static readonly string ControllerSection = "Controller";
        #endregion
        #region 开门盒
        /// <summary>
        /// Section for every EB* key. All keys live in one of these three sections, so a single
        /// DeleteSections call in FactoryRestore can clear them.
        /// </summary>
        private static readonly string ElectricSection = "Electric";
        #endregion

        /// <summary>
        /// Backing store for Profile. It is null until the first access. It stays null if the
        /// iProfile constructor throws, so a later access tries the construction again.
        /// </summary>
        private static iProfile _profile = null;

        private static iProfile Profile
        {
            // Creates the iProfile on the first read and returns that same instance afterwards. As
            // a result, the initial load, every setter and FactoryRestore all share one profile
            // object bound to _diagnosisParamsPath.
            get { return _profile == null ? _profile = new iProfile(_diagnosisParamsPath) : _profile; }
        }

        /// <summary>
        /// Runs once, on first use of the type, after all static field initializers have run in
        /// textual order. The initializer values therefore act only as fallbacks for fields that
        /// LoadParams fails to reach.
        /// </summary>
        static DiagnosisParams()
        {
            // LoadParams catches every exception, so a missing file or an unparsable value cannot
            // make the type initializer throw. The class stays usable even when loading stops part
            // way.
            LoadParams();
        }

        /// <summary>
        /// Reads every limit from the profile, falling back to the string default when a key is
        /// absent.
        /// </summary>
        private static void LoadParams()
        {
            // One try block covers all reads, so the first exception ends the whole sequence.
            // Example: if MB5VLowLimit held text that float.Parse rejects, the four 24V limits
            // come from the profile. Every field from _MB5VLowLimit onward keeps its previous
            // value: the initializer at startup, or the old value when called from FactoryRestore.
            try
            {
                // This is the first Profile access, so it constructs the iProfile. A failure to
                // open the file also lands in the catch below. GetValue's third argument is the
                // text used when the key is absent.
                _MB24VLowTempLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VLowTempLowLimit", "27"));
                _MB24VLowTempHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VLowTempHighLimit", "33"));
                _MB24VHighTempLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VHighTempLowLimit", "22"));
                _MB24VHighTempHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VHighTempHighLimit", "26"));

                // A default written as float.ToString() is formatted in the current culture and
                // parsed back by float.Parse in that same culture. Such defaults therefore
                // round-trip even where the decimal separator is a comma. Integer strings such as
                // "27" contain no separator at all.
                _MB5VLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB5VLowLimit", 4.5f.ToString()));
                _MB5VHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB5VHighLimit", 5.5f.ToString()));

                // 10.8 and 13.2 sit 1.2 either side of 12, which is 10% of it. The 5V pair above
                // (4.5 to 5.5) and the 3.3V pair below (2.97 to 3.63) use the same 10% spread.
                _MB12VLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB12VLowLimit", 10.8f.ToString()));
                _MB12VHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB12VHighLimit", 13.2f.ToString()));

                _MB3_3VLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB3_3VLowLimit", 2.97f.ToString()));
                _MB3_3VHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB3_3VHighLimit", 3.63f.ToString()));

                // The two fan-rate keys have a low limit only. No matching high limit is read or
                // stored for either one.
                _FanRateLowLimit = float.Parse(Profile.GetValue(ControllerSection, "FanRateLowLimit", "500"));
                _BlenderTopFanRateLowLimit = float.Parse(Profile.GetValue(ControllerSection, "BlenderTopFanRateLowLimit", "5000"));
                // ZeroLimit is a single tolerance, not a low/high pair, with a fallback of 0.2.
                _ZeroLimit = float.Parse(Profile.GetValue(ControllerSection, "ZeroLimit", 0.2f.ToString()));
                _ConstantCurrentHighLimit = float.Parse(Profile.GetValue(ControllerSection, "ConstantCurrentHighLimit", 0.8f.ToString()));
                _ConstantCurrentLowLimit = float.Parse(Profile.GetValue(ControllerSection, "ConstantCurrentLowLimit", 0.2f.ToString()));
                // KCoupleDiffLimit is also a single value. It is read before the thermocouple
                // temperature range it sits beside.
                _KCoupleDiffLimit = float.Parse(Profile.GetValue(ControllerSection, "KCoupleDiffLimit", "15"));
                _KCoupleTempHighLimit = float.Parse(Profile.GetValue(ControllerSection, "KCoupleTempHighLimit", "350"));
                _KCoupleTempLowLimit = float.Parse(Profile.GetValue(ControllerSection, "KCoupleTempLowLimit", "-80"));
                _LowBlockSensorHighLimit = float.Parse(Profile.GetValue(ControllerSection, "LowBlockSensorHighLimit", "200"));
                _LowBlockSensorLowLimit = float.Parse(Profile.GetValue(ControllerSection, "LowBlockSensorLowLimit", "-80"));
                _HighBlockSensorHighLimit = float.Parse(Profile.GetValue(ControllerSection, "HighBlockSensorHighLimit", "350"));
                _HighBlockSensorLowLimit = float.Parse(Profile.GetValue(ControllerSection, "HighBlockSensorLowLimit", "-20"));
                _NTCTempHighLimit   = float.Parse(Profile.GetValue(ControllerSection, "NTCTempHighLimit", "85"));
                _NTCTempLowLimit    = float.Parse(Profile.GetValue(ControllerSection, "NTCTempLowLimit", "-40"));
                // With these fallbacks, the Hc pair is 1.319 ± 0.1 and the Lc pair on the next two
                // lines is 0.833 ± 0.1, so each window is 0.2 wide.
                _HcOverTempVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "HcOverTempVoltageLowLimit", 1.219f.ToString()));
                _HcOverTempVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "HcOverTempVoltageHighLimit", 1.419f.ToString()));
                _LcOverTempVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "LcOverTempVoltageLowLimit", 0.733f.ToString()));
                _LcOverTempVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "LcOverTempVoltageHighLimit", 0.933f.ToString()));
                // Several controller pairs fall back to 0 for both bounds: DC voltage here, and
                // also PCB temperature, fan output, fan speed, air valve, AC current and AC
                // frequency. With no stored key, each of these ranges collapses to the single
                // value 0 until a caller sets it.
                _CBDCVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBDCVoltageLowLimit", "0"));
                _CBDCVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBDCVoltageHighLimit", "0"));
                // The key string here and the one in the RatioResistane setters must stay
                // identical. Otherwise a value saved through the property would not be found on
                // the next load.
                _RatioResistaneLowLimit = float.Parse(Profile.GetValue(ControllerSection, "RatioResistaneLowLimit", 2.34f.ToString()));
                _RatioResistaneHighLimit = float.Parse(Profile.GetValue(ControllerSection, "RatioResistaneHighLimit", 2.45f.ToString()));
                // The environment temperature has two nested bands: a normal band of 8 to 38 read
                // here, and a wider band of -10 to 60 read on the next two lines.
                _CBEnvironmentTemNormalLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBEnvironmentTemNormalLowLimit", "8"));
                _CBEnvironmentTemNormalHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBEnvironmentTemNormalHighLimit", "38"));
                _CBEnvironmentTemLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBEnvironmentTemLowLimit", "-10"));
                // Written as 60.0 rather than 60. Both give the same float.
                _CBEnvironmentTemHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBEnvironmentTemHighLimit", 60.0f.ToString()));
                _CBPCBTemLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBPCBTemLowLimit", "0"));
                _CBPCBTemHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBPCBTemHighLimit", "0"));
                _CBFanOutputLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBFanOutputLowLimit", "0"));
                _CBFanOutputHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBFanOutputHighLimit", "0"));
                _CBFanSpeedLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBFanSpeedLowLimit", "0"));
                _CBFanSpeedHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBFanSpeedHighLimit", "0"));
                _CBAirValveLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBAirValveLowLimit", "0"));
                _CBAirValveHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBAirValveHighLimit", "0"));
                // The AC voltage keys have no CB prefix, but they are still read from and written
                // to the controller section.
                _ACVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "ACVoltageLowLimit", "85"));
                _ACVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "ACVoltageHighLimit", "265"));
                _CBACCurrentLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBACCurrentLowLimit", "0"));
                _CBACCurrentHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBACCurrentHighLimit", "0"));
                _CBACFrequencyLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CBACFrequencyLowLimit", "0"));
                _CBACFrequencyHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CBACFrequencyHighLimit", "0"));
                // Each CB supply pair is its nominal ± 5%. 12 ± 0.6 gives 11.4 to 12.6, 24 ± 1.2
                // gives 22.8 to 25.2, and 30 ± 1.5 gives 28.5 to 31.5.
                _CB12VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB12VLowLimit", 11.4f.ToString()));
                _CB12VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB12VHighLimit", 12.6f.ToString()));
                // 5.5575 and 6.1425 are 5.85 ∓ 0.2925, which is again 5% of the nominal. The 5V
                // pair below uses 4.75 to 5.25 on the same rule.
                _CB5_85VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5_85VLowLimit", 5.5575f.ToString()));
                _CB5_85VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5_85VHighLimit", 6.1425f.ToString()));
                _CB5VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5VLowLimit", 4.75f.ToString()));
                _CB5VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5VHighLimit", 5.25f.ToString()));
                _CB24VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB24VLowLimit", 22.8f.ToString()));
                _CB24VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB24VHighLimit", 25.2f.ToString()));
                _CB30VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB30VLowLimit", 28.5f.ToString()));
                _CB30VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB30VHighLimit", 31.5f.ToString()));

                // From here on, every key is read from the Electric section. The _CH pair two
                // lines down is a separate stored range, with a lower fallback of 15 for its low
                // bound.
                _EBOpen24VLowLimit      = float.Parse(Profile.GetValue(ElectricSection,"EBOpen24VLowLimit", "20"));
                _EBOpen24VHighLimit     = float.Parse(Profile.GetValue(ElectricSection, "EBOpen24VHighLimit", "28"));
                _EBOpen24VLowLimit_CH   = float.Parse(Profile.GetValue(ElectricSection, "EBOpen24VLowLimit_CH", "15"));
                _EBOpen24VHighLimit_CH  = float.Parse(Profile.GetValue(ElectricSection, "EBOpen24VHighLimit_CH", "28"));
                // The close-circuit fallbacks of 0 to 0.5 lie well below both open-circuit windows
                // (20 to 28 and 15 to 28), so the windows do not overlap.
                _EBClose24VLowLimit     = float.Parse(Profile.GetValue(ElectricSection, "EBClose24VLowLimit", "0"));
                _EBClose24VHighLimit    = float.Parse(Profile.GetValue(ElectricSection, "EBClose24VHighLimit", 0.5f.ToString()));
                _EB5VLowLimit           = float.Parse(Profile.GetValue(ElectricSection, "EB5VLowLimit", 4.8f.ToString()));
                _EB5VHighLimit          = float.Parse(Profile.GetValue(ElectricSection, "EB5VHighLimit", 5.8f.ToString()));
                // For negative rails the low limit is the more negative number: -5 below -4 here,
                // and -3.05 below -2.05 for the -2.5V pair. This keeps low ≤ high, just as for the
                // positive rails.
                _EBNeg5VLowLimit        = float.Parse(Profile.GetValue(ElectricSection, "EBNeg5VLowLimit", "-5"));
                _EBNeg5VHighLimit       = float.Parse(Profile.GetValue(ElectricSection, "EBNeg5VHighLimit", "-4"));
                _EB2_5VLowLimit         = float.Parse(Profile.GetValue(ElectricSection, "EB2_5VLowLimit", 2.25f.ToString()));
                _EB2_5VHighLimit        = float.Parse(Profile.GetValue(ElectricSection, "EB2_5VHighLimit", 2.85f.ToString()));
                // The parentheses make ToString apply to the float -3.05f. Without them, the unary
                // minus would apply to the string result, and the line would not compile.
                _EBNeg2_5VLowLimit      = float.Parse(Profile.GetValue(ElectricSection, "EBNeg2_5VLowLimit", (-3.05f).ToString()));
                _EBNeg2_5VHighLimit     = float.Parse(Profile.GetValue(ElectricSection, "EBNeg2_5VHighLimit", (-2.05f).ToString()));
                _EB5_8VLowLimit         = float.Parse(Profile.GetValue(ElectricSection, "EB5_8VLowLimit", 5.5f.ToString()));
                _EB5_8VHighLimit        = float.Parse(Profile.GetValue(ElectricSection, "EB5_8VHighLimit", 6.5f.ToString()));
                _EBAD7190TemLowLimit    = float.Parse(Profile.GetValue(ElectricSection, "EBAD7190TemLowLimit", "0"));
                _EBAD7190TemHighLimit   = float.Parse(Profile.GetValue(ElectricSection, "EBAD7190TemHighLimit", "70"));
                // EBTC_MVLimit and EBTC_ColdLimit are single values, not pairs. Their fallbacks
                // are 5 and 105.
                _EBTC_MVLimit           = float.Parse(Profile.GetValue(ElectricSection, "EBTC_MVLimit", "5"));
                _EBTC_ColdLimit         = float.Parse(Profile.GetValue(ElectricSection, "EBTC_ColdLimit", "105"));
                // The fallbacks of 0.24 to 0.25 make a window only 0.01 wide, far narrower than
                // the other Electric ranges.
                _EBMALowLimit           = float.Parse(Profile.GetValue(ElectricSection, "EBMALowLimit", 0.24f.ToString()));
                _EBMAHighLimit          = float.Parse(Profile.GetValue(ElectricSection, "EBMAHighLimit", 0.25f.ToString()));
                _EBOhmLowLimit          = float.Parse(Profile.GetValue(ElectricSection, "EBOhmLowLimit", "6"));
                _EBOhmHighLimit         = float.Parse(Profile.GetValue(ElectricSection, "EBOhmHighLimit", "7"));
                _EBVoltageLowLimit      = float.Parse(Profile.GetValue(ElectricSection, "EBVoltageLowLimit", 2.7f.ToString()));
                _EBVoltageHighLimit     = float.Parse(Profile.GetValue(ElectricSection, "EBVoltageHighLimit", 2.8f.ToString()));
            }
            catch { }
        }

        /// <summary>
        /// Removes the three sections from the profile so that the next read of each key falls back
        /// to its built-in string default. The in-memory fields are then reloaded, so the defaults
        /// take effect at once. The role argument is not consulted.
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            // If DeleteSections throws, LoadParams is skipped and the exception is swallowed here,
            // so the in-memory values stay exactly as they were.
            try
            {
                Profile.DeleteSections(new string[] { MainBoardSection, ControllerSection, ElectricSection });
                // LoadParams swallows its own exceptions. A bad value reached during this reload
                // therefore leaves earlier fields at their fallbacks and later fields at their
                // pre-restore values.
                LoadParams();
            }
            catch { }
        }

        #region 主板

        /// <summary>
        /// LoadParams overwrites this initializer on first use of the type. The initializer
        /// survives only when loading stops before reaching this field. The 27 here equals the "27"
        /// fallback in LoadParams, so both routes give the same value.
        /// </summary>
        private static float _MB24VLowTempLowLimit = 27;
        /// <summary>
        /// 主板电源24V低温电压范围低限
        /// </summary>
        public static float MB24VLowTempLowLimit
        {
            get { return _MB24VLowTempLowLimit; }
            set
            {
                // Uses exact float comparison, so assigning the current value skips the profile
                // write. Because NaN never equals itself, assigning float.NaN writes every time.
                if (_MB24VLowTempLowLimit != value)
                { 
                    _MB24VLowTempLowLimit = value; 
                    // Memory is updated first. If SetValue throws, the getter already returns the
                    // new value while the file still holds the old one.
                    Profile.SetValue(MainBoardSection, "MB24VLowTempLowLimit", _MB24VLowTempLowLimit); 
                }
            }
        }

        /// <summary>
        /// Upper bound of the pair read from MB24VLowTempHighLimit. With fallbacks the window is 27
        /// to 33: 6 wide and centred on 30.
        /// </summary>
        private static float _MB24VLowTempHighLimit = 33;
        /// <summary>
        /// 主板电源24V低温电压范围高限
        /// </summary>
        public static float MB24VLowTempHighLimit
        {
            get { return _MB24VLowTempHighLimit; }
            set
            {
                if (_MB24VLowTempHighLimit != value)
                {
                    _MB24VLowTempHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB24VLowTempHighLimit", _MB24VLowTempHighLimit);
                }
            }
        }

        /// <summary>
        /// The property MB24VLowLimit exposes this field. Its setter writes the key
        /// MB24VHighTempLowLimit, which is the same key LoadParams reads into this field.
        /// </summary>
        private static float _MB24VHighTempLowLimit = 22;
        /// <summary>
        /// 主板电源24V高温电压范围低限
        /// </summary>
        public static float MB24VLowLimit
        {
            get { return _MB24VHighTempLowLimit; }
            set
            {
                if (_MB24VHighTempLowLimit != value)
                {
                    _MB24VHighTempLowLimit = value;
                    Profile.SetValue(MainBoardSection, "MB24VHighTempLowLimit", _MB24VHighTempLowLimit);
                }
            }
        }

        /// <summary>
        /// MB24VHighLimit reads and writes this field through the MB24VHighTempHighLimit key. With
        /// fallbacks the pair spans 22 to 26, entirely below the 27 to 33 pair above.
        /// </summary>
        private static float _MB24VHighTempHighLimit = 26;
        /// <summary>
        /// 主板电源24V高温电压范围高限
        /// </summary>
        public static float MB24VHighLimit
        {
            get { return _MB24VHighTempHighLimit; }
            set
            {
                if (_MB24VHighTempHighLimit != value)
                {
                    _MB24VHighTempHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB24VHighTempHighLimit", _MB24VHighTempHighLimit);
                }
            }
        }

        /// <summary>
        /// Low end of the main-board 5V window. A value assigned here persists in MainBoardSection,
        /// so FactoryRestore returns it to the 4.5 fallback.
        /// </summary>
        private static float _MB5VLowLimit = 4.5f;
        /// <summary>
        /// 主板5V路电源电压范围低限
        /// </summary>
        public static float MB5VLowLimit
        {
            get { return _MB5VLowLimit; }
            set
            {
                if (_MB5VLowLimit != value)
                {
                    _MB5VLowLimit = value;
                    Profile.SetValue(MainBoardSection, "MB5VLowLimit", _MB5VLowLimit);
                }
            }
        }

        /// <summary>
        /// With fallbacks the 5V window is 4.5 to 5.5, one volt wide and centred on 5.
        /// </summary>
        private static float _MB5VHighLimit = 5.5f;
        /// <summary>
        /// 主板5V路电源电压范围高限
        /// </summary>
        public static float MB5VHighLimit
        {
            get { return _MB5VHighLimit; }
            set
            {
                if (_MB5VHighLimit != value)
                {
                    _MB5VHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB5VHighLimit", _MB5VHighLimit);
                }
            }
        }

        /// <summary>
        /// 12V low bound: 12 × 0.9 = 10.8.
        /// </summary>
        private static float _MB12VLowLimit = 10.8f;
        /// <summary>
        /// 主板12V路电源电压范围低限
        /// </summary>
        public static float MB12VLowLimit
        {
            get { return _MB12VLowLimit; }
            set
            {
                if (_MB12VLowLimit != value)
                {
                    _MB12VLowLimit = value;
                    Profile.SetValue(MainBoardSection, "MB12VLowLimit", _MB12VLowLimit);
                }
            }
        }

        /// <summary>
        /// 12V high bound: 12 × 1.1 = 13.2.
        /// </summary>
        private static float _MB12VHighLimit = 13.2f;
        /// <summary>
        /// 主板12V路电源范围高限
        /// </summary>
        public static float MB12VHighLimit
        {
            get { return _MB12VHighLimit; }
            set
            {
                if (_MB12VHighLimit != value)
                {
                    _MB12VHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB12VHighLimit", _MB12VHighLimit);
                }
            }
        }

        /// <summary>
        /// 3.3V low bound: 3.3 × 0.9 = 2.97.
        /// </summary>
        private static float _MB3_3VLowLimit = 2.97f;
        /// <summary>
        /// 主板3.3V路电源范围低限
        /// </summary>
        public static float MB3_3VLowLimit
        {
            get { return _MB3_3VLowLimit; }
            set
            {
                if (_MB3_3VLowLimit != value)
                {
                    _MB3_3VLowLimit = value;
                    Profile.SetValue(MainBoardSection, "MB3_3VLowLimit", _MB3_3VLowLimit);
                }
            }
        }

        /// <summary>
        /// 3.3V high bound: 3.3 × 1.1 = 3.63. This is the last key stored in MainBoardSection.
        /// </summary>
        private static float _MB3_3VHighLimit = 3.63f;
        /// <summary>
        /// 主板3.3V路电源范围高限
        /// </summary>
        public static float MB3_3VHighLimit
        {
            get { return _MB3_3VHighLimit; }
            set
            {
                if (_MB3_3VHighLimit != value)
                {
                    _MB3_3VHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB3_3VHighLimit", _MB3_3VHighLimit);
                }
            }
        }

        #endregion

        #region 控制器

        /// <summary>
        /// First of the controller properties. From here on the setters write to ControllerSection.
        /// Both bounds of this DC voltage pair fall back to 0.
        /// </summary>
        private static float _CBDCVoltageLowLimit = 0;
        /// <summary>
        /// 直流电压范围低限
        /// </summary>
        public static float CBDCVoltageLowLimit
        {
            get { return _CBDCVoltageLowLimit; }
            set
            {
                if (_CBDCVoltageLowLimit != value)
                {
                    _CBDCVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBDCVoltageLowLimit", _CBDCVoltageLowLimit);
                }
            }
        }

        /// <summary>
        /// Nothing keeps a high bound above its low bound. Each setter accepts any float on its
        /// own, so a caller can store a pair where low exceeds high.
        /// </summary>
        private static float _CBDCVoltageHighLimit = 0;
        /// <summary>
        /// 直流电压范围高限
        /// </summary>
        public static float CBDCVoltageHighLimit
        {
            get { return _CBDCVoltageHighLimit; }
            set
            {
                if (_CBDCVoltageHighLimit != value)
                {
                    _CBDCVoltageHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBDCVoltageHighLimit", _CBDCVoltageHighLimit);
                }
            }
        }

        /// <summary>
        /// With fallbacks of 2.34 and 2.45, the ratio window is 0.11 wide.
        /// </summary>
        private static float _RatioResistaneLowLimit = 2.34f;
        /// <summary>
        /// 电阻比范围低限
        /// </summary>
        public static float RatioResistaneLowLimit
        {
            get { return _RatioResistaneLowLimit; }
            set
            {
                if (_RatioResistaneLowLimit != value)
                {
                    _RatioResistaneLowLimit = value;
                    Profile.SetValue(ControllerSection, "RatioResistaneLowLimit", _RatioResistaneLowLimit);
                }
            }
        }

        private static float _RatioResistaneHighLimit = 2.45f;
        /// <summary>
        /// 电阻比范围高限
        /// </summary>
        public static float RatioResistaneHighLimit
        {
            get { return _RatioResistaneHighLimit; }
            set
            {
                if (_RatioResistaneHighLimit != value)
                {
                    _RatioResistaneHighLimit = value;
                    Profile.SetValue(ControllerSection, "RatioResistaneHighLimit", _RatioResistaneHighLimit);
                }
            }
        }

        /// <summary>
        /// The NTC temperature bounds fall back to -40 and 85, a span of 125.
        /// </summary>
        private static float _NTCTempLowLimit = -40;
        /// <summary>
        /// 热电阻温度范围低限
        /// </summary>
        public static float NTCTempLowLimit
        {
            get { return _NTCTempLowLimit; }
            set
            {
                if (_NTCTempLowLimit != value)
                {
                    _NTCTempLowLimit = value;
                    Profile.SetValue(ControllerSection, "NTCTempLowLimit", _NTCTempLowLimit);
                }
            }
        }

        private static float _NTCTempHighLimit = 85;
        /// <summary>
        /// 热电阻温度范围高限
        /// </summary>
        public static float NTCTempHighLimit
        {
            get { return _NTCTempHighLimit; }
            set
            {
                if (_NTCTempHighLimit != value)
                {
                    _NTCTempHighLimit = value;
                    Profile.SetValue(ControllerSection, "NTCTempHighLimit", _NTCTempHighLimit);
                }
            }
        }

        /// <summary>
        /// Thermocouple upper bound of 350. Its partner KCoupleTempLowLimit, declared further down,
        /// falls back to -80, giving a span of 430.
        /// </summary>
        private static float _KCoupleTempHighLimit = 350f;
        /// <summary>
        /// K热电偶温度传感器温度范围高限
        /// </summary>
        public static float KCoupleTempHighLimit
        {
            get { return _KCoupleTempHighLimit; }
            set
            {
                if (_KCoupleTempHighLimit != value)
                {
                    _KCoupleTempHighLimit = value;
                    Profile.SetValue(ControllerSection, "KCoupleTempHighLimit", _KCoupleTempHighLimit);
                }
            }
        }

        /// <summary>
        /// The low-block sensor range falls back to -80 to 200, and the high-block range below
        /// falls back to -20 to 350. The two ranges overlap between -20 and 200.
        /// </summary>
        private static float _LowBlockSensorHighLimit = 200;
        /// <summary>
        /// 低温传感器高限
        /// </summary>
        public static float LowBlockSensorHighLimit
        {
            get { return _LowBlockSensorHighLimit; }
            set
            {
                if (_LowBlockSensorHighLimit != value)
                {
                    _LowBlockSensorHighLimit = value;
                    Profile.SetValue(ControllerSection, "LowBlockSensorHighLimit", _LowBlockSensorHighLimit);
                }
            }
        }

        private static float _LowBlockSensorLowLimit = -80;
        /// <summary>
        /// 低温传感器低限
        /// </summary>
        public static float LowBlockSensorLowLimit
        {
            get { return _LowBlockSensorLowLimit; }
            set
            {
                if (_LowBlockSensorLowLimit != value)
                {
                    _LowBlockSensorLowLimit = value;
                    Profile.SetValue(ControllerSection, "LowBlockSensorLowLimit", _LowBlockSensorLowLimit);
                }
            }
        }

        /// <summary>
        /// With fallbacks, the high-block upper bound equals the thermocouple upper bound of 350.
        /// </summary>
        private static float _HighBlockSensorHighLimit = 350;
        /// <summary>
        /// 高温传感器高限
        /// </summary>
        public static float HighBlockSensorHighLimit
        {
            get { return _HighBlockSensorHighLimit; }
            set
            {
                if (_HighBlockSensorHighLimit != value)
                {
                    _HighBlockSensorHighLimit = value;
                    Profile.SetValue(ControllerSection, "HighBlockSensorHighLimit", _HighBlockSensorHighLimit);
                }
            }
        }

        private static float _HighBlockSensorLowLimit = -20;
        /// <summary>
        /// 高温传感器低限
        /// </summary>
        public static float HighBlockSensorLowLimit
        {
            get { return _HighBlockSensorLowLimit; }
            set
            {
                if (_HighBlockSensorLowLimit != value)
                {
                    _HighBlockSensorLowLimit = value;
                    Profile.SetValue(ControllerSection, "HighBlockSensorLowLimit", _HighBlockSensorLowLimit);
                }
            }
        }

        /// <summary>
        /// Declared apart from its KCoupleTempHighLimit partner. Declaration order does not matter
        /// here, because LoadParams assigns each field by name and every initializer is a constant.
        /// </summary>
        private static float _KCoupleTempLowLimit = -80;
        /// <summary>
        /// K热电偶温度传感器温度范围低限
        /// </summary>
        public static float KCoupleTempLowLimit
        {
            get { return _KCoupleTempLowLimit; }
            set
            {
                if (_KCoupleTempLowLimit != value)
                {
                    _KCoupleTempLowLimit = value;
                    Profile.SetValue(ControllerSection, "KCoupleTempLowLimit", _KCoupleTempLowLimit);
                }
            }
        }

        /// <summary>
        /// Constant-current high bound of 0.8. Its low partner, declared further down, falls back
        /// to 0.2, leaving a 0.6 window.
        /// </summary>
        private static float _ConstantCurrentHighLimit = 0.8f;
        /// <summary>
        /// 恒流电流范围高限
        /// </summary>
        public static float ConstantCurrentHighLimit
        {
            get { return _ConstantCurrentHighLimit; }
            set
            {
                if (_ConstantCurrentHighLimit != value)
                {
                    _ConstantCurrentHighLimit = value;
                    Profile.SetValue(ControllerSection, "ConstantCurrentHighLimit", _ConstantCurrentHighLimit);
                }
            }
        }

        /// <summary>
        /// A single tolerance with no partner, stored under the key ZeroLimit.
        /// </summary>
        private static float _ZeroLimit = 0.2f;
        /// <summary>
        /// 零点的限制范围
        /// </summary>
        public static float ZeroLimit
        {
            get { return _ZeroLimit; }
            set
            {
                if (_ZeroLimit != value)
                {
                    _ZeroLimit = value;
                    Profile.SetValue(ControllerSection, "ZeroLimit", _ZeroLimit);
                }
            }
        }

        /// <summary>
        /// Only a lower bound exists for this fan rate. Its fallback of 5000 is ten times the 500
        /// fallback for FanRateLowLimit below.
        /// </summary>
        private static float _BlenderTopFanRateLowLimit = 5000;
        /// <summary>
        /// 搅拌顶盖风扇转速范围低限
        /// </summary>
        public static float BlenderTopFanRateLowLimit
        {
            get { return _BlenderTopFanRateLowLimit; }
            set
            {
                if (_BlenderTopFanRateLowLimit != value)
                {
                    _BlenderTopFanRateLowLimit = value;
                    Profile.SetValue(ControllerSection, "BlenderTopFanRateLowLimit", _BlenderTopFanRateLowLimit);
                }
            }
        }

        private static float _FanRateLowLimit = 500;
        /// <summary>
        /// 风扇转速范围低限
        /// </summary>
        public static float FanRateLowLimit
        {
            get { return _FanRateLowLimit; }
            set
            {
                if (_FanRateLowLimit != value)
                {
                    _FanRateLowLimit = value;
                    Profile.SetValue(ControllerSection, "FanRateLowLimit", _FanRateLowLimit);
                }
            }
        }

        private static float _ConstantCurrentLowLimit = 0.2f;
        /// <summary>
        /// 恒流电流范围低限
        /// </summary>
        public static float ConstantCurrentLowLimit
        {
            get { return _ConstantCurrentLowLimit; }
            set
            {
                if (_ConstantCurrentLowLimit != value)
                {
                    _ConstantCurrentLowLimit = value;
                    Profile.SetValue(ControllerSection, "ConstantCurrentLowLimit", _ConstantCurrentLowLimit);
                }
            }
        }

        /// <summary>
        /// Stored as one value under KCoupleDiffLimit in ControllerSection. There is no low/high
        /// pair for it.
        /// </summary>
        private static float _KCoupleDiffLimit = 15;
        /// <summary>
        /// K热电偶温度差容许值
        /// </summary>
        public static float KCoupleDiffLimit
        {
            get { return _KCoupleDiffLimit; }
            set
            {
                if (_KCoupleDiffLimit != value)
                {
                    _KCoupleDiffLimit = value;
                    Profile.SetValue(ControllerSection, "KCoupleDiffLimit", _KCoupleDiffLimit);
                }
            }
        }

        /// <summary>
        /// With fallbacks this pair spans 1.219 to 1.419.
        /// </summary>
        private static float _HcOverTempVoltageLowLimit = 1.219f;
        /// <summary>
        /// 100℃过温保护电压范围低限
        /// </summary>
        public static float HcOverTempVoltageLowLimit
        {
            get { return _HcOverTempVoltageLowLimit; }
            set
            {
                if (_HcOverTempVoltageLowLimit != value)
                {
                    _HcOverTempVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "HcOverTempVoltageLowLimit", _HcOverTempVoltageLowLimit);
                }
            }
        }

        private static float _HcOverTempVoltageHighLimit = 1.419f;
        /// <summary>
        /// 过温保护电压范围高限
        /// </summary>
        public static float HcOverTempVoltageHighLimit
        {
            get { return _HcOverTempVoltageHighLimit; }
            set
            {
                if (_HcOverTempVoltageHighLimit != value)
                {
                    _HcOverTempVoltageHighLimit = value;
                    Profile.SetValue(ControllerSection, "HcOverTempVoltageHighLimit", _HcOverTempVoltageHighLimit);
                }
            }
        }

        /// <summary>
        /// With fallbacks this pair spans 0.733 to 0.933. That lies wholly below the 1.219 to 1.419
        /// pair above, so the two windows do not overlap.
        /// </summary>
        private static float _LcOverTempVoltageLowLimit = 0.733f;
        /// <summary>
        /// 50℃过温保护电压范围低限
        /// </summary>
        public static float LcOverTempVoltageLowLimit
        {
            get { return _LcOverTempVoltageLowLimit; }
            set
            {
                if (_LcOverTempVoltageLowLimit != value)
                {
                    _LcOverTempVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "LcOverTempVoltageLowLimit", _LcOverTempVoltageLowLimit);
                }
            }
        }

        private static float _LcOverTempVoltageHighLimit = 0.933f;
        /// <summary>
        /// 50℃过温保护电压范围高限
        /// </summary>
        public static float LcOverTempVoltageHighLimit
        {
            get { return _LcOverTempVoltageHighLimit; }
            set
            {
                if (_LcOverTempVoltageHighLimit != value)
                {
                    _LcOverTempVoltageHighLimit = value;
                    Profile.SetValue(ControllerSection, "LcOverTempVoltageHighLimit", _LcOverTempVoltageHighLimit);
                }
            }
        }

        #region CB环境温度传感器测量

        /// <summary>
        /// Low bound of the normal band, 8. This band lies inside the wider -10 to 60 band held by
        /// the pair after next.
        /// </summary>
        private static float _CBEnvironmentTemNormalLowLimit = 8;
        /// <summary>
        /// CB环境温度正常范围低限
        /// </summary>
        public static float CBEnvironmentTemNormalLowLimit
        {
            get { return _CBEnvironmentTemNormalLowLimit; }
            set
            {
                if (_CBEnvironmentTemNormalLowLimit != value)
                {
                    _CBEnvironmentTemNormalLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBEnvironmentTemNormalLowLimit", _CBEnvironmentTemNormalLowLimit);
                }
            }
        }

        private static float _CBEnvironmentTemNormalHighLimit = 38;
        /// <summary>
        /// CB环境温度正常范围高限
        /// </summary>
        public static float CBEnvironmentTemNormalHighLimit
        {
            get { return _CBEnvironmentTemNormalHighLimit; }
            set
            {
                if (_CBEnvironmentTemNormalHighLimit != value)
                {
                    _CBEnvironmentTemNormalHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBEnvironmentTemNormalHighLimit", _CBEnvironmentTemNormalHighLimit);
                }
            }
        }

        /// <summary>
        /// Low bound of the outer band, -10. Together with the high bound of 60, the band extends
        /// 18 below and 22 above the 8 to 38 normal band.
        /// </summary>
        private static float _CBEnvironmentTemLowLimit = -10;
        /// <summary>
        /// CB环境温度范围低限
        /// </summary>
        public static float CBEnvironmentTemLowLimit
        {
            get { return _CBEnvironmentTemLowLimit; }
            set
            {
                if (_CBEnvironmentTemLowLimit != value)
                {
                    _CBEnvironmentTemLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBEnvironmentTemLowLimit", _CBEnvironmentTemLowLimit);
                }
            }
        }

        private static float _CBEnvironmentTemHighLimit = 60;
        /// <summary>
        /// CB环境温度范围高限
        /// </summary>
        public static float CBEnvironmentTemHighLimit
        {
            get { return _CBEnvironmentTemHighLimit; }
            set
            {
                if (_CBEnvironmentTemHighLimit != value)
                {
                    _CBEnvironmentTemHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBEnvironmentTemHighLimit", _CBEnvironmentTemHighLimit);
                }
            }
        }

        #endregion

        #region CB pcb温度传感器测量

        /// <summary>
        /// PCB temperature pair, with both bounds 0 by default. Values set here persist under
        /// CBPCBTemLowLimit and CBPCBTemHighLimit.
        /// </summary>
        private static float _CBPCBTemLowLimit = 0;
        /// <summary>
        /// CBpcb温度低限
        /// </summary>
        public static float CBPCBTemLowLimit
        {
            get { return _CBPCBTemLowLimit; }
            set
            {
                if (_CBPCBTemLowLimit != value)
                {
                    _CBPCBTemLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBPCBTemLowLimit", _CBPCBTemLowLimit);
                }
            }
        }
        private static float _CBPCBTemHighLimit = 0;
        /// <summary>
        /// CBpcb温度高限
        /// </summary>
        public static float CBPCBTemHighLimit
        {
            get { return _CBPCBTemHighLimit; }
            set
            {
                if (_CBPCBTemHighLimit != value)
                {
                    _CBPCBTemHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBPCBTemHighLimit", _CBPCBTemHighLimit);
                }
            }
        }

        #endregion
        #region CB风扇输出范围设置

        /// <summary>
        /// Fan output pair. After a load with no stored key it is 0 to 0.
        /// </summary>
        private static float _CBFanOutputLowLimit = 0;
        /// <summary>
        /// CB风扇输出低限
        /// </summary>
        public static float CBFanOutputLowLimit
        {
            get { return _CBFanOutputLowLimit; }
            set
            {
                if (_CBFanOutputLowLimit != value)
                {
                    _CBFanOutputLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBFanOutputLowLimit", _CBFanOutputLowLimit);
                }
            }
        }

        private static float _CBFanOutputHighLimit = 0;
        /// <summary>
        /// CB风扇输出高限
        /// </summary>
        public static float CBFanOutputHighLimit
        {
            get { return _CBFanOutputHighLimit; }
            set
            {
                if (_CBFanOutputHighLimit != value)
                {
                    _CBFanOutputHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBFanOutputHighLimit", _CBFanOutputHighLimit);
                }
            }
        }

        #endregion
        #region CB风扇速度范围设置

        /// <summary>
        /// Fan speed pair. It is stored under its own keys, separate from FanRateLowLimit and
        /// BlenderTopFanRateLowLimit.
        /// </summary>
        private static float _CBFanSpeedLowLimit = 0;
        /// <summary>
        /// CB风扇速度低限
        /// </summary>
        public static float CBFanSpeedLowLimit
        {
            get { return _CBFanSpeedLowLimit; }
            set
            {
                if (_CBFanSpeedLowLimit != value)
                {
                    _CBFanSpeedLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBFanSpeedLowLimit", _CBFanSpeedLowLimit);
                }
            }
        }

        private static float _CBFanSpeedHighLimit = 0;
        /// <summary>
        /// CB风扇速度高限
        /// </summary>
        public static float CBFanSpeedHighLimit
        {
            get { return _CBFanSpeedHighLimit; }
            set
            {
                if (_CBFanSpeedHighLimit != value)
                {
                    _CBFanSpeedHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBFanSpeedHighLimit", _CBFanSpeedHighLimit);
                }
            }
        }

        #endregion
        #region CB风阀范围设置

        /// <summary>
        /// Air valve pair. Both bounds are 0 after a load with no stored key.
        /// </summary>
        private static float _CBAirValveLowLimit = 0;
        /// <summary>
        /// CB风阀低限
        /// </summary>
        public static float CBAirValveLowLimit
        {
            get { return _CBAirValveLowLimit; }
            set
            {
                if (_CBAirValveLowLimit != value)
                {
                    _CBAirValveLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBAirValveLowLimit", _CBAirValveLowLimit);
                }
            }
        }

        private static float _CBAirValveHighLimit = 0;
        /// <summary>
        /// CB风阀高限
        /// </summary>
        public static float CBAirValveHighLimit
        {
            get { return _CBAirValveHighLimit; }
            set
            {
                if (_CBAirValveHighLimit != value)
                {
                    _CBAirValveHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBAirValveHighLimit", _CBAirValveHighLimit);
                }
            }
        }

        #endregion
        #region 交流电压范围设置

        /// <summary>
        /// The AC voltage bounds fall back to 85 and 265, a window 180 wide.
        /// </summary>
        private static float _ACVoltageLowLimit = 85;
        /// <summary>
        /// 交流电压低限
        /// </summary>
        public static float ACVoltageLowLimit
        {
            get { return _ACVoltageLowLimit; }
            set
            {
                if (_ACVoltageLowLimit != value)
                {
                    _ACVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "ACVoltageLowLimit", _ACVoltageLowLimit);
                }
            }
        }

        private static float _ACVoltageHighLimit = 265;
        /// <summary>
        /// 交流电压高限
        /// </summary>
        public static float ACVoltageHighLimit
        {
            get { return _ACVoltageHighLimit; }
            set
            {
                if (_ACVoltageHighLimit != value)
                {
                    _ACVoltageHighLimit = value;
                    Profile.SetValue(ControllerSection, "ACVoltageHighLimit", _ACVoltageHighLimit);
                }
            }
        }

        #endregion
        #region CB交流电流范围设置

        /// <summary>
        /// AC current pair, 0 to 0 by default.
        /// </summary>
        private static float _CBACCurrentLowLimit = 0;
        /// <summary>
        /// CB交流电流低限
        /// </summary>
        public static float CBACCurrentLowLimit
        {
            get { return _CBACCurrentLowLimit; }
            set
            {
                if (_CBACCurrentLowLimit != value)
                {
                    _CBACCurrentLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBACCurrentLowLimit", _CBACCurrentLowLimit);
                }
            }
        }

        private static float _CBACCurrentHighLimit = 0;
        /// <summary>
        /// CB交流电流高限
        /// </summary>
        public static float CBACCurrentHighLimit
        {
            get { return _CBACCurrentHighLimit; }
            set
            {
                if (_CBACCurrentHighLimit != value)
                {
                    _CBACCurrentHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBACCurrentHighLimit", _CBACCurrentHighLimit);
                }
            }
        }

        #endregion
        #region CB交流频率范围设置

        private static float _CBACFrequencyLowLimit = 50;
        /// <summary>
        /// CB交流频率低限
        /// </summary>
        public static float CBACFrequencyLowLimit
        {
            get { return _CBACFrequencyLowLimit; }
            set
            {
                if (_CBACFrequencyLowLimit != value)
                {
                    _CBACFrequencyLowLimit = value;
                    Profile.SetValue(ControllerSection, "CBACFrequencyLowLimit", _CBACFrequencyLowLimit);
                }
            }
        }

        private static float _CBACFrequencyHighLimit = 0;
        /// <summary>
        /// CB交流频率高限
        /// </summary>
        public static float CBACFrequencyHighLimit
        {
            get { return _CBACFrequencyHighLimit; }
            set
            {
                if (_CBACFrequencyHighLimit != value)
                {
                    _CBACFrequencyHighLimit = value;
                    Profile.SetValue(ControllerSection, "CBACFrequencyHighLimit", _CBACFrequencyHighLimit);
                }
            }
        }

        #endregion
        #region CB电源范围设置

        #region 12V路
        /// <summary>
        /// CB12V低限
        /// </summary>
        private static float _CB12VLowLimit = 11.4f;
        /// <summary>
        /// CB12V低限
        /// </summary>
        public static float CB12VLowLimit
        {
            // Like every getter, this returns the cached field and never rereads the file. Within
            // this class, only FactoryRestore calls LoadParams again after startup.
            get { return _CB12VLowLimit; }
            set
            {
                if (_CB12VLowLimit != value)
                {
                    _CB12VLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB12VLowLimit", _CB12VLowLimit);
                }
            }
        }
        /// <summary>
        /// CB12V高限
        /// </summary>
        private static float _CB12VHighLimit = 12.6f;
        /// <summary>
        /// CB12V高限
        /// </summary>
        public static float CB12VHighLimit
        {
            get { return _CB12VHighLimit; }
            set
            {
                if (_CB12VHighLimit != value)
                {
                    _CB12VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB12VHighLimit", _CB12VHighLimit);
                }
            }
        }

        #endregion

        #region 5.85V路
        /// <summary>
        /// CB5.85V低限
        /// </summary>
        private static float _CB5_85VLowLimit = 5.45f;
        /// <summary>
        /// CB5.85V低限
        /// </summary>
        public static float CB5_85VLowLimit
        {
            // The 5.85V pair uses keys spelled CB5_85V..., with an underscore in place of the
            // decimal point, the same as the property names.
            get { return _CB5_85VLowLimit; }
            set
            {
                if (_CB5_85VLowLimit != value)
                {
                    _CB5_85VLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB5_85VLowLimit", _CB5_85VLowLimit);
                }
            }
        }
        /// <summary>
        /// CB5.85V高限
        /// </summary>
        private static float _CB5_85VHighLimit = 6.25f;
        /// <summary>
        /// CB5.85V高限
        /// </summary>
        public static float CB5_85VHighLimit
        {
            get { return _CB5_85VHighLimit; }
            set
            {
                if (_CB5_85VHighLimit != value)
                {
                    _CB5_85VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB5_85VHighLimit", _CB5_85VHighLimit);
                }
            }
        }

        #endregion

        #region 5V路
        /// <summary>
        /// CB5V低限
        /// </summary>
        private static float _CB5VLowLimit = 4.75f;
        /// <summary>
        /// CB5V低限
        /// </summary>
        public static float CB5VLowLimit
        {
            get { return _CB5VLowLimit; }
            set
            {
                if (_CB5VLowLimit != value)
                {
                    _CB5VLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB5VLowLimit", _CB5VLowLimit);
                }
            }
        }
        /// <summary>
        /// CB5V高限
        /// </summary>
        private static float _CB5VHighLimit = 5.25f;
        /// <summary>
        /// CB5V高限
        /// </summary>
        public static float CB5VHighLimit
        {
            get { return _CB5VHighLimit; }
            set
            {
                if (_CB5VHighLimit != value)
                {
                    _CB5VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB5VHighLimit", _CB5VHighLimit);
                }
            }
        }

        #endregion

        #region 24V路
        /// <summary>
        /// CB24V低限
        /// </summary>
        private static float _CB24VLowLimit = 22.8f;
        /// <summary>
        /// CB24V低限
        /// </summary>
        public static float CB24VLowLimit
        {
            // 24V pair, 22.8 to 25.2 after a load with no stored keys.
            get { return _CB24VLowLimit; }
            set
            {
                if (_CB24VLowLimit != value)
                {
                    _CB24VLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB24VLowLimit", _CB24VLowLimit);
                }
            }
        }
        /// <summary>
        /// CB24V高限
        /// </summary>
        private static float _CB24VHighLimit = 25.2f;
        /// <summary>
        /// CB24V高限
        /// </summary>
        public static float CB24VHighLimit
        {
            get { return _CB24VHighLimit; }
            set
            {
                if (_CB24VHighLimit != value)
                {
                    _CB24VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB24VHighLimit", _CB24VHighLimit);
                }
            }
        }

        #endregion

        #region 30V路
        /// <summary>
        /// CB30V低限
        /// </summary>
        private static float _CB30VLowLimit = 28.5f;
        /// <summary>
        /// CB30V低限
        /// </summary>
        public static float CB30VLowLimit
        {
            // 30V pair, 28.5 to 31.5. These are the last keys in ControllerSection.
            get { return _CB30VLowLimit; }
            set
            {
                if (_CB30VLowLimit != value)
                {
                    _CB30VLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB30VLowLimit", _CB30VLowLimit);
                }
            }
        }
        /// <summary>
        /// CB30V高限
        /// </summary>
        private static float _CB30VHighLimit = 31.5f;
        /// <summary>
        /// CB30V高限
        /// </summary>
        public static float CB30VHighLimit
        {
            get { return _CB30VHighLimit; }
            set
            {
                if (_CB30VHighLimit != value)
                {
                    _CB30VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB30VHighLimit", _CB30VHighLimit);
                }
            }
        }

        #endregion


        #endregion
        #endregion
        #region 开门盒 AHS
        /// <summary>
        /// First property of the Electric section. From here on the setters write to
        /// ElectricSection, using the same compare-then-persist rule written on one line.
        /// </summary>
        private static float _EBOpen24VLowLimit = 20;
        /// <summary>
        /// 开路时EB 24V路电源范围低限
        /// </summary>
        public static float EBOpen24VLowLimit
        {
            get { return _EBOpen24VLowLimit; }
            set { if (_EBOpen24VLowLimit != value) { _EBOpen24VLowLimit = value; Profile.SetValue(ElectricSection, "EBOpen24VLowLimit", _EBOpen24VLowLimit); } }
        }

        private static float _EBOpen24VHighLimit = 28f;
        /// <summary>
        /// 开路时EB 24V路电源范围最高范围
        /// </summary>
        public static float EBOpen24VHighLimit
        {
            get { return _EBOpen24VHighLimit; }
            set { if (_EBOpen24VHighLimit != value) { _EBOpen24VHighLimit = value; Profile.SetValue(ElectricSection, "EBOpen24VHighLimit", _EBOpen24VHighLimit); } }
        }

        /// <summary>
        /// The _CH variant is its own stored range, so changing EBOpen24VLowLimit leaves it
        /// untouched. Its fallback low bound of 15 is 5 below the plain variant's 20.
        /// </summary>
        private static float _EBOpen24VLowLimit_CH = 15;
        /// <summary>
        /// 开路时EB 24V路电源范围低限
        /// </summary>
        public static float EBOpen24VLowLimit_CH
        {
            get { return _EBOpen24VLowLimit_CH; }
            set { if (_EBOpen24VLowLimit_CH != value) { _EBOpen24VLowLimit_CH = value; Profile.SetValue(ElectricSection, "EBOpen24VLowLimit_CH", _EBOpen24VLowLimit_CH); } }
        }

        /// <summary>
        /// Both open-circuit high bounds fall back to 28, so the two variants differ only at the
        /// low end.
        /// </summary>
        private static float _EBOpen24VHighLimit_CH = 28f;
        /// <summary>
        /// 开路时EB 24V路电源范围最高范围
        /// </summary>
        public static float EBOpen24VHighLimit_CH
        {
            get { return _EBOpen24VHighLimit_CH; }
            set { if (_EBOpen24VHighLimit_CH != value) { _EBOpen24VHighLimit_CH = value; Profile.SetValue(ElectricSection, "EBOpen24VHighLimit_CH", _EBOpen24VHighLimit_CH); } }
        }

        /// <summary>
        /// Short-circuit window of 0 to 0.5, separate from the open-circuit windows above.
        /// </summary>
        private static float _EBClose24VLowLimit = 0f;
        /// <summary>
        /// 短路时EB 24V路电源范围低限
        /// </summary>
        public static float EBClose24VLowLimit
        {
            get { return _EBClose24VLowLimit; }
            set { if (_EBClose24VLowLimit != value) { _EBClose24VLowLimit = value; Profile.SetValue(ElectricSection, "EBClose24VLowLimit", _EBClose24VLowLimit); } }

        }

        private static float _EBClose24VHighLimit = 0.5f;
        /// <summary>
        /// 短路时EB 24V路电源范围最高范围
        /// </summary>
        public static float EBClose24VHighLimit
        {
            get { return _EBClose24VHighLimit; }
            set { if (_EBClose24VHighLimit != value) { _EBClose24VHighLimit = value; Profile.SetValue(ElectricSection, "EBClose24VHighLimit", _EBClose24VHighLimit); } }

        }

        /// <summary>
        /// EB 5V window of 4.8 to 5.8. It is one volt wide, like the main board's 4.5 to 5.5, but
        /// shifted 0.3 higher.
        /// </summary>
        private static float _EB5VLowLimit = 4.8f;
        /// <summary>
        /// EB 5V路电源范围低限
        /// </summary>
        public static float EB5VLowLimit
        {
            get { return _EB5VLowLimit; }
            set { if (_EB5VLowLimit != value) { _EB5VLowLimit = value; Profile.SetValue(ElectricSection, "EB5VLowLimit", _EB5VLowLimit); } }

        }

        private static float _EB5VHighLimit = 5.8f;
        /// <summary>
        /// EB 5V路电源范围高限
        /// </summary>
        public static float EB5VHighLimit
        {
            get { return _EB5VHighLimit; }
            set { if (_EB5VHighLimit != value) { _EB5VHighLimit = value; Profile.SetValue(ElectricSection, "EB5VHighLimit", _EB5VHighLimit); } }

        }

        /// <summary>
        /// Negative-rail pair, in which the low bound -5 lies below the high bound -4.
        /// </summary>
        private static float _EBNeg5VLowLimit = -5f;
        /// <summary>
        /// EB -5V路电源范围低限
        /// </summary>
        public static float EBNeg5VLowLimit
        {
            get { return _EBNeg5VLowLimit; }
            set { if (_EBNeg5VLowLimit != value) { _EBNeg5VLowLimit = value; Profile.SetValue(ElectricSection, "EBNeg5VLowLimit", _EBNeg5VLowLimit); } }

        }

        private static float _EBNeg5VHighLimit = -4f;
        /// <summary>
        /// EB -5V路电源范围高限
        /// </summary>
        public static float EBNeg5VHighLimit
        {
            get { return _EBNeg5VHighLimit; }
            set { if (_EBNeg5VHighLimit != value) { _EBNeg5VHighLimit = value; Profile.SetValue(ElectricSection, "EBNeg5VHighLimit", _EBNeg5VHighLimit); } }

        }

        /// <summary>
        /// 2.5V window of 2.25 to 2.85, reaching 0.25 below and 0.35 above 2.5.
        /// </summary>
        private static float _EB2_5VLowLimit = 2.25f;
        /// <summary>
        /// EB 2.5V路电源范围低限
        /// </summary>
        public static float EB2_5VLowLimit
        {
            get { return _EB2_5VLowLimit; }
            set { if (_EB2_5VLowLimit != value) { _EB2_5VLowLimit = value; Profile.SetValue(ElectricSection, "EB2_5VLowLimit", _EB2_5VLowLimit); } }

        }

        private static float _EB2_5VHighLimit = 2.85f;
        /// <summary>
        /// EB 2.5V路电源范围高限
        /// </summary>
        public static float EB2_5VHighLimit
        {
            get { return _EB2_5VHighLimit; }
            set { if (_EB2_5VHighLimit != value) { _EB2_5VHighLimit = value; Profile.SetValue(ElectricSection, "EB2_5VHighLimit", _EB2_5VHighLimit); } }

        }

        /// <summary>
        /// The -2.5V window of -3.05 to -2.05 is a full volt wide, wider than the 0.6-wide positive
        /// 2.5V window.
        /// </summary>
        private static float _EBNeg2_5VLowLimit = -3.05f;
        /// <summary>
        /// EB -2.5V路电源范围低限
        /// </summary>
        public static float EBNeg2_5VLowLimit
        {
            get { return _EBNeg2_5VLowLimit; }
            set { if (_EBNeg2_5VLowLimit != value) { _EBNeg2_5VLowLimit = value; Profile.SetValue(ElectricSection, "EBNeg2_5VLowLimit", _EBNeg2_5VLowLimit); } }

        }

        private static float _EBNeg2_5VHighLimit = -2.05f;
        /// <summary>
        /// EB -2.5V路电源范围高限
        /// </summary>
        public static float EBNeg2_5VHighLimit
        {
            get { return _EBNeg2_5VHighLimit; }
            set { if (_EBNeg2_5VHighLimit != value) { _EBNeg2_5VHighLimit = value; Profile.SetValue(ElectricSection, "EBNeg2_5VHighLimit", _EBNeg2_5VHighLimit); } }

        }

        /// <summary>
        /// 5.8V window of 5.5 to 6.5, reaching 0.3 below and 0.7 above 5.8.
        /// </summary>
        private static float _EB5_8VLowLimit = 5.5f;
        /// <summary>
        /// EB 5.8V路电源范围低限
        /// </summary>
        public static float EB5_8VLowLimit
        {
            get { return _EB5_8VLowLimit; }
            set { if (_EB5_8VLowLimit != value) { _EB5_8VLowLimit = value; Profile.SetValue(ElectricSection, "EB5_8VLowLimit", _EB5_8VLowLimit); } }

        }

        private static float _EB5_8VHighLimit = 6.5f;
        /// <summary>
        /// EB 5.8V路电源范围高限
        /// </summary>
        public static float EB5_8VHighLimit
        {
            get { return _EB5_8VHighLimit; }
            set { if (_EB5_8VHighLimit != value) { _EB5_8VHighLimit = value; Profile.SetValue(ElectricSection, "EB5_8VHighLimit", _EB5_8VHighLimit); } }

        }

        /// <summary>
        /// The AD7190 temperature bounds fall back to 0 and 70.
        /// </summary>
        private static float _EBAD7190TemLowLimit = 0;
        /// <summary>
        /// EB AD7190 温度范围低限
        /// </summary>
        public static float EBAD7190TemLowLimit
        {
            get { return _EBAD7190TemLowLimit; }
            set { if (_EBAD7190TemLowLimit != value) { _EBAD7190TemLowLimit = value; Profile.SetValue(ElectricSection, "EBAD7190TemLowLimit", _EBAD7190TemLowLimit); } }

        }

        private static float _EBAD7190TemHighLimit = 70;
        /// <summary>
        /// EB AD7190 温度范围高限
        /// </summary>
        public static float EBAD7190TemHighLimit
        {
            get { return _EBAD7190TemHighLimit; }
            set { if (_EBAD7190TemHighLimit != value) { _EBAD7190TemHighLimit = value; Profile.SetValue(ElectricSection, "EBAD7190TemHighLimit", _EBAD7190TemHighLimit); } }

        }

        /// <summary>
        /// A single difference value of 5, not a pair.
        /// </summary>
        private static float _EBTC_MVLimit = 5;
        /// <summary>
        /// 热电偶温度与AD7190温度的 温差
        /// </summary>
        public static float EBTC_MVLimit
        {
            get { return _EBTC_MVLimit; }
            set { if (_EBTC_MVLimit != value) { _EBTC_MVLimit = value; Profile.SetValue(ElectricSection, "EBTC_MVLimit", _EBTC_MVLimit); } }

        }

        /// <summary>
        /// A single value of 105, stored under EBTC_ColdLimit.
        /// </summary>
        private static float _EBTC_ColdLimit = 105f;
        /// <summary>
        /// 冷端补偿超限
        /// </summary>
        public static float EBTC_ColdLimit
        {
            get { return _EBTC_ColdLimit; }
            set { if (_EBTC_ColdLimit != value) { _EBTC_ColdLimit = value; Profile.SetValue(ElectricSection, "EBTC_ColdLimit", _EBTC_ColdLimit); } }

        }

        /// <summary>
        /// Default window of 0.24 to 0.25, only 0.01 wide.
        /// </summary>
        private static float _EBMALowLimit = 0.24f;
        /// <summary>
        /// 额定电压存储中判断电压的下限
        /// </summary>
        public static float EBMALowLimit
        {
            get { return _EBMALowLimit; }
            set { if (_EBMALowLimit != value) { _EBMALowLimit = value; Profile.SetValue(ElectricSection, "EBMALowLimit", _EBMALowLimit); } }

        }
        private static float _EBMAHighLimit = 0.25f;
        /// <summary>
        /// 额定电压存储中判断电压的上限
        /// </summary>
        public static float EBMAHighLimit
        {
            get { return _EBMAHighLimit; }
            set { if (_EBMAHighLimit != value) { _EBMAHighLimit = value; Profile.SetValue(ElectricSection, "EBMAHighLimit", _EBMAHighLimit); } }

        }

        /// <summary>
        /// The ohm and voltage pairs go back to the multi-line setter layout but follow the same
        /// rule. The ohm bounds fall back to 6 and 7.
        /// </summary>
        private static float _EBOhmLowLimit = 6;
        /// <summary>
        /// EB内阻值
        /// </summary>
        public static float EBOhmLowLimit
        {
            get { return _EBOhmLowLimit; }
            set
            {
                if (_EBOhmLowLimit != value)
                {
                    _EBOhmLowLimit = value;
                    Profile.SetValue(ElectricSection, "EBOhmLowLimit", _EBOhmLowLimit);
                }
            }
        }

        private static float _EBOhmHighLimit = 7f;
        /// <summary>
        /// EB内阻值
        /// </summary>
        public static float EBOhmHighLimit
        {
            get { return _EBOhmHighLimit; }
            set
            {
                if (_EBOhmHighLimit != value)
                {
                    _EBOhmHighLimit = value;
                    Profile.SetValue(ElectricSection, "EBOhmHighLimit", _EBOhmHighLimit);
                }
            }
        }

        /// <summary>
        /// Voltage bounds fall back to 2.7 and 2.8. These are the last keys LoadParams reads, so
        /// any parse failure earlier in the sequence leaves this pair at its initializer or
        /// previous values.
        /// </summary>
        private static float _EBVoltageLowLimit = 2.7f;
        /// <summary>
        /// EB参考电压值
        /// </summary>
        public static float EBVoltageLowLimit
        {
            get { return _EBVoltageLowLimit; }
            set
            {
                if (_EBVoltageLowLimit != value)
                {
                    _EBVoltageLowLimit = value;
                    Profile.SetValue(ElectricSection, "EBVoltageLowLimit", _EBVoltageLowLimit);
                }
            }
        }

        private static float _EBVoltageHighLimit = 2.8f;
        /// <summary>
        /// EB参考电压值
        /// </summary>
        public static float EBVoltageHighLimit
        {
            get { return _EBVoltageHighLimit; }
            set
            {
                if (_EBVoltageHighLimit != value)
                {
                    _EBVoltageHighLimit = value;
                    Profile.SetValue(ElectricSection, "EBVoltageHighLimit", _EBVoltageHighLimit);
                }
            }
        } 
        #endregion
    }
}
