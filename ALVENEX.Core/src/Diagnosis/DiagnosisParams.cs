/*
 * Holds the pass/fail limits that the main, electric and controller board self-tests compare
 * readings against, as static floats backed by a profile file. The static constructor runs
 * LoadParams, which first fills every field with a factory literal and then overwrites it with the
 * value parsed from the profile, key by key inside one try block. Each property setter writes its
 * new value back under the same section and key that LoadParams reads, so a value set now is
 * loaded again after a restart. FactoryRestore deletes the three sections and reruns LoadParams,
 * so the factory values return both in memory and in the file. MB24VLowLimit and MB24VHighLimit
 * choose between two stored 24 V windows by a controller type byte.
 */
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace ALVENEX.Core.Diagnosis
{
    /// <summary>
    /// Static store of the pass/fail limits for the main, electric and controller board self-tests.
    /// Each value lives in memory and is written through to one of three sections of a profile
    /// file. Every member is static, so all callers share one set of limits for the life of the
    /// process.
    /// </summary>
    public class DiagnosisParams
    {
        #region Fileds

        /// <summary>
        /// The one profile instance behind the Profile property. Once created it is never replaced,
        /// so LoadParams, every setter and FactoryRestore all go through the same object and
        /// therefore the same file path.
        /// </summary>
        private static iProfile _profile;
        /// <summary>
        /// The profile is created on first use, so no file is touched until a limit is set, the
        /// constructor loads values, or a factory restore runs. The lazy check has no lock.
        /// </summary>
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    // The path is read only here, at first creation. A later change to
                    // DiagnosisParamsPath does not move the file that this class reads and writes
                    // for the rest of the process.
                    _profile = new iProfile(SmartDiagnosisHelper.DiagnosisParamsPath);
                }
                return _profile;
            }
        }

        /// <summary>
        /// Section names group keys in the profile file. Renaming one orphans all values already
        /// stored under it.
        /// </summary>
        private static readonly string MainBoardSection = "MainBoard";
        /// <summary>
        /// Holds the CB-prefixed keys. FactoryRestore deletes it together with the other two
        /// sections.
        /// </summary>
        private static readonly string ControllerSection = "Controller";
        /// <summary>
        /// Holds the EB-prefixed keys. FactoryRestore deletes it as well.
        /// </summary>
        private static readonly string ElectricSection = "Electric";

        /// <summary>
        /// Backing fields of the main board limits. Each one is set either by LoadParams or by its
        /// matching setter. LoadParams assigns the factory literal before anything that could
        /// throw, so any member used after the static constructor sees either that literal or a
        /// stored value, never the zero default of a float field.
        /// </summary>
        private static float _MB24VLowTempLowLimit;
        private static float _MB24VLowTempHighLimit;
        private static float _MB24VHighTempLowLimit;
        private static float _MB24VHighTempHighLimit;
        private static float _MB30VLowLimit;
        private static float _MB30VHighLimit;
        private static float _MB5VLowLimit;
        private static float _MB5VHighLimit;
        private static float _MB12VLowLimit;
        private static float _MB12VHighLimit;
        private static float _MB3_3VLowLimit;
        private static float _MB3_3VHighLimit;

        /// <summary>
        /// Electric board fields. Most come in low/high pairs. _EBClose24VLimit, _EBTC_MVLimit,
        /// _EBTC_ColdLimit and _EBAD7190TemLimit are single values with no partner.
        /// </summary>
        private static float _EBOpen24VLowLimit;
        private static float _EBOpen24VHighLimit;
        private static float _EBOpen24VLowLimit_CH;
        private static float _EBOpen24VHighLimit_CH;
        private static float _EBClose24VLimit;
        private static float _EB5VLowLimit;
        private static float _EB5VHighLimit;
        private static float _EBNeg5VLowLimit;
        private static float _EBNeg5VHighLimit;
        private static float _EB2_5VLowLimit;
        private static float _EB2_5VHighLimit;
        private static float _EBNeg2_5VLowLimit;
        private static float _EBNeg2_5VHighLimit;
        private static float _EB5_8VLowLimit;
        private static float _EB5_8VHighLimit;
        private static float _EBTC_MVLimit;
        private static float _EBTC_ColdLimit;
        private static float _EBMALowLimit;
        private static float _EBMAHighLimit;
        private static float _EBOhmLowLimit;
        private static float _EBOhmHighLimit;
        private static float _EBVoltageLowLimit;
        private static float _EBVoltageHighLimit;
        private static float _EBAD7190TemLimit;

        /// <summary>
        /// Controller board fields. The two AC pairs are separate windows for 110 V and 220 V, and
        /// _CBACLineFrequencyLimit is a single value rather than a pair.
        /// </summary>
        private static float _CB24VLowLimit;
        private static float _CB24VHighLimit;
        private static float _CB12VLowLimit;
        private static float _CB12VHighLimit;
        private static float _CB5_85VLowLimit;
        private static float _CB5_85VHighLimit;
        private static float _CB5VLowLimit;
        private static float _CB5VHighLimit;
        private static float _CB110ACVoltageLowLimit;
        private static float _CB110ACVoltageHighLimit;
        private static float _CB220ACVoltageLowLimit;
        private static float _CB220ACVoltageHighLimit;
        private static float _CBACLineFrequencyLimit;
        private static float _CB30VLowLimit;
        private static float _CB30VHighLimit;

        #endregion

        #region Properties

        #region Main

        /// <summary>
        /// Lower 24 V main board limit used for controller type 1. It is read through
        /// MB24VLowLimit.
        /// </summary>
        public static float MB24VLowTempLowLimit
        {
            // Getters return the cached field and never read the profile. A value edited in the
            // file while the process runs is not seen until LoadParams runs again, which after
            // start-up happens only through FactoryRestore.
            get { return _MB24VLowTempLowLimit; }
            // Every setter writes to the file only when the value changes. Assigning the current
            // value causes no disk write. Comparison is exact float equality, so NaN always counts
            // as a change.
            set
            {
                if (_MB24VLowTempLowLimit != value)
                {
                    _MB24VLowTempLowLimit = value;
                    // The key string must match the one read in the static constructor, or the
                    // saved value will never be loaded back.
                    Profile.SetValue(MainBoardSection,"MB24VLowTempLowLimit",_MB24VLowTempLowLimit);
                }
            }
        }

        /// <summary>
        /// Upper 24 V main board limit for controller type 1.
        /// </summary>
        public static float MB24VLowTempHighLimit
        {
            get { return _MB24VLowTempHighLimit; }
            set
            {
                if (_MB24VLowTempHighLimit != value)
                {
                    _MB24VLowTempHighLimit = value;
                    // No setter checks a value against its partner bound. A low limit set above
                    // its high limit is stored and saved exactly as given.
                    Profile.SetValue(MainBoardSection, "MB24VLowTempHighLimit", _MB24VLowTempHighLimit);
                }
            }
        }

        /// <summary>
        /// Lower 24 V main board limit for controller type 2.
        /// </summary>
        public static float MB24VHighTempLowLimit
        {
            get { return _MB24VHighTempLowLimit; }
            set
            {
                if (_MB24VHighTempLowLimit != value)
                {
                    _MB24VHighTempLowLimit = value;
                    // Only the type 2 pair is read by MB24VLowLimit and MB24VHighLimit when the
                    // controller type byte is 2. The type 1 pair stays stored but unused for that
                    // call.
                    Profile.SetValue(MainBoardSection, "MB24VHighTempLowLimit", _MB24VHighTempLowLimit);
                }
            }
        }

        /// <summary>
        /// Upper 24 V main board limit for controller type 2.
        /// </summary>
        public static float MB24VHighTempHighLimit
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
        /// Picks the lower 24 V main board limit by controller type. Type 1 uses the
        /// low-temperature pair and type 2 the high-temperature pair. Any other type returns
        /// float.MinValue, so no reading can fall below it.
        /// </summary>
        public static float MB24VLowLimit(byte controllerType)
        {
            // With the factory values, type 1 returns 27 and type 2 returns 22. Types 0 and 3 fall
            // through to the default branch, and so does every other byte value.
            switch (controllerType)
            {
                case 1:
                    return MB24VLowTempLowLimit;
                case 2:
                    return MB24VHighTempLowLimit;
                default:
                    return float.MinValue;
            }
        }

        /// <summary>
        /// Upper counterpart of MB24VLowLimit. An unknown controller type returns float.MaxValue,
        /// so no reading can exceed it.
        /// </summary>
        public static float MB24VHighLimit(byte controllerType)
        {
            // With the factory values, type 1 returns 33 and type 2 returns 26. For example, a
            // 24.5 reading lies inside the type 2 window of 22 to 26 but below the type 1 low
            // bound of 27. For type 0 the pair is float.MinValue to float.MaxValue, a window that
            // contains every finite reading.
            switch (controllerType)
            {
                case 1:
                    return MB24VLowTempHighLimit;
                case 2:
                    return MB24VHighTempHighLimit;
                default:
                    return float.MaxValue;
            }
        }

        /// <summary>
        /// Defaults to 25 to 35, which is 30 ± 5. The loader's fallbacks for this pair are the
        /// integer strings "25" and "35". They parse to the same floats as the 25.0f and 35.0f
        /// literals.
        /// </summary>
        public static float MB30VLowLimit
        {
            get { return _MB30VLowLimit; }
            set
            {
                if (_MB30VLowLimit != value)
                {
                    _MB30VLowLimit = value;
                    Profile.SetValue(MainBoardSection,"MB30VLowLimit",_MB30VLowLimit);
                }
            }
        }

        public static float MB30VHighLimit
        {
            get { return _MB30VHighLimit; }
            set
            {
                if (_MB30VHighLimit != value)
                {
                    _MB30VHighLimit = value;
                    Profile.SetValue(MainBoardSection, "MB30VHighLimit", _MB30VHighLimit);
                }
            }
        }

        /// <summary>
        /// Defaults to 4.5 to 5.5, which is 5 V ± 10%.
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
        /// Defaults to 10.8 to 13.2, which is 12 * 0.9 = 10.8 and 12 * 1.1 = 13.2, the same ±10%
        /// rule as the 5 V pair.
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
        /// Defaults to 2.97 to 3.63, which is 3.3 * 0.9 = 2.97 and 3.3 * 1.1 = 3.63.
        /// </summary>
        public static float MB3_3VLowLimit
        {
            get { return _MB3_3VLowLimit; }
            set
            {
                if (_MB3_3VLowLimit != value)
                {
                    _MB3_3VLowLimit = value;
                    Profile.SetValue(MainBoardSection,"MB3_3VLowLimit",_MB3_3VLowLimit);
                }
            }
        }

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

        #region Electric

        /// <summary>
        /// Electric board limits persist under the "Electric" section.
        /// </summary>
        public static float EBOpen24VLowLimit
        {
            get { return _EBOpen24VLowLimit; }
            set
            {
                if (_EBOpen24VLowLimit != value)
                {
                    _EBOpen24VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EBOpen24VLowLimit",_EBOpen24VLowLimit);
                }
            }
        }
        /// <summary>
        /// The default window for the plain open 24 V pair is 20 to 28.
        /// </summary>
        public static float EBOpen24VHighLimit
        {
            get { return _EBOpen24VHighLimit; }
            set
            {
                if (_EBOpen24VHighLimit != value)
                {
                    _EBOpen24VHighLimit = value;
                    Profile.SetValue(ElectricSection, "EBOpen24VHighLimit", _EBOpen24VHighLimit);
                }
            }
        }

        /// <summary>
        /// _CH variant of the open 24 V window. Its default low bound is 15 rather than 20, and the
        /// high bound is the same 28.
        /// </summary>
        public static float EBOpen24VLowLimit_CH
        {
            get { return _EBOpen24VLowLimit_CH; }
            set
            {
                if (_EBOpen24VLowLimit_CH != value)
                {
                    _EBOpen24VLowLimit_CH = value;
                    Profile.SetValue(ElectricSection, "EBOpen24VLowLimit_CH", _EBOpen24VLowLimit_CH);
                }
            }
        }
        /// <summary>
        /// The plain and _CH pairs are stored under separate keys, so changing one window leaves
        /// the other untouched in memory and in the file.
        /// </summary>
        public static float EBOpen24VHighLimit_CH
        {
            get { return _EBOpen24VHighLimit_CH; }
            set
            {
                if (_EBOpen24VHighLimit_CH != value)
                {
                    _EBOpen24VHighLimit_CH = value;
                    Profile.SetValue(ElectricSection, "EBOpen24VHighLimit_CH", _EBOpen24VHighLimit_CH);
                }
            }
        }

        /// <summary>
        /// Single bound with a default of 0.5, set in the static constructor.
        /// </summary>
        public static float EBClose24VLimit
        {
            get { return _EBClose24VLimit; }
            set
            {
                if (_EBClose24VLimit != value)
                {
                    _EBClose24VLimit = value;
                    Profile.SetValue(ElectricSection,"EBClose24VLimit",_EBClose24VLimit);
                }
            }
        }
        /// <summary>
        /// The default window is 4.8 to 5.8. It is not centred on 5: it reaches 0.2 below and 0.8
        /// above.
        /// </summary>
        public static float EB5VLowLimit
        {
            get { return _EB5VLowLimit; }
            set
            {
                if (_EB5VLowLimit != value)
                {
                    _EB5VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EB5VLowLimit",_EB5VLowLimit);
                }
            }
        }
        public static float EB5VHighLimit
        {
            get { return _EB5VHighLimit; }
            set
            {
                if (_EB5VHighLimit != value)
                {
                    _EB5VHighLimit = value;
                    Profile.SetValue(ElectricSection,"EB5VHighLimit",_EB5VHighLimit);
                }
            }
        }
        /// <summary>
        /// For negative rails the low limit is the more negative value, for example -5 low and -4
        /// high. The same order holds for the -2.5 V pair.
        /// </summary>
        public static float EBNeg5VLowLimit
        {
            get { return _EBNeg5VLowLimit; }
            set
            {
                if (_EBNeg5VLowLimit != value)
                {
                    _EBNeg5VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EBNeg5VLowLimit",_EBNeg5VLowLimit);
                }
            }
        }
        public static float EBNeg5VHighLimit
        {
            get { return _EBNeg5VHighLimit; }
            set
            {
                if (_EBNeg5VHighLimit != value)
                {
                    _EBNeg5VHighLimit = value;
                    Profile.SetValue(ElectricSection,"EBNeg5VHighLimit",_EBNeg5VHighLimit);
                }
            }
        }
        /// <summary>
        /// The default window is 2.25 to 2.85. It reaches 0.25 below and 0.35 above 2.5.
        /// </summary>
        public static float EB2_5VLowLimit
        {
            get { return _EB2_5VLowLimit; }
            set
            {
                if (_EB2_5VLowLimit != value)
                {
                    _EB2_5VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EB2_5VLowLimit",_EB2_5VLowLimit);
                }
            }
        }
        public static float EB2_5VHighLimit
        {
            get { return _EB2_5VHighLimit; }
            set
            {
                if (_EB2_5VHighLimit != value)
                {
                    _EB2_5VHighLimit = value;
                    Profile.SetValue(ElectricSection,"EB2_5VHighLimit",_EB2_5VHighLimit);
                }
            }
        }
        /// <summary>
        /// The default window is -3.05 to -2.05, one unit wide, with the low bound the more
        /// negative value.
        /// </summary>
        public static float EBNeg2_5VLowLimit
        {
            get { return _EBNeg2_5VLowLimit; }
            set
            {
                if (_EBNeg2_5VLowLimit != value)
                {
                    _EBNeg2_5VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EBNeg2_5VLowLimit",_EBNeg2_5VLowLimit);
                }
            }
        }
        public static float EBNeg2_5VHighLimit
        {
            get { return _EBNeg2_5VHighLimit; }
            set
            {
                if (_EBNeg2_5VHighLimit != value)
                {
                    _EBNeg2_5VHighLimit = value;
                    Profile.SetValue(ElectricSection,"EBNeg2_5VHighLimit",_EBNeg2_5VHighLimit);
                }
            }
        }
        /// <summary>
        /// The default window is 5.5 to 6.5, one unit wide around 6.
        /// </summary>
        public static float EB5_8VLowLimit
        {
            get { return _EB5_8VLowLimit; }
            set
            {
                if (_EB5_8VLowLimit != value)
                {
                    _EB5_8VLowLimit = value;
                    Profile.SetValue(ElectricSection,"EB5_8VLowLimit",_EB5_8VLowLimit);
                }
            }
        }
        public static float EB5_8VHighLimit
        {
            get { return _EB5_8VHighLimit; }
            set
            {
                if (_EB5_8VHighLimit != value)
                {
                    _EB5_8VHighLimit = value;
                    Profile.SetValue(ElectricSection,"EB5_8VHighLimit",_EB5_8VHighLimit);
                }
            }
        }
        /// <summary>
        /// Single bound with a default of 5.
        /// </summary>
        public static float EBTC_MVLimit
        {
            get { return _EBTC_MVLimit; }
            set
            {
                if (_EBTC_MVLimit != value)
                {
                    _EBTC_MVLimit = value;
                    Profile.SetValue(ElectricSection,"EBTC_MVLimit",_EBTC_MVLimit);
                }
            }
        }
        /// <summary>
        /// Single bound with a default of 105.
        /// </summary>
        public static float EBTC_ColdLimit
        {
            get { return _EBTC_ColdLimit; }
            set
            {
                if (_EBTC_ColdLimit != value)
                {
                    _EBTC_ColdLimit = value;
                    Profile.SetValue(ElectricSection,"EBTC_ColdLimit",_EBTC_ColdLimit);
                }
            }
        }
        /// <summary>
        /// The default window is narrow, 0.24 to 0.25, so small float rounding in a stored value
        /// can move the pass boundary.
        /// </summary>
        public static float EBMALowLimit
        {
            get { return _EBMALowLimit; }
            set
            {
                if (_EBMALowLimit != value)
                {
                    _EBMALowLimit = value;
                    Profile.SetValue(ElectricSection,"EBMALowLimit",_EBMALowLimit);
                }
            }
        }
        /// <summary>
        /// The pair is read back with float.Parse from text. A stored value that does not
        /// round-trip exactly can shift this 0.01-wide window by a float step.
        /// </summary>
        public static float EBMAHighLimit
        {
            get { return _EBMAHighLimit; }
            set
            {
                if (_EBMAHighLimit != value)
                {
                    _EBMAHighLimit = value;
                    Profile.SetValue(ElectricSection,"EBMAHighLimit",_EBMAHighLimit);
                }
            }
        }
        /// <summary>
        /// The default window is 6 to 7.
        /// </summary>
        public static float EBOhmLowLimit
        {
            get { return _EBOhmLowLimit; }
            set
            {
                if (_EBOhmLowLimit != value)
                {
                    _EBOhmLowLimit = value;
                    Profile.SetValue(ElectricSection,"EBOhmLowLimit",_EBOhmLowLimit);
                }
            }
        }
        public static float EBOhmHighLimit
        {
            get { return _EBOhmHighLimit; }
            set
            {
                if (_EBOhmHighLimit != value)
                {
                    _EBOhmHighLimit = value;
                    Profile.SetValue(ElectricSection,"EBOhmHighLimit",_EBOhmHighLimit);
                }
            }
        }
        /// <summary>
        /// The default window is 2.7 to 2.8, only 0.1 wide.
        /// </summary>
        public static float EBVoltageLowLimit
        {
            get { return _EBVoltageLowLimit; }
            set
            {
                if (_EBVoltageLowLimit != value)
                {
                    _EBVoltageLowLimit = value;
                    Profile.SetValue(ElectricSection,"EBVoltageLowLimit",_EBVoltageLowLimit);
                }
            }
        }
        public static float EBVoltageHighLimit
        {
            get { return _EBVoltageHighLimit; }
            set
            {
                if (_EBVoltageHighLimit != value)
                {
                    _EBVoltageHighLimit = value;
                    Profile.SetValue(ElectricSection,"EBVoltageHighLimit",_EBVoltageHighLimit);
                }
            }
        }
        /// <summary>
        /// Single bound with a default of 70.
        /// </summary>
        public static float EBAD7190TemLimit
        {
            get { return _EBAD7190TemLimit; }
            set
            {
                if (_EBAD7190TemLimit != value)
                {
                    _EBAD7190TemLimit = value;
                    Profile.SetValue(ElectricSection,"EBAD7190TemLimit",_EBAD7190TemLimit);
                }
            }
        }
        #endregion

        #region Controller

        /// <summary>
        /// Controller board limits persist under the "Controller" section.
        /// </summary>
        public static float CB24VLowLimit
        {
            // Defaults to 22.8 to 25.2, which is 24 * 0.95 = 22.8 and 24 * 1.05 = 25.2. This is
            // the same ±5% rule that the other DC controller rails use.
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
        public static float CB24VHighLimit
        {
            get { return _CB24VHighLimit; }
            set
            {
                if (_CB24VHighLimit != value)
                {
                    _CB24VHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB24VHighLimit",_CB24VHighLimit);
                }
            }
        }
        public static float CB12VLowLimit
        {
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

        public static float CB5_85VLowLimit
        {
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

        public static float CB110ACVoltageLowLimit
        {
            get { return _CB110ACVoltageLowLimit; }
            set
            {
                if (_CB110ACVoltageLowLimit != value)
                {
                    _CB110ACVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB110ACVoltageLowLimit", _CB110ACVoltageLowLimit);
                }
            }
        }

        public static float CB110ACVoltageHighLimit
        {
            get { return _CB110ACVoltageHighLimit; }
            set
            {
                // Unlike the other setters, this one has no change check. Every assignment, even
                // of the current value, writes CB110ACVoltageHighLimit to the profile.
                _CB110ACVoltageHighLimit = value;
                Profile.SetValue(ControllerSection, "CB110ACVoltageHighLimit", _CB110ACVoltageHighLimit);
            }
        }

        public static float CB220ACVoltageLowLimit
        {
            get { return _CB220ACVoltageLowLimit; }
            set
            {
                if (_CB220ACVoltageLowLimit != value)
                {
                    _CB220ACVoltageLowLimit = value;
                    Profile.SetValue(ControllerSection, "CB220ACVoltageLowLimit", _CB220ACVoltageLowLimit);
                }
            }
        }

        public static float CB220ACVoltageHighLimit
        {
            get { return _CB220ACVoltageHighLimit; }
            set
            {
                if (_CB220ACVoltageHighLimit != value)
                {
                    _CB220ACVoltageHighLimit = value;
                    Profile.SetValue(ControllerSection, "CB220ACVoltageHighLimit", _CB220ACVoltageHighLimit);
                }
            }
        }

        /// <summary>
        /// Single value with a default of 50.
        /// </summary>
        public static float CBACLineFrequencyLimit
        {
            get { return _CBACLineFrequencyLimit; }
            set
            {
                if (_CBACLineFrequencyLimit != value)
                {
                    _CBACLineFrequencyLimit = value;
                    Profile.SetValue(ControllerSection, "CBACLineFrequencyLimit", _CBACLineFrequencyLimit);
                }
            }
        }

        /// <summary>
        /// The default window is 28.5 to 31.5, derived below from 30 V ± 5%.
        /// </summary>
        public static float CB30VLowLimit
        {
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

        #region Ctor

        /// <summary>
        /// Runs once, before the first use of any static member, so every getter and setter sees
        /// limits that LoadParams has already loaded.
        /// </summary>
        static DiagnosisParams()
        {
            // The loading logic lives in LoadParams rather than here so that FactoryRestore can
            // run the same steps again.
            LoadParams();
        }

        /// <summary>
        /// Sets every limit to its factory value, then reads it from the profile.
        /// </summary>
        private static void LoadParams()
        {
            // These literals are the factory limits. They must match the fallback strings passed
            // to GetValue below: a missing key yields the string default, and a failed read leaves
            // these values in place.
            _MB24VLowTempLowLimit = 27;
            // These two pairs, 27 to 33 and 22 to 26, are the type 1 and type 2 windows that
            // MB24VLowLimit and MB24VHighLimit choose between.
            _MB24VLowTempHighLimit = 33;
            _MB24VHighTempLowLimit = 22;
            _MB24VHighTempHighLimit = 26;
            _MB30VLowLimit = 25.0f;
            _MB30VHighLimit = 35.0f;
            _MB5VLowLimit = 4.5f;
            _MB5VHighLimit = 5.5f;
            _MB12VLowLimit = 10.8f;
            _MB12VHighLimit = 13.2f;
            _MB3_3VLowLimit = 2.97f;
            _MB3_3VHighLimit = 3.63f;

            // Electric board factory values. The _CH low bound is 15 against 20 for the plain
            // pair, and the high bounds are both 28.
            _EBOpen24VLowLimit = 20.0f;
            _EBOpen24VHighLimit = 28.0f;
            _EBOpen24VLowLimit_CH = 15.0f;
            _EBOpen24VHighLimit_CH = 28.0f;
            _EBClose24VLimit = 0.5f;
            _EB5VLowLimit = 4.8f;
            _EB5VHighLimit = 5.8f;
            _EBNeg5VLowLimit = -5f;
            _EBNeg5VHighLimit = -4f;
            _EB2_5VLowLimit = 2.25f;
            _EB2_5VHighLimit = 2.85f;
            _EBNeg2_5VLowLimit = -3.05f;
            _EBNeg2_5VHighLimit = -2.05f;
            _EB5_8VLowLimit = 5.5f;
            _EB5_8VHighLimit = 6.5f;
            _EBTC_MVLimit = 5;
            _EBTC_ColdLimit = 105;
            _EBMALowLimit = 0.24f;
            _EBMAHighLimit = 0.25f;
            _EBOhmLowLimit = 6f;
            _EBOhmHighLimit = 7f;
            _EBVoltageLowLimit = 2.7f;
            _EBVoltageHighLimit = 2.8f;
            _EBAD7190TemLimit = 70.0f;

            // Written as literals rather than products, but equal to 24 ± 5%, matching the rule
            // used by the rails below.
            _CB24VLowLimit = 22.8f;
            _CB24VHighLimit = 25.2f;
            // The controller rails default to a ±5% window around nominal. For example, 12 * 0.95
            // = 11.4 and 12 * 1.05 = 12.6, which match the 11.4 and 12.6 defaults read below.
            _CB12VLowLimit = 12 * 0.95f;
            _CB12VHighLimit = 12 * 1.05f;
            // 5.85 * 0.95 = 5.5575 and 5.85 * 1.05 = 6.1425, written out in full in the fallback
            // values below.
            _CB5_85VLowLimit = 5.85f * 0.95f;
            _CB5_85VHighLimit = 5.85f * 1.05f;
            // 5 * 0.95 = 4.75 and 5 * 1.05 = 5.25. These are the fallbacks used for CB5VLowLimit
            // and CB5VHighLimit below.
            _CB5VLowLimit = 5 * 0.95f;
            _CB5VHighLimit = 5 * 1.05f;
            // The 110 V AC window is 77 to 143, which is 110 * 0.7 to 110 * 1.3. The 220 V window
            // below, 154 to 286, follows the same ±30% rule.
            _CB110ACVoltageLowLimit = 77f;
            _CB110ACVoltageHighLimit = 143f;
            _CB220ACVoltageLowLimit = 154f;
            _CB220ACVoltageHighLimit = 286f;
            // A single number rather than a window. Its fallback string below is "50".
            _CBACLineFrequencyLimit = 50f;
            // 30 * 0.95 = 28.5 and 30 * 1.05 = 31.5.
            _CB30VLowLimit = 30f * 0.95f;
            _CB30VHighLimit = 30f * 1.05f;

            // Design-time hosts skip the file entirely, so the designer always sees the hard-coded
            // limits above and never needs the settings file.
            if (!Utility.IsDesignTime)
            {
                // Keys are read in order. If any parse throws, the fields already read keep their
                // stored values and the rest keep the constructor defaults set above. No exception
                // leaves the static constructor.
                try
                {
                    // Main
                    _MB24VLowTempLowLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB24VLowTempLowLimit","27"));
                    // Every line here calls GetValue with the same section and key that the
                    // matching setter writes. The third argument is the text float.Parse receives
                    // when the key is absent.
                    _MB24VLowTempHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VLowTempHighLimit", "33"));
                    _MB24VHighTempLowLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VHighTempLowLimit", "22"));
                    _MB24VHighTempHighLimit = float.Parse(Profile.GetValue(MainBoardSection, "MB24VHighTempHighLimit", "26"));
                    // Integer fallbacks such as "25" parse to the same float as the 25.0f literal
                    // set earlier.
                    _MB30VLowLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB30VLowLimit","25"));
                    _MB30VHighLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB30VHighLimit","35"));
                    // The fallback is made with ToString, which formats in the current culture,
                    // and float.Parse also reads in the current culture. A missing key therefore
                    // yields 4.5 whatever the decimal separator is.
                    _MB5VLowLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB5VLowLimit",4.5f.ToString()));
                    _MB5VHighLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB5VHighLimit",5.5f.ToString()));
                    _MB12VLowLimit =float.Parse(Profile.GetValue(MainBoardSection,"MB12VLowLimit",10.8f.ToString()));
                    _MB12VHighLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB12VHighLimit",13.2f.ToString()));
                    _MB3_3VLowLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB3_3VLowLimit",2.97f.ToString()));
                    _MB3_3VHighLimit = float.Parse(Profile.GetValue(MainBoardSection,"MB3_3VHighLimit",3.63f.ToString()));

                    // Electric
                    _EBOpen24VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBOpen24VLowLimit","20"));
                    // Fallbacks in this block repeat the electric board literals set earlier, so a
                    // missing key and a failed read end at the same number.
                    _EBOpen24VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBOpen24VHighLimit","28"));
                    _EBOpen24VLowLimit_CH=float.Parse(Profile.GetValue(ElectricSection,"EBOpen24VLowLimit_CH","15"));
                    _EBOpen24VHighLimit_CH=float.Parse(Profile.GetValue(ElectricSection,"EBOpen24VHighLimit_CH","28"));
                    _EBClose24VLimit=float.Parse(Profile.GetValue(ElectricSection,"EBClose24VLimit",0.5f.ToString()));
                    _EB5VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EB5VLowLimit",4.8f.ToString()));
                    _EB5VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EB5VHighLimit",5.8f.ToString()));
                    _EBNeg5VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBNeg5VLowLimit","-5"));
                    _EBNeg5VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBNeg5VHighLimit","-4"));
                    _EB2_5VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EB2_5VLowLimit",2.25f.ToString()));
                    _EB2_5VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EB2_5VHighLimit",2.85f.ToString()));
                    // The parentheses apply the minus before ToString, so the fallback string
                    // itself carries the sign.
                    _EBNeg2_5VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBNeg2_5VLowLimit",(-3.05f).ToString()));
                    _EBNeg2_5VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBNeg2_5VHighLimit",(-2.05f).ToString()));
                    _EB5_8VLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EB5_8VLowLimit",5.5f.ToString()));
                    _EB5_8VHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EB5_8VHighLimit",6.5f.ToString()));
                    // The fallbacks 5 and 105 are the same values as the _EBTC_MVLimit and
                    // _EBTC_ColdLimit literals.
                    _EBTC_MVLimit=float.Parse(Profile.GetValue(ElectricSection,"EBTC_MVLimit","5"));
                    _EBTC_ColdLimit=float.Parse(Profile.GetValue(ElectricSection,"EBTC_ColdLimit","105"));
                    _EBMALowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBMALowLimit",0.24f.ToString()));
                    _EBMAHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBMAHighLimit",0.25f.ToString()));
                    _EBOhmLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBOhmLowLimit","6"));
                    _EBOhmHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBOhmHighLimit","7"));
                    _EBVoltageLowLimit=float.Parse(Profile.GetValue(ElectricSection,"EBVoltageLowLimit",2.7f.ToString()));
                    _EBVoltageHighLimit=float.Parse(Profile.GetValue(ElectricSection,"EBVoltageHighLimit",2.8f.ToString()));
                    // This is the last electric key. A throw here or above leaves every controller
                    // field below at its literal.
                    _EBAD7190TemLimit=float.Parse(Profile.GetValue(ElectricSection,"EBAD7190TemLimit","70"));

                    // Controllers
                    _CB24VLowLimit = float.Parse(Profile.GetValue(ControllerSection,"CB24VLowLimit",22.8f.ToString()));
                    _CB24VHighLimit = float.Parse(Profile.GetValue(ControllerSection,"CB24VHighLimit",25.2f.ToString()));
                    // The fallbacks here are the ±5% products written out as decimals, 11.4 and
                    // 12.6, rather than computed as in the literal block above.
                    _CB12VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB12VLowLimit", 11.4f.ToString()));
                    _CB12VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB12VHighLimit", 12.6f.ToString()));
                    // The fallbacks are 5.85 * 0.95 = 5.5575 and 5.85 * 1.05 = 6.1425, written out
                    // as decimals.
                    _CB5_85VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5_85VLowLimit", 5.5575f.ToString()));
                    _CB5_85VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5_85VHighLimit", 6.1425f.ToString()));
                    _CB5VLowLimit = float.Parse(Profile.GetValue(ControllerSection,"CB5VLowLimit",4.75f.ToString()));
                    _CB5VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB5VHighLimit", 5.25f.ToString()));
                    // The AC fallbacks are plain integers: 77 and 143 for 110 V, and 154 and 286
                    // for 220 V.
                    _CB110ACVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB110ACVoltageLowLimit", "77"));
                    _CB110ACVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB110ACVoltageHighLimit", "143"));
                    _CB220ACVoltageLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB220ACVoltageLowLimit", "154"));
                    _CB220ACVoltageHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB220ACVoltageHighLimit", "286"));
                    _CBACLineFrequencyLimit = float.Parse(Profile.GetValue(ControllerSection, "CBACLineFrequencyLimit", "50"));
                    _CB30VLowLimit = float.Parse(Profile.GetValue(ControllerSection, "CB30VLowLimit", 28.5f.ToString()));
                    // This is the last key read. When it parses, every field holds either a value
                    // from the file or its fallback string.
                    _CB30VHighLimit = float.Parse(Profile.GetValue(ControllerSection, "CB30VHighLimit", 31.5f.ToString()));
                }
                catch
                {
                }
            }
        }
        #endregion
        /// <summary>
        /// Deletes the three limit sections from the file, so the next load falls back to the
        /// defaults, and reloads the limits, so the defaults take effect at once. Errors from the
        /// delete are swallowed.
        /// </summary>
        public static void FactoryRestore(SelreFen.Application.Core.Roles role)
        {
            // One try covers both steps. If DeleteSections throws, LoadParams is skipped and the
            // in-memory limits keep their previous values, with nothing reported to the caller.
            try
            {
                // The sections are removed but no default values are written. The file holds no
                // limit keys until a setter stores one.
                Profile.DeleteSections(new string[]
                    {
                        MainBoardSection,
                        ControllerSection,
                        ElectricSection
                    });
                // Without this reload the fields would keep the old values until the next process
                // start, even though the file no longer holds them. LoadParams resets each field
                // to its literal and then finds no keys, so the fallbacks apply.
                LoadParams();
            }
            catch
            {

            }
        }

    }
}
