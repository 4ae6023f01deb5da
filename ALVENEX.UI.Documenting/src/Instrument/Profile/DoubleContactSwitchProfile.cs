/*
 * Builds the default profile for a double contact switch. The constructor first fills the
 * inherited InstrumentProfile range, unit, digits and tolerance values. It then fills two parallel
 * groups of switch settings: one for the first contact, and one with a Second prefix for the
 * other. The second group also carries its own input range, digits, unit and resolution, kept
 * apart from the inherited input values. The static constructor makes sure the shared instrument
 * folder exists, and FILEPATH names this category's JSON file there. Every added property is a
 * plain stored value with no checks or links between values.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 双接点开关配置
    /// </summary>
    public class DoubleContactSwitchProfile : InstrumentProfile
    {
        /// <summary>
        /// One JSON file per instrument category, named after the enum value, so renaming
        /// InstrumentCategory.DoubleContactSwitch orphans any file already saved under the old
        /// name.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.DoubleContactSwitch.ToString());
        /// <summary>
        /// Runs once, before the first use of this type, so the instrument folder exists before
        /// FILEPATH is used. The other profile types make the same check, and whichever type is
        /// used first creates the folder.
        /// </summary>
        static DoubleContactSwitchProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        #region Constructor
        /// <summary>
        /// Defaults for a new profile: the input spans 0 to 200, the output spans 1 to 100, and
        /// SegmentPoints stays null.
        /// </summary>
        public DoubleContactSwitchProfile()
        {
            //基本
            Name = "CSW-000";
            InputLRV = 0;
            InputURV = 200;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 1;
            OutputURV = 100;
            OutputDigits = 6;
            OutputUnitId = 1001;
            TransferFunctionCode = 0;
            Accuracy = "0.1";
            SegmentPoints = null;
            ToleranceStrs = new string[] { "± 0.1%*FS °C" };
            DisplayToleranceStrs = new string[] { "± 0.1%*FS °C" };

            //接点开关
            SwitchType = SwitchType.Reset;
            // First contact defaults: point 50 with error 3, inside the 45..60 setpoint window,
            // dead band 0..1, and resolution 0.1.
            FirstContactPoint = 50;
            SetpointError = 3;
            DeadBandMin = 0;
            DeadBandMax = 1;
            SetpointLower = 45;
            SetpointUpper = 60;
            SwitchCatgory = SwitchCategory.Switch;
            Resolution = 0.1;

            //第二接点
            SecondSwitchType = SwitchType.Reset;
            // Second contact defaults: point 65 with error 4, inside the 60..75 window, dead band
            // 0..2. This window meets the first contact's 45..60 window at 60, and nothing here
            // keeps the two windows ordered or apart.
            SecondSetpoint = 65;
            SecondSetpointError = 4;
            SecondDeadBandMin = 0;
            SecondDeadBandMax = 2;
            SecondSetpointLower = 60;
            SecondSetpointUpper = 75;
            SecondSwitchCatgory = SwitchCategory.Switch;
            // The second contact has its own input range, 10 to 200, stored apart from the
            // inherited InputLRV and InputURV (0 to 200).
            SecondInputLRV = 10;
            SecondInputURV = 200;
            SecondInputDigits = 6;
            SecondInputUnitId = 1001;
            SecondResolution = 0.1;
        }
        #endregion

        #region Method

        #endregion
        #region Property

        /// <summary>
        /// 类型: 复位/报警/高位跳变/低位跳变
        /// </summary>
        public SwitchType SwitchType
        {
            get => _switchType;
            set => _switchType = value;
        }
        /// <summary>
        /// 发生点
        /// </summary>
        public double FirstContactPoint
        {
            get => _firstContactPoint;
            set => _firstContactPoint = value;
        }

        /// <summary>
        /// 误差
        /// </summary>
        public double SetpointError
        {
            get => _setpointError;
            set => _setpointError = value;
        }

        /// <summary>
        /// 报警设定点下限
        /// </summary>
        public double SetpointLower
        {
            get => _setpointLower;
            set => _setpointLower = value;
        }

        /// <summary>
        /// 报警设定点上限
        /// </summary>
        public double SetpointUpper
        {
            get => _setpointUpper;
            set => _setpointUpper = value;
        }

        /// <summary>
        /// 报警回差上限
        /// </summary>
        public double DeadBandMax
        {
            // The maximum and minimum are set separately. Keeping DeadBandMin at or below
            // DeadBandMax is left to whoever assigns them; the defaults are 0 and 1.
            get => _deadBandMax;
            set => _deadBandMax = value;
        }

        /// <summary>
        /// 报警回差下限
        /// </summary>
        public double DeadBandMin
        {
            get => _deadBandMin;
            set => _deadBandMin = value;
        }

        /// <summary>
        /// 类别：微动开关/接近开关/液位开关/真空开关/压差开关
        /// </summary>
        public SwitchCategory SwitchCatgory
        {
            get => _switchCatgory;
            set => _switchCatgory = value;
        }

        /// <summary>
        /// 重复性
        /// </summary>
        public double Resolution
        {
            get => _resolution;
            set => _resolution = value;
        }

        /// <summary>
        /// 类型: 报警/高位跳变/低位跳变/复位
        /// </summary>
        public SwitchType SecondSwitchType
        {
            get => _secondSwitchType;
            set => _secondSwitchType = value;
        }

        /// <summary>
        /// 发生点
        /// </summary>
        public double SecondSetpoint
        {
            get => _secondSetpoint;
            set => _secondSetpoint = value;
        }

        /// <summary>
        /// 误差
        /// </summary>
        public double SecondSetpointError
        {
            get => _secondSetpointError;
            set => _secondSetpointError = value;
        }

        /// <summary>
        /// 报警设定点下限
        /// </summary>
        public double SecondSetpointLower
        {
            get => _secondSetpointLower;
            set => _secondSetpointLower = value;
        }

        /// <summary>
        /// 报警设定点上限
        /// </summary>
        public double SecondSetpointUpper
        {
            get => _secondSetpointUpper;
            set => _secondSetpointUpper = value;
        }

        /// <summary>
        /// 报警回差上限
        /// </summary>
        public double SecondDeadBandMax
        {
            get => _secondDeadBandMax;
            set => _secondDeadBandMax = value;
        }

        /// <summary>
        /// 报警回差下限
        /// </summary>
        public double SecondDeadBandMin
        {
            // Same rule as the first contact: the minimum and maximum are independent values, 0
            // and 2 by default.
            get => _secondDeadBandMin;
            set => _secondDeadBandMin = value;
        }

        /// <summary>
        /// 类别：微动开关/接近开关/液位开关/真空开关/压差开关
        /// </summary>
        public SwitchCategory SecondSwitchCatgory
        {
            get => _secondSwitchCatgory;
            set => _secondSwitchCatgory = value;
        }

        /// <summary>
        /// 下限量程值
        /// </summary>
        public double SecondInputLRV
        {
            // With SecondInputURV this gives the second contact a default span of 190 (200 − 10),
            // compared with 200 for the inherited input range.
            get => _secondInputLRV;
            set => _secondInputLRV = value;
        }

        /// <summary>
        /// 上限量程值
        /// </summary>
        public double SecondInputURV
        {
            get => _secondInputURV;
            set => _secondInputURV = value;
        }

        /// <summary>
        /// 小数位数
        /// </summary>
        public int SecondInputDigits
        {
            get => _secondInputDigits;
            set => _secondInputDigits = value;
        }

        /// <summary>
        /// 单位ID
        /// </summary>
        public int SecondInputUnitId
        {
            get => _secondInputUnitId;
            set => _secondInputUnitId = value;
        }

        /// <summary>
        /// 重复性
        /// </summary>
        public double SecondResolution
        {
            get => _secondResolution;
            set => _secondResolution = value;
        }
        #endregion

        #region Fields

        /// <summary>
        /// The fields follow the properties in two groups, first contact then second. Each starts
        /// at its type default (0, or the enum's zero value) until the constructor overwrites it.
        /// </summary>
        private SwitchType _switchType;
        private double _firstContactPoint;
        private double _setpointError;
        private double _setpointLower;
        private double _setpointUpper;
        private double _deadBandMax;
        private double _deadBandMin;

        private SwitchCategory _switchCatgory;

        private double _resolution;

        /// <summary>
        /// Second-contact group, which also holds the separate input range, digits, unit and
        /// resolution.
        /// </summary>
        private SwitchType _secondSwitchType;
        private double _secondSetpoint;
        private double _secondSetpointError;
        private double _secondSetpointLower;
        private double _secondSetpointUpper;
        private double _secondDeadBandMax;
        private double _secondDeadBandMin;

        private SwitchCategory _secondSwitchCatgory;

        private double _secondInputLRV;

        private double _secondInputURV;

        private int _secondInputDigits;

        private int _secondInputUnitId;

        private double _secondResolution;

        #endregion
    }
}
