/*
 * Builds the default profile for the temperature controller category. Its added properties match
 * the bimetallic thermometer profile: scale interval, contact count and two contact setpoints,
 * each with lower and upper bounds. It differs in its defaults: SegmentPoints holds the range
 * ends, and the tolerance is a fixed ±1 °C rather than a percentage of full scale. The static
 * constructor makes sure the instrument folder exists, and FILEPATH names this category's JSON
 * file in it. All added properties are plain stored values with no checks.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 温度控制器配置
    /// </summary>
    public class TemperatureControllerProfile : InstrumentProfile
    {
        //默认拥有接点数量
        private int _contactCount = 0;
        /// <summary>
        /// One JSON file per category, named after InstrumentCategory.TemController.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.TemController.ToString());
        /// <summary>
        /// Runs once before the first use of the type, so the instrument folder exists before
        /// FILEPATH is read or written. CreateDirectory also creates missing parent folders.
        /// </summary>
        static TemperatureControllerProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        #region Constructor
        /// <summary>
        /// Defaults for every new controller profile: input and output both span 0 to 100 with 6
        /// digits and the same unit id.
        /// </summary>
        public TemperatureControllerProfile()
        {
            //基本
            Name = "TIC-000";
            InputLRV = 0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 0;
            OutputURV = 100;
            OutputDigits = 6;
            OutputUnitId = 1001;
            TransferFunctionCode = 0;
            Accuracy = "1.0";
            // The two segment points equal InputLRV and InputURV (0 and 100), so one segment
            // covers the whole range.
            SegmentPoints = new double[] { 0, 100 };
            ToleranceStrs = new string[] { "± 1 °C" };
            DisplayToleranceStrs = new string[] { "± 1 °C" };
            ScaleInterval = 1;
            // With ContactCount at 0, the contact values below are still filled. Nothing in this
            // class links the count to the setpoints.
            ContactCount = 0;
            // Each default setpoint lies inside its own window, 50 in 40..60 and 80 in 70..90.
            // These windows do not overlap, but later assignments are not checked.
            FirstContact = 50;
            SecondContact = 80;
            FirstContactLower = 40;
            FirstContactUpper = 60;
            SecondContactLower = 70;
            SecondContactUpper = 90;
        }
        #endregion

        #region Method

        #endregion
        #region Property

        /// <summary>
        /// 分度值
        /// </summary>
        public double ScaleInterval
        {
            get => _scaleInterval;
            set => _scaleInterval = value;
        }

        /// <summary>
        /// 接点数量
        /// </summary>
        public int ContactCount
        {
            get => _contactCount;
            set => _contactCount = value;
        }

        /// <summary>
        /// 第一设定温度
        /// </summary>
        public double FirstContact
        {
            get => _firstContact;
            set => _firstContact = value;
        }

        /// <summary>
        /// 第二设定温度
        /// </summary>
        public double SecondContact
        {
            get => _secondContact;
            set => _secondContact = value;
        }


        /// <summary>
        /// 第一设定点下限
        /// </summary>
        public double FirstContactLower
        {
            get => _firstContactLower;
            set => _firstContactLower = value;
        }

        /// <summary>
        /// 第一设定点上限
        /// </summary>
        public double FirstContactUpper
        {
            get => _firstContactUpper;
            set => _firstContactUpper = value;
        }

        /// <summary>
        /// 第二设定点下限
        /// </summary>
        public double SecondContactLower
        {
            get => _secondContactLower;
            set => _secondContactLower = value;
        }

        /// <summary>
        /// 第二设定点上限
        /// </summary>
        public double SecondContactUpper
        {
            get => _secondContactUpper;
            set => _secondContactUpper = value;
        }
        #endregion

        #region Fields
        /// <summary>
        /// These fields are 0 until the constructor assigns them; _contactCount has its own
        /// initializer above.
        /// </summary>
        private double _scaleInterval;
        private double _firstContact;
        private double _secondContact;
        private double _firstContactLower;
        private double _firstContactUpper;
        private double _secondContactLower;
        private double _secondContactUpper;

        #endregion
    }
}
