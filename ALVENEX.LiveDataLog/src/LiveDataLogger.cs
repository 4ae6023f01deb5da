/*
 * Writes a row of controller and diagnosis readings to a CSV file about every five seconds,
 * leaving file names, rotation and pruning to LiveDataLogFileManager. Initialize must be called
 * first: it stamps StartLogTime and prepares the log directory, and only if that succeeds does it
 * open the writer and start a background thread running OnRunning. OnRunning samples the values
 * and hands them to Log. Log reopens the writer when the tracked size passes the limit or the day
 * changes, writes the header into an empty file, and prefixes each row with the time. Writer,
 * FileSize and the thread reference are static state shared by these methods, and Uninitialize
 * closes the writer and aborts the thread.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using ALVENEX.Module.Controller;
using SelreFen.OS;

namespace ALVENEX.LiveDataLog
{
    public class LiveDataLogger
    {
        /// <summary>
        /// Null means logging is off and Log does nothing. It is set by InitializeWriter and
        /// cleared when that method fails or when Uninitialize runs.
        /// </summary>
        private static System.IO.StreamWriter _Writer;
        public static System.IO.StreamWriter Writer
        {
            get { return _Writer; }
            set { _Writer = value; }
        }

        /// <summary>
        /// 当前文件的实时大小（保持到偏离实际数值在1KB以内）
        /// </summary>
        private static long _FileSize;
        /// <summary>
        /// Starts at the real file length when the writer opens, then grows by each row's character
        /// count. Newline characters and the header are not added, so the real file is slightly
        /// larger than this value.
        /// </summary>
        private static long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        /// <summary>
        /// StartLogTime is set before the file manager runs, which gives Log its reference date for
        /// detecting a day change. When the directory cannot be prepared, the writer stays null and
        /// no thread starts, so Log calls are ignored.
        /// </summary>
        public static void Initialize(string logDirectoryPath)
        {
            LiveDataLogFileManager.StartLogTime = DateTime.Now;
            LiveDataLogFileManager.Initialize(logDirectoryPath);
            if (LiveDataLogFileManager.Initialized)
            {
                InitializeWriter();
                StartDaemon();
            }
            else
                Writer = null;
        }

        /// <summary>
        /// Closes any open writer before asking GetCurrentWriter for today's file, which may rotate
        /// the current one. AutoFlush sends each WriteLine to the file at once. FileSize is read
        /// from disk, so a fresh file gives 0, which makes Log write the header. On any exception
        /// the writer becomes null, and Log stops writing until Initialize runs again or Writer is
        /// set.
        /// </summary>
        private static void InitializeWriter()
        {
            try
            {
                if (Writer != null)
                {
                    Writer.Close();
                    Writer = null;
                }
                string fileNameWithPath;
                Writer = LiveDataLogFileManager.GetCurrentWriter(DateTime.Now, out fileNameWithPath);
                Writer.AutoFlush = true;

                FileInfo fileEntity = new FileInfo(fileNameWithPath);
                FileSize = fileEntity.Length;
            }
            catch
            {
                Writer = null;
                FileSize = 0;
            }
        }

        /// <summary>
        /// Closes the file and then aborts the sampling thread. StopDaemon clears the thread
        /// reference, so a later Initialize can start a new thread.
        /// </summary>
        public static void Uninitialize()
        {
            if (Writer != null)
            {
                Writer.Close();
                Writer = null;
            }

            StopDaemon();
        }

        /// <summary>
        /// Reference to the sampling thread, null when none is running; StartDaemon checks it to
        /// avoid starting a second thread.
        /// </summary>
        static Thread tRunning = null;

        private static void StartDaemon()
        {
            if (tRunning == null)
            {
                tRunning = new Thread(OnRunning);
                // A background thread does not keep the process alive once the foreground threads
                // end.
                tRunning.IsBackground = true;
                tRunning.Start();
            }
        }

        private static void StopDaemon()
        {
            try
            {
                if (tRunning != null)
                {
                    // Abort ends the endless loop, and Join waits at most 100 ms for it.
                    // Exceptions from either call are ignored, and the reference is cleared in
                    // finally regardless.
                    tRunning.Abort();
                    tRunning.Join(100);
                }
            }
            catch
            {
            }
            finally
            {
                tRunning = null;
            }
        }

        /// <summary>
        /// Loops until aborted. Each pass formats every value with a trailing comma and passes the
        /// whole string to Log as a single argument.
        /// </summary>
        private static void OnRunning()
        {
            const int LOG_INTERVAL_MS = 5000;
            Controller controller = Controller.Entity;
            while (true)
            {
                try
                {
                    int nStartTicks = Native.GetTickCount();

                    StringBuilder temperature = new StringBuilder();
                    var ld = controller.Livedata;
                    // Field order must match the header in Log, where Time comes first and
                    // ControlReference pairs with MeasureConfig. Adding or moving a value here
                    // needs the same change there.
                    temperature.AppendFormat("{0},", ld.MeasureConfig);
                    temperature.AppendFormat("{0},", ld.Status);
                    temperature.AppendFormat("{0:f2},", Controller.Entity.TargetValueCelsius);
                    temperature.AppendFormat("{0:f3},", ld.ExtRefTemperature);
                    temperature.AppendFormat("{0:f3},", ld.IntRefTemperature);
                    temperature.AppendFormat("{0:f3},", ld.CurrentTemperatureRaw);
                    temperature.AppendFormat("{0},", Controller.Entity.IsStabled);
                    temperature.AppendFormat("{0:f3},", ld.TargetSlewRate);
                    temperature.AppendFormat("{0:f3},", ld.CurrentSlewRate);
                    temperature.AppendFormat("{0:f3},", ld.BoardTargetTemperature);
                    temperature.AppendFormat("{0:f3},", ld.BoardCurrentTemperatureRaw);
                    temperature.AppendFormat("{0:f3},", ld.EnvironmentTemperature);
                    temperature.AppendFormat("{0:f3},", ld.KcoupleTemperature);
                    temperature.AppendFormat("{0:f2},", ld.BlenderTargetSpeed);
                    temperature.AppendFormat("{0:f2},", ld.BlenderCurrentSpeed);
                    temperature.AppendFormat("{0:f2},", ld.BlenderCoolingFanSpeed);
                    temperature.AppendFormat("{0:f2},", ld.BlenderCurrent);
                    temperature.AppendFormat("{0:f2},", ld.BlenderValveValue);
                    temperature.AppendFormat("{0:f3},", ld.ExtHeatingPwm);
                    temperature.AppendFormat("{0:f2},", ld.IntHeatingPwm);
                    temperature.AppendFormat("{0:f2},", ld.AcVoltage);
                    temperature.AppendFormat("{0:f2},", ld.AcFrequency);
                    temperature.AppendFormat("{0:f2},", ld.AcCurrent);
                    temperature.AppendFormat("{0:f2},", ld.DcVoltage);
                    temperature.AppendFormat("{0:f2},", ld.DcCurrent);
                    temperature.AppendFormat("{0:f2},", ld.NetPower);
                    temperature.AppendFormat("{0:f2},", ld.CompressorTargetFrequency);
                    temperature.AppendFormat("{0:f2},", ld.CompressorCurrentFrequency);
                    temperature.AppendFormat("{0:f2},", ld.CompressorOutTemperature);
                    temperature.AppendFormat("{0:f2},", ld.CompressorInTemperature);
                    temperature.AppendFormat("{0:f2},", ld.CompressorBodyTemperature);
                    temperature.AppendFormat("{0:f2},", ld.CompressorCurrent);
                    temperature.AppendFormat("{0:f2},", ld.CompressorErrorState);
                    temperature.AppendFormat("{0:f2},", ld.MainFanTargetSpeed);
                    temperature.AppendFormat("{0:f2},", ld.MainFanSpeed);
                    temperature.AppendFormat("{0:f2},", ld.BlowerTargetSpeedPwm);
                    temperature.AppendFormat("{0:f2},", ld.BlowerSpeed);
                    temperature.AppendFormat(ld.IsCompressorHeatingElementNormal.ToString() + ",");
                    temperature.AppendFormat("{0:f2},", ld.HeatingPieceTarget);
                    temperature.AppendFormat("{0:f2},", ld.HeatingPiecePwm);

                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.VoltageFor12V);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.VoltageFor5V);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.VoltageForOverTemp);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.NTCBoardTemperature);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.VoltageForD3_3);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.MCUTemperature);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.TopFanPwm);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.CompressorStatus);
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.RitioResistanceValue);

                    // The format item receives an already-built string, so these columns show the
                    // byte arrays as hyphen-separated uppercase hex pairs such as 0A-1F.
                    temperature.AppendFormat("{0:f2},", System.BitConverter.ToString(LiveData.DiagnosisData.ACHeatingErrorStatus));
                    temperature.AppendFormat("{0:f2},", System.BitConverter.ToString(LiveData.DiagnosisData.BlederDriverErrorStatus));
                    temperature.AppendFormat("{0:f2},", System.BitConverter.ToString(LiveData.DiagnosisData.BlederControllerErrorStatus));
                    temperature.AppendFormat("{0:f2},", System.BitConverter.ToString(LiveData.DiagnosisData.Compressor_DC_CurrentErrorStatus));

                    // Status values are written as lowercase hex with at least two digits.
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.AD7193CommunacationErrorStatus.ToString("x2"));
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.FOCCommunacationErrorStatus.ToString("x2"));
                    temperature.AppendFormat("{0:f2},", LiveData.DiagnosisData.StorageCommunacationErrorStatus.ToString("x2"));
                    // The single byte is wrapped in an array so it is formatted like the error
                    // arrays above, as two uppercase hex digits.
                    temperature.AppendFormat("{0:f2},", System.BitConverter.ToString(new byte[] { LiveData.DiagnosisData.DriverSeriousError }));
                    temperature.AppendFormat("{0:f3},", LiveData.DiagnosisData.ConstantCurrent);
                    temperature.AppendFormat("{0},", ld.IsCompressorAvailable);
                    temperature.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.StabilityToleranceCelsius);
                    temperature.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.StabilizationDwellMinutes);
                    temperature.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.TargetToleranceCelsius);
                    // Every value ends with a comma, so the row ends with one too, matching the
                    // trailing comma of the header.
                    Log(temperature.ToString());

                    // The time spent sampling and writing is subtracted, so the start of each pass
                    // stays on a five-second grid.
                    int nElaspedTicks = Native.GetTickCount() - nStartTicks;

                    int nWaitTimeMS = LOG_INTERVAL_MS - nElaspedTicks;

                    // If a pass took longer than the interval, the wait is pushed to the next
                    // interval boundary. Example: 12000 elapsed gives -7000, a multiple of 1 and a
                    // wait of 3000, so the next pass starts 15000 after this one began.
                    if (nWaitTimeMS < 0)
                    {
                        int nLogIntervalMultiple = -nWaitTimeMS / LOG_INTERVAL_MS;
                        nWaitTimeMS += (nLogIntervalMultiple + 1) * LOG_INTERVAL_MS;
                    }

                    Thread.Sleep(nWaitTimeMS);
                }
                catch
                {
                    // Any exception in a pass, including a failed write, pauses sampling for three
                    // minutes before the loop retries.
                    Thread.Sleep(180000);
                }
            }
        }

        /// <summary>
        /// Log内容要保证在trace.log下要能显示的下.（不换行）
        /// </summary>
        /// <param name="values"></param>
        public static void Log(params string[] values)
        {
            // Nothing is written while Writer is null.
            if (Writer != null)
            {
                // Once the estimate passes the limit, the real file is larger as well, so
                // GetCurrentWriter treats it as full and rotates to a fresh file.
                if (FileSize > LiveDataLogFileManager.MAX_FILE_SIZE_BYTES)
                {
                    InitializeWriter();
                }
                // Only the date part is compared. After midnight the new date gives a new file
                // name that does not exist yet, so a fresh file with a header is started.
                if (!LiveDataLogFileManager.StartLogTime.Date.Equals(DateTime.Now.Date))
                {
                    LiveDataLogFileManager.StartLogTime = DateTime.Now;
                    InitializeWriter();
                }

                // A size of 0 means a new empty file. A file reopened for appending keeps its
                // nonzero length, so it gets no second header.
                if (FileSize == 0)
                {
                    StringBuilder title = new StringBuilder();
                    title.Append("Time,"); //1
                    title.Append("ControlReference,");
                    title.Append("ControlStatus,");
                    title.Append("TargetTemperature,");
                    title.Append("ExtRef,");
                    title.Append("IntRef,");
                    title.Append("IntRefRaw,");
                    title.Append("IsStable,");
                    title.Append("TargetSlewRate,");
                    title.Append("CurrentSlewRate,");
                    title.Append("HeatBoardTargetTemperature,");
                    title.Append("HeatBoardTemprature,");
                    title.Append("EnvironmentTemperature,");
                    title.Append("KCoupleTemprature,");
                    title.Append("BlenderTargetPwm,");
                    title.Append("BlenderRate,");
                    title.Append("BlenderCoolingFanRate,");
                    title.Append("BlenderCurrent,");
                    title.Append("BlenderLimitValue,");
                    title.Append("ExtHeatPwm,");
                    title.Append("IntHeatPwm,");
                    title.Append("AcVoltage,");
                    title.Append("AcFrequency,");
                    title.Append("AcCurrent,");
                    title.Append("DcVoltage,");
                    title.Append("DcCurrent,");
                    title.Append("NetPower,");
                    title.Append("CompressorTargetPwm,");
                    title.Append("CompressorCurrentPwm,");
                    title.Append("CompressorOutTemperature,");
                    title.Append("CompressorInTemperature,");
                    title.Append("CompressorBodyTemperature,");
                    title.Append("CompressorCurrent,");
                    title.Append("CompressorErrorStatus,");
                    title.Append("MainFanTargetPwm,");
                    title.Append("MainFanRate,");
                    title.Append("BlowerTargetPwm,");
                    title.Append("BlowerRate,");
                    title.Append("IsHeatingPieceNormal,");
                    title.Append("HeatingPieceTarget,");
                    title.Append("HeatingPiecePw,");
                    title.Append("12V_Voltage,");
                    title.Append("5V_Voltage,");
                    title.Append("OverTemp_Voltage,");
                    title.Append("NTCBoard_Temperature,");
                    title.Append("D3_3Voltage,");
                    title.Append("MCUTemperature,");
                    title.Append("TopFanPwm,");
                    title.Append("CompressorRunStatus,");
                    title.Append("RatioResistanceValue,");
                    title.Append("ACHeatingErrorStatus,");
                    title.Append("BlenderDriverError,");
                    title.Append("BlenderControlError,");
                    title.Append("CompressorDcStickCurrentError,");
                    title.Append("AD7193CommunicationStatus,");
                    title.Append("FOCCommunicationError,");
                    title.Append("StorageCommunicationError,");
                    title.Append("SeriousDriverError,");
                    title.Append("ConstantCurrent,");
                    title.Append("CompressorAvailable,");
                    title.Append("StabilityToleranceCelsius,");
                    title.Append("StabilizationDwellMinutes,");
                    title.Append("TargetToleranceCelsius,");
                    // The header is not added to FileSize; the row written below makes FileSize
                    // nonzero, so the header is written only once.
                    Writer.WriteLine(title.ToString());

                }
                StringBuilder sb = new StringBuilder();
                DateTime now = DateTime.Now;
                // Only the time of day is written, because the date is in the file name. Each part
                // is zero-padded to two digits on the 24-hour clock.
                sb.AppendFormat("{0:d2}:{1:d2}:{2:d2}", now.Hour, now.Minute, now.Second);
                foreach (string s in values)
                {
                    // Each value gets a leading comma, so the time is the first column and a call
                    // with several strings produces one column per string.
                    sb.Append(",");
                    sb.Append(s);
                }
                Writer.WriteLine(sb.ToString());
                // Adds the row's characters without the line terminator. With ASCII encoding one
                // character is one byte.
                FileSize += sb.Length;

            }
        }
    }
}
