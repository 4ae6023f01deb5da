using ALVENEX.Core;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Settings;
using ALVENEX.Diagnosis.Log;
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.Diagnosis
{
    /// <summary>
    /// The self-test logs and the options the diagnosis items report with: LogOption only logs a
    /// fault, ProptOption and DiagnosisOption also list it in the diagnosis centre. Every fault goes
    /// to the user log and to the factory log; the backup written last is kept in
    /// SystemSettings.NotificationRollBackupIndex, where the log views look for it.
    /// </summary>
    public static class SelfTestManager
    {
        private const int LogFileNum = 5;
        private const long LogFileSize = 100 * 1024;

        public static readonly string LogDirectoryPath = FilePath.Profiles + @"\DiagnosisDatas\Log";
        public static readonly string FactoryLogDirectoryPath = FilePath.Profiles + @"\DiagnosisDatas\FactoryLog";

        private static readonly DiagnosisLogger _logger = CreateLogger(LogDirectoryPath);
        public static readonly DiagnosisLogger _factoryLogger = CreateLogger(FactoryLogDirectoryPath);

        public static readonly TExceptionOption LogOption = new TExceptionOption(false, _logger, _factoryLogger);
        public static readonly TExceptionOption ProptOption = new TExceptionOption(true, _logger, _factoryLogger);
        public static readonly TExceptionOption DiagnosisOption = new TExceptionOption(true, _logger, _factoryLogger);

        private static DiagnosisLogger CreateLogger(string directory)
        {
            DiagnosisLogger logger = DiagnosisLogManager.GetLogger(directory, LogFileNum, LogFileSize, true);
            logger.BackupIndex = SystemSettings.NotificationRollBackupIndex;
            logger.OnBackup = delegate(int index) { SystemSettings.NotificationRollBackupIndex = index; };
            return logger;
        }

        /// <summary>
        /// The main board's supply voltages as read now from the ADC: 24 V on channel 1, 5 V on
        /// channel 3, 3.3 V on channel 0 and 12 V on channel 2.
        /// </summary>
        public static MainBoardLiveData MainboardLiveData
        {
            get
            {
                return new MainBoardLiveData(PlatformHelper.ADCChannel1Voltage, PlatformHelper.ADCChannel3Voltage,
                    PlatformHelper.ADCChannel0Voltage, PlatformHelper.ADCChannel2Voltage);
            }
        }

        /// <summary>
        /// Starts the main board's running checks for the dry block type; the boards' own checks
        /// start with their modules.
        /// </summary>
        public static void InitialRunningDiagnosis(int controllerType)
        {
            MainBoardMapping.ControlType = (DeviceType)controllerType;
        }

        public static void FactoryClearLog()
        {
            _logger.Clear();
            _factoryLogger.Clear();
        }
    }
}
