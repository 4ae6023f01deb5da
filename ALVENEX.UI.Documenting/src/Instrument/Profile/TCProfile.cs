/*
 * Holds the default settings of a thermocouple instrument profile and the path of the JSON file
 * kept for this instrument category. The static constructor builds that path under the profiles
 * folder, naming the file after the TC category. It creates the task\instrument folder if it is
 * missing, so code writing to FILEPATH finds the directory in place. The instance constructor
 * fills the inherited ranges, units, tolerance strings and segment points with one fixed set of
 * values, then sets the thermocouple fields declared below.
 */
using System;
using System.IO;
using ALVENEX.Documenting.Types;
using ALVENEX.Core;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class TCProfile : InstrumentProfile
    {
        /// <summary>
        /// Assigned once by the static constructor, which runs before any TCProfile member is first
        /// used.
        /// </summary>
        internal static readonly string FILEPATH;
        static TCProfile()
        {
            // The path is joined with literal backslashes, so it is always in Windows form.
            FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", ALVENEX.Core.FilePath.Profiles, InstrumentCategory.TC);
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", ALVENEX.Core.FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", ALVENEX.Core.FilePath.Profiles));
        }
        public TCProfile()
        {
            this.Name = "TC-000";
            this.InputLRV = 0;
            this.InputURV = 100;
            this.InputDigits = 6;
            this.InputUnitId = 1001;
            this.OutputLRV = 0;
            this.OutputURV = 100;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;
            this.TransferFunctionCode = 0;
            this.Accuracy = "0.1";
            // The two segment points match the 0 to 100 input and output ranges set above, so
            // together they cover the whole span.
            this.SegmentPoints = new double[] { 0, 100 };
            this.ToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            this.DisplayToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };

            this.ErrorID = Guid.Empty;

            this.TCType = TCType._S_1000;
            // A new profile starts with the internal cold-junction compensation, so FixedCJC is zero
            // until a fixed mode is chosen.
            this.CJCType = CJCType.Auto;
            this.FixedCJC = 0;
            // The thermocouple type, compensation and resolution fields are stored in plain
            // backing fields with no checks, so any value set later is kept as given.
            this.Resolution = 0.1;
        }

        #region Properties


        /// <summary>
        /// 获取或设置热电偶类型
        /// </summary>
        public TCType TCType
        {
            get { return _tCType; }
            set { _tCType = value; }
        }
        private TCType _tCType;

        /// <summary>
        /// 获取或设置冷端补偿方式
        /// </summary>
        public CJCType CJCType
        {
            get { return _cJCType; }
            set { _cJCType = value; }
        }
        private CJCType _cJCType;

        /// <summary>
        /// 获取或设置固定冷端温度值
        /// </summary>
        public double FixedCJC
        {
            get { return _fixedCJC; }
            set { _fixedCJC = value; }
        }
        private double _fixedCJC;

        public Guid ErrorID
        {
            get { return _errorID; }
            set { _errorID = value; }
        }
        private Guid _errorID;

        /// <summary>
        /// 获取或设置分辨率。
        /// </summary>
        public double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
        private double _resolution;

        #endregion

    }

}
