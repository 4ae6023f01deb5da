/*
 * Holds BLE module settings as static properties backed by the BLE.Config profile file. The static
 * constructor gives each cached field a built-in value, then tries to replace it with the stored
 * profile value. After that, getters return only the cache; Enabled is the exception and reads the
 * profile on every access. Setters write to the profile first and update the cache only when that
 * write returns true. SN_Friendly builds a short name from the host model, a per-model base number
 * plus GetProductKey, and the tail of the device's "BTA=" info entry.
 */
using System;
using SelreFen.IO.Profile;
using ALVENEX.Module.Controller;
using System.Collections.Generic;

namespace ALVENEX.BTLE
{
    public class BLESettingProfile
    {
        /// <summary>
        /// Maps model-name prefixes to base numbers for SN_Friendly. It stays null until the static
        /// constructor fills it.
        /// </summary>
        private static Dictionary<string, int> modelMap;
        /// <summary>
        /// Opened once on first use of the class. Every setter and the static constructor work on
        /// this one file, under the sections "BLE", "Config" and "Communication".
        /// </summary>
        static readonly iProfile Profile = new iProfile(string.Format("{0}\\BLE.Config", ALVENEX.Core.FilePath.Profiles_Config));
        /// <summary>
        /// The setter writes key "ST" in section "BLE" and changes the cache only if that write
        /// returns true, so a failed write leaves the old value in memory. The properties through
        /// SUW_4 follow the same pattern, each using its own name as the key.
        /// </summary>
        public static string ST
        {
            get
            {
                return _st;
            }
            set
            {
                if (Profile.SetValue("BLE", "ST", value))
                {
                    _st = value;
                }
            }
        }

        public static string SR
        {
            get
            {
                return _sr;
            }
            set
            {
                if (Profile.SetValue("BLE", "SR", value))
                {
                    _sr = value;
                }
            }
        }

        public static string SE
        {
            get
            {
                return _se;
            }
            set
            {
                if (Profile.SetValue("BLE", "SE", value))
                {
                    _se = value;
                }
            }
        }

        public static string SS
        {
            get
            {
                return _ss;
            }
            set
            {
                if (Profile.SetValue("BLE", "SS", value))
                {
                    _ss = value;
                }
            }
        }

        public static string PS
        {
            get
            {
                return _ps;
            }
            set
            {
                if (Profile.SetValue("BLE", "PS", value))
                {
                    _ps = value;
                }
            }
        }

        public static string PC_1
        {
            get
            {
                return _pc_1;
            }
            set
            {
                if (Profile.SetValue("BLE", "PC_1", value))
                {
                    _pc_1 = value;
                }
            }
        }

        public static string PC_2
        {
            get
            {
                return _pc_2;
            }
            set
            {
                if (Profile.SetValue("BLE", "PC_2", value))
                {
                    _pc_2 = value;
                }
            }
        }

        public static string PC_3
        {
            get
            {
                return _pc_3;
            }
            set
            {
                if (Profile.SetValue("BLE", "PC_3", value))
                {
                    _pc_3 = value;
                }
            }
        }

        public static string PC_4
        {
            get
            {
                return _pc_4;
            }
            set
            {
                if (Profile.SetValue("BLE", "PC_4", value))
                {
                    _pc_4 = value;
                }
            }
        }




        public static string PZ
        {
            get
            {
                return _pz;
            }
            set
            {
                if (Profile.SetValue("BLE", "PZ", value))
                {
                    _pz = value;
                }
            }
        }
        public static string SUW_1
        {
            get
            {
                return _suw_1;
            }
            set
            {
                if (Profile.SetValue("BLE", "SUW_1", value))
                {
                    _suw_1 = value;
                }
            }
        }
        

        public static string SUW_2
        {
            get
            {
                return _suw_2;
            }
            set
            {
                if (Profile.SetValue("BLE", "SUW_2", value))
                {
                    _suw_2 = value;
                }
            }
        }
        

        public static string SUW_3
        {
            get
            {
                return _suw_3;
            }
            set
            {
                if (Profile.SetValue("BLE", "SUW_3", value))
                {
                    _suw_3 = value;
                }
            }
        }

        public static string SUW_4
        {
            get
            {
                return _suw_4;
            }
            set
            {
                if (Profile.SetValue("BLE", "SUW_4", value))
                {
                    _suw_4 = value;
                }
            }
        }

        /// <summary>
        /// Unlike the others, this is stored under key "Name". An empty string is ignored without
        /// touching either the profile or the cache.
        /// </summary>
        public static string SN
        {
            get
            {
                return _sn;
            }
            set
            {
                if ((value != string.Empty) && Profile.SetValue("BLE", "Name", value))
                {
                    _sn = value;
                }
            }
        }


