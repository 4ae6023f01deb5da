/*
 * Defines default profiles for two thermometer kinds, each extending InstrumentProfile: a surface
 * thermometer, and a filled-system thermometer that also carries electrical contact setpoints and
 * trip bands. Each class has a static FILEPATH that names a JSON file after its InstrumentCategory
 * value, inside the task\instrument folder under FilePath.Profiles. Each class also has a static
 * constructor that creates that folder if it is missing. The instance constructors fill in
 * starting values, which callers can then overwrite through the public properties.
 */
using ALVENEX.Core;
using System.IO;
using ALVENEX.Documenting.Types;
using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.IO.Log;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class SurfaceThermometerProfile : InstrumentProfile
    {
        /// <summary>
        /// The path is joined with backslashes, so it follows Windows path rules; this initializer
        /// runs before the static constructor body.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Surface.ToString());
        static SurfaceThermometerProfile()
        {
            // The runtime runs this once per type, before the first instance is created or any
            // static member is used, so the folder exists before FILEPATH is read or written.
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public SurfaceThermometerProfile()
        {
            ////初始化属性
            this.Name = "ST-000";  //名称
            this.InputLRV = 0d;  //输入下限量程
            this.InputURV = 100d;  //输入上限量程
            this.InputDigits = 6;  //输入小数位数
            this.InputUnitId = 1001;  //输入单位
            this.OutputLRV = 0d;  //输出下限量程
            this.OutputURV = 100d;  //输出上限量程
            this.OutputDigits = 6;  //输出小数位数
            this.OutputUnitId = 1001;  //输出单位
            this.TransferFunctionCode = 0;  //传递函数代码
            this.Accuracy = "0.1";  //准确度
            // The two points 0 and 100 match the input range ends, bounding one interval, and the
            // one tolerance formula below goes with it.
            this.SegmentPoints = new double[] { 0, 100 };  //分段点
            this.ToleranceStrs = new string[] { "± (0.002*|t|) °C" };  //检定允差公式
            this.DisplayToleranceStrs = new string[] { "± (0.002*|t|) °C" };  //简化允差公式
            this.ScaleInterval = 1;  //坐标轴间隔
        }

        /// <summary>
        /// Axis spacing for this profile, set to 1 by the constructor.
        /// </summary>
        private double _scaleInterval;
        public double ScaleInterval { get { return this._scaleInterval; } set { this._scaleInterval = value; } }
    }


    /// <summary>
    /// 充液式系统温度计
    /// </summary>
    public class FilledSystemThermometerProfile : InstrumentProfile
    {
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Filled.ToString());
        static FilledSystemThermometerProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public FilledSystemThermometerProfile()
        {
            ////初始化属性
            this.Name = "FT-000";  //名称
            this.InputLRV = 0d;  //输入下限量程
            this.InputURV = 100d;  //输入上限量程
            this.InputDigits = 6;  //输入小数位数
            this.InputUnitId = 1001;  //输入单位
            this.OutputLRV = 0d;  //输出下限量程
            this.OutputURV = 100d;  //输出上限量程
            this.OutputDigits = 6;  //输出小数位数
            this.OutputUnitId = 1001;  //输出单位
            this.TransferFunctionCode = 0;  //传递函数代码
            this.Accuracy = "1.0";  //准确度
            // This is null here rather than an array as in the surface profile, so code that reads
            // SegmentPoints must handle null.
            this.SegmentPoints = null;  //分段点
            this.ToleranceStrs = new string[] { "± 1.0%*FS °C" };  //检定允差公式
            this.DisplayToleranceStrs = new string[] { "± 1.0%*FS °C" };  //简化允差公式
            // The contact setpoints and bands below are still filled in even though the count
            // starts at 0.
            this.ContactCount = 0;  //接点数
            this.FirstContact = 50d;  //第一接点
            this.SecondContact = 80d;  //第二接点
            this.ScaleInterval = 1;  //坐标轴间隔
            // Each band brackets its setpoint by 10 on both sides: 40 to 60 around the first
            // contact at 50, and 70 to 90 around the second at 80.
            this.FirstContactLower = 40d;  //第一接点触电下限值
            this.FirstContactUpper = 60d;  //第一接点触电上限值
            this.SecondContactLower = 70d;  //第二接点触电下限值
            this.SecondContactUpper = 90d;  //第二接点触电上限值
        }

        private double _scaleInterval;
        public double ScaleInterval { get { return this._scaleInterval; } set { this._scaleInterval = value; } }

        /// <summary>
        /// The 0 initializer is overwritten by the constructor, which also sets 0.
        /// </summary>
        private int _contactCount = 0;
        public int ContactCount { get { return this._contactCount; } set { this._contactCount = value; } }

        private double _firstContact;
        public double FirstContact { get { return this._firstContact; } set { this._firstContact = value; } }

        private double _secondContact;
        public double SecondContact { get { return this._secondContact; } set { this._secondContact = value; } }

        private double _firstContactLower;
        public double FirstContactLower { get { return this._firstContactLower; } set { this._firstContactLower = value; } }

        private double _firstContactUpper;
        public double FirstContactUpper { get { return this._firstContactUpper; } set { this._firstContactUpper = value; } }

        private double _secondContactLower;
        public double SecondContactLower { get { return this._secondContactLower; } set { this._secondContactLower = value; } }

        private double _secondContactUpper;
        public double SecondContactUpper { get { return this._secondContactUpper; } set { this._secondContactUpper = value; } }
    }
}
