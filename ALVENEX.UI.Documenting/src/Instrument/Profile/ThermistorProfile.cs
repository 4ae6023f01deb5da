/*
 * Builds the default profile for the thermistor category. The constructor fills the inherited
 * InstrumentProfile range, unit, digits, segment points and tolerance. It then sets the thermistor
 * type, three numeric parameters, the wiring and the resolution. The static constructor makes sure
 * the shared instrument folder exists, and FILEPATH names this category's JSON file there. The
 * added properties are plain stored values; nothing here recomputes the parameters when
 * ThermistorType changes.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 热电阻配置
    /// </summary>
    public class ThermistorProfile : InstrumentProfile
    {
        /// <summary>
        /// One JSON file per category, named after InstrumentCategory.Thermister; renaming the enum
        /// value loses files saved earlier.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Thermister.ToString());
        /// <summary>
        /// Runs once before the first use of the type, so the folder exists before FILEPATH is
        /// used.
        /// </summary>
        static ThermistorProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        #region Constructor
        public ThermistorProfile()
        {
            //基本
            Name = "TM-000";
            InputLRV = 0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 0;
            OutputURV = 100;
            OutputDigits = 6;
            OutputUnitId = 1001;
            TransferFunctionCode = 0;
            Accuracy = "0.1";
            SegmentPoints = new double[] { 0, 100 };
            // The tolerance grows with |t|. For example, at t = 100 it is 0.1 + 0.002 × 100 = 0.3
            // °C, and at t = 0 it is 0.1 °C.
            ToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            DisplayToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };

            // Param1 to Param3 get fixed numbers no matter which ThermistorType is chosen.
            // Changing the type later leaves them as they are.
            ThermistorType = ThermistorType.PT100;
            Param1 = 2252;
            Param2 = 25;
            Param3 = 3891;
            WiredType = Wire.Three;
            Resolution = 0.1;
        }
        #endregion

        #region Method

        #endregion
        #region Property
        /// <summary>
        /// 热电阻类型
        /// </summary>
        public ThermistorType ThermistorType
        {
            get => _thermistorType;
            set => _thermistorType = value;
        }

        /// <summary>
        /// 热电阻参数1
        /// </summary>
        public double Param1
        {
            get => _param1;
            set => _param1 = value;
        }

        /// <summary>
        /// 热电阻参数2
        /// </summary>
        public double Param2
        {
            get => _param2;
            set => _param2 = value;
        }

        /// <summary>
        /// 热电阻参数3
        /// </summary>
        public double Param3
        {
            get => _param3;
            set => _param3 = value;
        }

        /// <summary>
        /// Stores a Wire value, which defaults to Wire.Three in the constructor.
        /// </summary>
        public Wire WiredType
        {
            get => _wiredType;
            set => _wiredType = value;
        }

        /// <summary>
        /// 重复性
        /// </summary>
        public double Resolution
        {
            get => _resolution;
            set => _resolution = value;
        }
        #endregion

        #region Fields
        /// <summary>
        /// These fields hold type defaults until the constructor assigns them.
        /// </summary>
        private ThermistorType _thermistorType;
        private double _param1;
        private double _param2;
        private double _param3;

        private Wire _wiredType;
        private double _resolution;
        #endregion
    }
}
