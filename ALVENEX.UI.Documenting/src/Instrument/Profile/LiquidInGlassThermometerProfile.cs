/*
 * Supplies default settings and a save location for a liquid-in-glass thermometer profile. The
 * static constructor makes sure the instrument profile folder exists, and the parameterless
 * constructor then fills every setting with starting values.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 玻璃温度计配置文件
    /// </summary>
    public class LiquidInGlassThermometerProfile : InstrumentProfile
    {
        /// <summary>
        /// Hides the base class path with new rather than overriding it, so code that reads
        /// FILEPATH through InstrumentProfile still gets the base value. The enum member name
        /// becomes the file name.
        /// </summary>
        internal new static readonly string FILEPATH = 
            string.Format("{0}\\task\\instrument\\{1}.json", 
                          FilePath.Profiles,
                          InstrumentCategory.Liquid.ToString());

        private double _scaleInterval;

        /// <summary>
        /// Runs once, before the type is first used. CreateDirectory also builds any missing parent
        /// folders.
        /// </summary>
        static LiquidInGlassThermometerProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }
        
        public LiquidInGlassThermometerProfile() : base()
        {
            Name = "LG-000";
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
            // The two segment points match the 0 to 100 input range set above.
            SegmentPoints = new double[] { 0, 100 };
            ToleranceStrs = new string[] { "± 0.2 °C" };
            DisplayToleranceStrs = new string[] { "± 0.2 °C" };
            ScaleInterval = 1;
        }

        public double ScaleInterval
        {
            get
            {
                return _scaleInterval;
            }
            set
            {
                _scaleInterval = value;
            }
        }
    }
}