        /// <summary>
        /// A high-temperature dry block gives 6 with electric enabled and 8 without. Any other
        /// controller type gives 5 and 7. If reading either setting throws, the result is 5.
        /// </summary>
        public static int GetProductKey()
        {
            try
            {
                int num = 5;
                if(Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)
                {
                    if (ALVENEX.Core.Settings.ALVENEXHost.ElectricEnable)
                    {
                        num = 6;
                    }
                    else
                    {
                        num = 8;
                    }
                }
                else
                {
                    if (ALVENEX.Core.Settings.ALVENEXHost.ElectricEnable)
                    {
                        num = 5;
                    }
                    else
                    {
                        num = 7;
                    }
                }
                return num;
            }
            catch
            {
                return 5;
            }
        }

        /// <summary>
        /// Recomputed on every read and stored in _sn_friendly. Any exception, for example a string
        /// too short for Substring, yields an empty string.
        /// </summary>
        public static string SN_Friendly
        {
            get
            {
                try
                {
                    // Spaces are removed, so "CST 1234" is matched as "CST1234".
                    string model = ALVENEX.Core.Settings.ALVENEXHost.Model.Replace(" ","");
                    // model is reassigned inside this loop, so keys checked later are compared
                    // against the rewritten string.
                    foreach (var key in modelMap.Keys)
                    {
                        if (model.StartsWith(key, StringComparison.OrdinalIgnoreCase))
                        {
                            // The prefix becomes one ASCII character whose code is the base plus
                            // the product key. For example, "CST1234" on an ordinary controller
                            // with electric enabled gives code 80 + 5 = 85, followed by "123".
                            // Fewer than three characters after the prefix makes Substring throw.
                            byte[] array = new byte[1] { (byte)(modelMap[key] + GetProductKey()) };
                            char[] chars = System.Text.Encoding.ASCII.GetChars(array);
                            model = string.Format("{0}{1}", chars[0], model.Substring(key.Length, 3));
                        }
                    }

                    // The first four characters of the "BTA=" value are dropped and only the last
                    // four of the rest are used, so that value needs at least eight characters.
                    string id = BLE.Entity.DeviceInfo["BTA="].Substring(4);
                    if (model.Length > 4)
                        model = model.Substring(0, 4);
                    // An unmatched model has been cut to four characters, and a matched one is
                    // already four. With id ending "A1B2", the example above gives "SN," + that
                    // character + "123A1B2".
                    _sn_friendly = string.Format("SN,{0}{1}", model, id.Substring(id.Length - 4, 4));
                }
                catch (System.Exception) { _sn_friendly = string.Empty; }
                return _sn_friendly;
            }
        }

