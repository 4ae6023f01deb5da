/*
 * Builds the default profile for the bimetallic thermometer category. The constructor fills the
 * inherited InstrumentProfile range, unit, digits and tolerance values with fixed starting
 * numbers. It then sets this type's scale interval, contact count and two contact setpoints, each
 * with a lower and upper bound. The static constructor makes sure the shared instrument folder
 * exists, and FILEPATH names this category's JSON file in that folder. The added properties are
 * plain stored values with no checks between them.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 双金属温度计配置
    /// </summary>
    public class BimetallicThermometerProfile : InstrumentProfile
    {
        //默认拥有接点数量
        private int _contactCount = 0;
        /// <summary>
        /// One JSON file per category, named after InstrumentCategory.Bimetal.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Bimetal.ToString());
        /// <summary>
        /// Runs once per type, before the first instance is created or a static member such as
        /// FILEPATH is read, so the folder exists before the file path is used. CreateDirectory
        /// also creates any missing parent folders.
        /// </summary>
        static BimetallicThermometerProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        #region Constructor
        /// <summary>
        /// Every new profile starts from these defaults. SegmentPoints is left null here, while the
        /// thermistor and temperature controller defaults set it to the range ends.
        /// </summary>
        public BimetallicThermometerProfile()
        {
            //基本
            Name = "BT-000";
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
            SegmentPoints = null;
            ToleranceStrs = new string[] { "± 1.0%*FS °C" };
            DisplayToleranceStrs = new string[] { "± 1.0%*FS °C" };
            ScaleInterval = 1;
            // ContactCount starts at 0, yet the contact values below are still filled. Nothing in
            // this class ties the count to which setpoints apply.
            ContactCount = 0;
            // Each default setpoint sits inside its own bounds, 50 within 40..60 and 80 within
            // 70..90, so the two windows do not overlap. Nothing enforces that when the values are
            // changed.
            FirstContact = 50;
            SecondContact = 80;
            FirstContactLower = 40;
            FirstContactUpper = 60;
            SecondContactLower = 70;
            SecondContactUpper = 90;
        }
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
        /// These fields are 0 until the constructor assigns them; only _contactCount, declared
        /// above, has its own initializer.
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
