/*
 * Holds the default parameters for a temperature controller test task, built on TaskProfile,
 * together with the JSON file path under the profiles folder where such a profile is kept. The
 * static constructor creates the task\test folder the first time the type is used, so the folder
 * named in FILEPATH exists before any code reads or writes that file.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;


namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 温度控制气测添加任务参数
    /// </summary>
    public class TemperatureControllerTaskProfile : TaskProfile
    {
        /// <summary>
        /// 任务配置文件路径
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.TemController.ToString());
        /// <summary>
        /// Backing field for IsFirstContactCH1Group; the constructor sets it to true.
        /// </summary>
        private bool _isFirstContactCH1Group;


        static TemperatureControllerTaskProfile()
        {
            //检查配置文件目录是否存在，不存在，创建之
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        /// <summary>
        /// A newly created profile starts with these values until the user changes them: one
        /// up-down run, a single reading per point, no gap between readings, and matching stability
        /// settings for the controller and the device.
        /// </summary>
        public TemperatureControllerTaskProfile()
        {
            Name = "TIC_TEST-000";
            Stroke = ProcessMode.UpDown;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5;
            ControlSpeed = 20;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
            IsFirstContactCH1Group = true;
        }

        /// <summary>
        /// 第一个近程开关组所在的通道--压力/差压端口对应开关量所在的通道
        /// </summary>
        public bool IsFirstContactCH1Group
        {
            get
            {
                return _isFirstContactCH1Group;
            }
            set
            {
                _isFirstContactCH1Group = value;
            }
        }

    }
}