        /// <summary>
        /// The getter falls back to false if the read or bool.Parse throws. The setter ignores
        /// whether the write succeeded.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                bool isEnabled = false;
                try
                {
                    isEnabled = bool.Parse(Profile.GetValue("BLE", "Enabled", "False"));
                }
                catch { }
                return isEnabled;
            }
            set
            {
                Profile.SetValue("BLE", "Enabled", value);
            }
        }

        /// <summary>
        /// These caches back the string properties. They are seeded by the static constructor.
        /// </summary>
        private static string _st;
        private static string _sr;
        private static string _se;
        private static string _ss;
        private static string _ps;

        private static string _pc_1;
        private static string _pc_2;
        private static string _pc_3;
        private static string _pc_4;
        
        private static string _pz;



        private static string _suw_1;
        private static string _suw_2;
        private static string _suw_3;
        private static string _suw_4;
        private static string _sn;
        /// <summary>
        /// Only the SN_Friendly getter writes this; it is never loaded from or saved to the
        /// profile.
        /// </summary>
        private static string _sn_friendly;



        /// <summary>
        /// Stored in section "Config" rather than "BLE", with the same write-then-cache rule.
        /// </summary>
        public static bool SNFriendlyEnabled
        {
            get
            {
                return _SNFriendlyEnabled;
            }
            set
            {
                if (Profile.SetValue("Config", "SNFriendlyEnabled", value))
                {
                    _SNFriendlyEnabled = value;
                }
            }
        }
        private static bool _SNFriendlyEnabled;

        /// <summary>
        /// The Communication values are written as ints and read back in the static constructor
        /// through int.Parse.
        /// </summary>
        public static int PackSize
        {
            get
            {
                return _packSize;
            }
            set
            {
                if (Profile.SetValue("Communication", "PackSize", value))
                {
                    _packSize = value;
                }
            }
        }

        /// <summary>
        /// The profile key is "TimeIntervalLivedata", without the Millisecond suffix.
        /// </summary>
        public static int TimeIntervalLivedataMillisecond
        {
            get
            {
                return _timeIntervalLivedataMillisecond;
            }
            set
            {
                if (Profile.SetValue("Communication", "TimeIntervalLivedata", value))
                {
                    _timeIntervalLivedataMillisecond = value;
                }
            }
        }

        public static int PackIntervalMillisecond
        {
            get
            {
                return _packIntervalMillisecond;
            }
            set
            {
                if (Profile.SetValue("Communication", "PackIntervalMillisecond", value))
                {
                    _packIntervalMillisecond = value;
                }
            }
        }

        private static int _packSize;
        private static int _timeIntervalLivedataMillisecond;
        private static int _packIntervalMillisecond;

        /// <summary>
        /// Runs once, after the Profile initializer. It assigns built-in values first, so every
        /// field has a value even if the profile reads below throw.
        /// </summary>
        static BLESettingProfile()
        {
            modelMap = new Dictionary<string, int>();
            modelMap.Add("ConST", 80);
            modelMap.Add("CST", 80);
            modelMap.Add("Telveria", 96);
            modelMap.Add("ADT", 96);

            _st = "ST,0020,0002,0064";
            _sr = "SR,3E004000";
            _se = "SE,0";
            _ss = "SS,C0000001";
            _ps = "PS,4144444954454C424C454D4F44554C45";


            _pc_1 = "PC,00000000000000000000000000000000,02,10";
            _pc_2 = "PC,00000000000000000000000000000001,02,10";
            _pc_3 = "PC,00000000000000000000000000000002,02,10";
            _pc_4 = "PC,00000000000000000000000000000003,02,10";

            _pz = "PZ";

            _suw_1 = "SUW,00000000000000000000000000000000,00035B03581607DD021A08123A000300";
            _suw_2 = "SUW,00000000000000000000000000000001,00035B03581607DD021A08123A000301";
            _suw_3 = "SUW,00000000000000000000000000000002,00035B03581607DD021A08123A000302";
            _suw_4 = "SUW,00000000000000000000000000000003,00035B03581607DD021A08123A000303";

            _sn = string.Empty;
            _sn_friendly = string.Empty;

            _SNFriendlyEnabled = true;

            _packSize = 50;
            _timeIntervalLivedataMillisecond = 2000;
            _packIntervalMillisecond = 100;
            // One try covers all of these reads. If any of them, or the final bool.Parse, throws,
            // the remaining lines are skipped and those fields keep the built-in values above. The
            // fallback arguments given here for the PC and SUW keys are not the same strings as
            // those built-in values.
            try
            {
                _st = Profile.GetValue("BLE", "ST", "ST,0020,0002,0064");
                _sr = Profile.GetValue("BLE", "SR", "SR,3E004000");
                _se = Profile.GetValue("BLE", "SE", "SE,0");
                _ss = Profile.GetValue("BLE", "SS", "SS,C0000001");
                _ps = Profile.GetValue("BLE", "PS", "PS,4144444954454C424C454D4F44554C45");
                _pc_1 = Profile.GetValue("BLE", "PC_1", "PC,00000000000000000000000000000001,02,10");
                _pc_2 = Profile.GetValue("BLE", "PC_2", "PC,00000000000000000000000000000002,02,10");
                _pc_3 = Profile.GetValue("BLE", "PC_3", "PC,00000000000000000000000000000003,02,10");
                _pc_4 = Profile.GetValue("BLE", "PC_4", "PC,00000000000000000000000000000004,02,10");

                _suw_1 = Profile.GetValue("BLE", "SUW_1", "SUW,00000000000000000000000000000001,2E19036E");
                _suw_2 = Profile.GetValue("BLE", "SUW_2", "SUW,00000000000000000000000000000002,00010000");
                _suw_3 = Profile.GetValue("BLE", "SUW_3", "SUW,00000000000000000000000000000003,00035B0358E607DD021A08123A000300");
                _suw_4 = Profile.GetValue("BLE", "SUW_4", "SUW,00000000000000000000000000000004,00035B0358E607DD021A08123A000301");

                _pz = Profile.GetValue("BLE", "PZ", "PZ");
                _SNFriendlyEnabled = bool.Parse(Profile.GetValue("Config", "SNFriendlyEnabled", "true"));
            }
            catch { }
            // Read separately, so a failure here affects only SN, which then becomes empty.
            try
            {
                _sn = Profile.GetValue("BLE", "Name");
            }
            catch {
                _sn = string.Empty;
            }

            // Parsed in this order. A non-numeric value stops the block and leaves that setting,
            // and any after it, at its built-in value of 100, 2000 or 50.
            try
            {
                _packIntervalMillisecond = int.Parse(Profile.GetValue("Communication", "PackIntervalMillisecond", "100"));
                _timeIntervalLivedataMillisecond = int.Parse(Profile.GetValue("Communication", "TimeIntervalLivedata", "2000"));
                _packSize = int.Parse(Profile.GetValue("Communication", "PackSize", "50"));
            }
            catch { }


        }
    }

}
