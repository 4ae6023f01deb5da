/*
 * Holds the settings profile for a transmitter test task: it fixes where the profile's JSON file
 * lives and supplies default values for the shared task parameters plus two transmitter-specific
 * ones. The static constructor builds the file path once and creates the folder if it is missing,
 * before any instance exists. Each new instance then starts from the same defaults, which callers
 * can overwrite through the properties.
 */
using System.Windows.Forms;

using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 变送器任务配置
    /// </summary>
    public class TransmitterTaskProfile : TaskProfile
    {
        #region 字段

        // 定义获取任务配置文件的路径
        internal static readonly string FILEPATH;

        // 定义电压输出制式类型
        VoltageType _voltageType;
        // 定义是否是第一个 CH1 组
        bool _isFirstCH1Group;

        #endregion

        #region 构造函数

        /// <summary>
        /// Runs once before the type is first used, so FILEPATH is set before anything reads it; if
        /// creating the folder throws, the type fails to initialize.
        /// </summary>
        static TransmitterTaskProfile()
        {
            // 获取文件路径
            FILEPATH = string.Format(@"{0}\task\test\{1}.json", ALVENEX.Core.FilePath.Profiles,
                InstrumentCategory.Transmitter);

            // 如果文件夹不存在，则创建
            if (System.IO.Directory.Exists(string.Format(@"{0}\task\test", ALVENEX.Core.FilePath.Profiles)) == false)
                System.IO.Directory.CreateDirectory(string.Format(@"{0}\task\test", ALVENEX.Core.FilePath.Profiles));
        }

        public TransmitterTaskProfile()
        {
            // 单位任务通用参数
            this.Name = @"TT_TEST-000";
            this.Stroke = ProcessMode.Down;
            this.Repeat = 1;
            this.DwellTime = 60;
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
            this.ControllerRefType = 0;

            // 标准表质量控制
            this.ControlOffset = 0.5;
            this.ControlSpeed = 20.0;
            this.StableTime = 60;
            this.Stability = 0.5;

            // 被检变送器稳定性控制
            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;

            // 变送器特有性能
            this.VoltageType = VoltageType.Voltage12;
            // A fresh profile counts as the first CH1 group until a caller clears this flag.
            this.IsFirstCH1Group = true;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 电压输出制式类型
        /// </summary>
        public VoltageType VoltageType
        {
            // Plain backing-field accessors with no validation; any enum value, including an
            // undefined one, is stored as given.
            get { return _voltageType; }
            set { _voltageType = value; }
        }

        /// <summary>
        /// 是否是第一个 CH1 组
        /// </summary>
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }

        #endregion
    }
}
