/*
 * Stores the formula choices for combining A and B: four fixed expressions, four custom formula
 * strings, the selected index, a unit and a decimal count. All of these live in the "Functions"
 * section of one config file in the profiles folder. The custom formulas and the unit are read
 * from the file lazily and cached in static fields. SelectIndex and Decimals reread the file on
 * every get. Each setter updates its field and writes the value back to the file at once.
 * Functions gathers all eight formulas into one array for callers.
 */
namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    public class CombinationFuncProfile
    {
        /// <summary>
        /// Built by the static initializer, so the file path is fixed the first time the class is
        /// touched, and every key below shares this one profile object.
        /// </summary>
        private static SelreFen.IO.Profile.iProfile FuncProfilePath = new SelreFen.IO.Profile.iProfile(string.Format("{0}\\CombinationFuncProfile.config", ALVENEX.Core.FilePath.Profiles));
        private static readonly string section = "Functions";
        public static readonly string Function0 = "A+B";
        public static readonly string Function1 = "A-B";
        public static readonly string Function2 = "(A+B)/2";
        public static readonly string Function3 = "(A-B)/2";
        private static string function4 = string.Empty;
        public static string Function4
        {
            get
            {
                // An empty string stands for "not yet loaded", so a formula stored as empty is
                // reread from the file on every get. Once it is non-empty it comes from the field,
                // and later edits made to the file outside this class are not picked up.
                if (string.IsNullOrEmpty(function4))
                {
                    function4 = FuncProfilePath.GetValue(section, "function4", string.Empty);
                }
                return function4;
            }
            set
            {
                function4 = value;
                FuncProfilePath.SetValue(section, "function4", value);
            }
        }
        private static string function5 = string.Empty;
        public static string Function5
        {
            get
            {
                if (string.IsNullOrEmpty(function5))
                {
                    function5 = FuncProfilePath.GetValue(section, "function5", string.Empty);
                }
                return function5;
            }
            set
            {
                function5 = value;
                FuncProfilePath.SetValue(section, "function5", value);
            }
        }
        private static string function6 = string.Empty;
        public static string Function6
        {
            get
            {
                if (string.IsNullOrEmpty(function6))
                {
                    function6 = FuncProfilePath.GetValue(section, "function6", string.Empty);
                }
                return function6;
            }
            set
            {
                function6 = value;
                FuncProfilePath.SetValue(section, "function6", value);
            }
        }
        private static string function7 = string.Empty;
        public static string Function7
        {
            get
            {
                if (string.IsNullOrEmpty(function7))
                {
                    function7 = FuncProfilePath.GetValue(section, "function7", string.Empty);
                }
                return function7;
            }
            set
            {
                function7 = value;
                FuncProfilePath.SetValue(section, "function7", value);
            }
        }

        private static int selectIndex = 0;
        public static int SelectIndex
        {
            get
            {
                // The file is read on every get, and the field only mirrors the last result. A
                // missing key gives "0" and so returns 0, while a stored value that is not an
                // integer makes int.Parse throw.
                selectIndex = int.Parse(FuncProfilePath.GetValue(section, "SelectIndex", "0"));
                return selectIndex;
            }
            set
            {
                selectIndex = value;
                FuncProfilePath.SetValue(section, "SelectIndex", value);
            }
        }

        /// <summary>
        /// The array is built once; its entries 4 to 7 are refreshed from Function4 through
        /// Function7 on every read, so callers see the current custom formulas.
        /// </summary>
        private static string[] functions = null;
        public static string[] Functions
        {
            get
            {
                if (functions == null)
                    functions = new string[] { Function0, Function1, Function2, Function3, Function4, Function5, Function6, Function7 };
                // Every caller receives the same static array. A caller that writes into entries 0
                // to 3 changes them for everyone, while entries 4 to 7 are overwritten again on
                // the next get.
                functions[4] = Function4;
                functions[5] = Function5;
                functions[6] = Function6;
                functions[7] = Function7;
                return functions;
            }
        }

        private static string unit = string.Empty;
        public static string Unit
        {
            get
            {
                // Cached the same way as the formulas: the unit is read from the file only while
                // the field is still empty.
                if (string.IsNullOrEmpty(unit))
                {
                    unit = FuncProfilePath.GetValue(section, "Unit", string.Empty);
                }
                return unit;
            }
            set
            {
                unit = value;
                FuncProfilePath.SetValue(section, "Unit", value);
            }
        }

        private static int decimals = 0;
        public static int Decimals
        {
            get
            {
                // Like SelectIndex, this is reread on each get; for example, a stored value of "2"
                // returns 2, and a missing key returns 0.
                decimals = int.Parse(FuncProfilePath.GetValue(section, "Decimals", "0"));
                return decimals;
            }
            set
            {
                decimals = value;
                FuncProfilePath.SetValue(section, "Decimals", value);
            }
        }
    }
}
