/*
 * Define the default calibration rules for thermocouple and digital multimeter measurement tasks,
 * both built on TaskProfile. Each class's static constructor works out its own JSON profile path
 * and creates the folder that holds it if the folder is missing. That path sits in the task\test
 * subfolder of the Profiles folder and is named after the class's InstrumentCategory. The instance
 * constructors then fill in the same stroke, repeat, timing and stability defaults, and the
 * digital profile also sets a voltage type.
 */
namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    using ALVENEX.Core;
    using ALVENEX.Documenting.Types;
    using System.IO;
    using ALVENEX.Module.Electric.Enums;

    /// <summary>
    /// 热电偶测量任务的校准规则对象。
    /// </summary>
    public class TCTaskProfile : TaskProfile
    {
        /// <summary>
        /// Backing field for IsFirstCH1Group; a new profile sets it to true in the constructor.
        /// </summary>
        private bool _isFirstCH1Group;
        

        internal static readonly string FILEPATH;

        /// <summary>
        /// Runs once before the type is first used, so the folder exists from then on; only the
        /// folder is created here, not the JSON file itself.
        /// </summary>
        static TCTaskProfile()
        {
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.TC.ToString());
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public TCTaskProfile() 
            : base()
        {
            Name = "TC_TEST-000";
            Stroke = ProcessMode.Up;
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

            IsFirstCH1Group = true;
        }

        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }

    /// <summary>
    /// 数字万用表测量任务的校准规则对象。
    /// </summary>
    public class DigitalTaskProfile : TaskProfile
    {
        private VoltageType _voltageType;
        private bool _isFirstCH1Group;


        internal static readonly string FILEPATH;

        static DigitalTaskProfile()
        {
            // Shares the task\test folder with TCTaskProfile; the two paths differ only in the
            // category name used as the file name.
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.Digital.ToString());
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public DigitalTaskProfile()
            : base()
        {
            Name = "DT_TEST-000";
            Stroke = ProcessMode.Up;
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

            IsFirstCH1Group = true;
            VoltageType = VoltageType.Voltage12;
        }

        public VoltageType VoltageType
        {
            get { return _voltageType; }
            set { _voltageType = value; }
        }
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }
}
