/*
 * Runs a serial-connected electrical measurement board as a lazily created singleton.
 * StartInitializer starts a background thread that connects to the board, retries, power-cycles it
 * once through a GPIO line, then loads channels, sets the CJC sensors, reports the outcome and
 * calls Start. Start opens named events and a shared memory block, then starts a polling thread, a
 * display thread and a stabilizing thread. Each poll reads every channel in one command, debounces
 * reference-sensor and over-range changes, and records switch actions. It also feeds sample sets
 * that the stabilizing thread checks each second. Channel changes made through LoadChannels or
 * SetChannelsEnable end in SetElectricalChannel, which commands the board, swaps channel objects
 * and resets samples and the polling interval.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Stability;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.Module.Electric.Diagnosis;
using SelreFen.OS;
using SelreFen.OS.IPC;
using SelreFen.IO.Log;
using SelreFen.SensorLib;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// Singleton board module. Static members run the startup sequence and hold the shared serial
    /// client and command set. Instance state (channels, threads, filters, samples) belongs to the
    /// object returned by Entity.
    /// </summary>
    public class Electricity : IModule
    {
        /// <summary>
        /// Receives true when the board answered and its channels were loaded, and false when every
        /// retry and the single power cycle failed.
        /// </summary>
        public delegate void OnElectricityInitializedHandle(bool bInit);

        /// <summary>
        /// Written only by TriggerOnElectricityInitializedEvent, which assigns the same isOk value
        /// to both flags. After a failed start this flag therefore stays false as well.
        /// </summary>
        public static bool IsElectricityInitializedFinish = false;
        public static bool IsElectricityInitializedOk = false;

        /// <summary>
        /// Assign this before calling StartInitializer. The initializer thread invokes it once, on
        /// that thread, after the retry loop ends, and only while Enabled is still true.
        /// </summary>
        public static OnElectricityInitializedHandle OnElectricityInitialized = null;
        /// <summary>
        /// Created when the type is initialized. The port arguments given to the instance
        /// constructors are not used for it. Initialize connects this client and Dispose closes it.
        /// </summary>
        private static iSerialCommClient commClient = new iSerialCommClient("COM0", 115200, Parity.None, 8, StopBits.Two);
        /// <summary>
        /// Static field initializers run in textual order, so commClient above is already assigned
        /// when CommClient is read here. Address is a const, so its value is fixed at compile time
        /// rather than read from a field.
        /// </summary>
        public static readonly ElectricalCommands Commands = new ElectricalCommands(CommClient, Address);
        public const byte Address = 0x01;

        //温度值取值回调方法
        public static Func<TUnitValue[]> GetTemperatureValuesForSwitch = null;

        #region 启动电流初始化线程

        /// <summary>
        /// 启动电流初始化线程
        /// </summary>
        /// <param name="enabled">电流部分是否启用</param>
        public static void StartInitializer(bool enabled)
        {
            // The Enabled setter raises EnabledChanged only when the value actually changes.
            // Calling this again with false also stops a pending initializer from reporting or
            // starting anything.
            Enabled = enabled;
            //如果电流部分已经启用，则创建并启动初始化线程
            if (Enabled)
            {
                // A background thread does not keep the process alive. The caller also avoids
                // blocking on the retries and sleeps, which can add up to several seconds.
                Thread initThread = new Thread(OnElectricityInitializeProc) { IsBackground = true };
                initThread.Start();
            }
        }

        /// <summary>
        /// Retry schedule: the first three failed Initialize calls retry immediately, with no
        /// pause. The fourth failure triggers the single power cycle (off, 3 s, on, 1 s, then
        /// another 1 s) and sets numRetry back to 0. Four more failures then end the loop, so
        /// Initialize is tried at most eight times.
        /// </summary>
        private static void OnElectricityInitializeProc()
        {
            bool isInit = false;//用于记录当前电流板初始化是否成功
            int numRetry = 0;//重试次数
            int hardResetTime = 0;//硬件重启次数 限定为1次
            while (true)
            {
                if (Electricity.Entity.Initialize())
                {
                    isInit = true;
                    break;
                }

                // Post-increment compares the old value. Failures with numRetry 0, 1 and 2 fall
                // through, and the one that finds 3 enters this block.
                if (numRetry++ > 2) //如果重试次数超过3次，硬件重启一次。
                {
                    // hardResetTime is 0 only on the first entry, so the board is power-cycled at
                    // most once per initializer run. The next entry finds 1 and breaks out.
                    if (hardResetTime++ < 1)
                    {
                        LogHelper.WriteInfo(typeof(Electricity), "Electricity reset power!");
                        numRetry = 0;
                        // The 3 s off time and the 1 s after power-on give the board time to drop
                        // out and boot before the next Initialize call.
                        PowerOff();
                        Thread.Sleep(3000);
                        PowerOn();
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        break;
                    }

                    Thread.Sleep(1000);
                }
            }

            // Enabled can only change through StartInitializer, so this re-check honours a later
            // StartInitializer(false) issued while the retries were running.
            if (Enabled)
            {
                if (isInit)
                {
                    // Order matters here. Channels are loaded and CJC R0 values set before
                    // listeners learn of success. The 24V supply is applied, and only then does
                    // Start launch the polling threads, so no poll runs against unconfigured
                    // channels.
                    Electricity.Entity.InitializeChannels();
                    Electricity.Entity.InitializeCJCChannels();
                    TriggerOnElectricityInitializedEvent(true);
                    Electricity.Entity.SetSupply24VState(SystemSettings.Enabled24V);
                    Electricity.Entity.Start();
                }
                else
                {
                    // On failure neither channels nor threads are started, but the event and the
                    // power-on diagnosis still run.
                    TriggerOnElectricityInitializedEvent(false);
                }
            }
        }

        /// <summary>
        /// 触发电流初始化完成的事件
        /// </summary>
        /// <param name="isOk">初始化是否成功</param>
        private static void TriggerOnElectricityInitializedEvent(bool isOk)
        {
            // Both flags are set before the callback, so a handler that reads them sees the new
            // result.
            IsElectricityInitializedOk = isOk; 
            IsElectricityInitializedFinish = isOk;
            if (OnElectricityInitialized != null)
                OnElectricityInitialized(isOk);
            // Runs after the callback, whether initialization succeeded or failed.
            ElectricBoardPowerOnDiagnosis.PowerOnDiagnosis();
        } 
        #endregion

        #region 通讯和初始化相关属性和方法

        /// <summary>
        /// The parameters are not used. The constructor only subscribes SetTemperatureUnit to
        /// system unit changes. Entity creates one instance, so there is one subscription unless
        /// Dispose clears the singleton and a new instance is built.
        /// </summary>
        internal Electricity(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            SystemSettings.OnSystemTemperatureUnitChanged += new SystemSettings.SystemSettingTemperatureUnitChangedEventHandler(SetTemperatureUnit);
        }

        internal Electricity()
            : this("COM0", 115200, Parity.None, 8, StopBits.Two)
        {
        }

        public static iSerialCommClient CommClient
        {
            get { return commClient; }
        }

        /// <summary>
        /// 电流板电源关闭
        /// </summary>
        public static bool PowerOff()
        {
            // The && makes this return false as soon as SetLevel fails. In that case the pin mode
            // is not changed. The result is true only if both GPIO calls succeed.
            return SelreFen.OS.Platform.GPIO.SetLevel(Gpios.GPIO_Electricity_Power,
                SelreFen.OS.Platform.GPIOLevel.LOW) &&
                SelreFen.OS.Platform.GPIO.SetIOMode(Gpios.GPIO_Electricity_Power,
                SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        ///电流板电源打开
        /// </summary>
        public static bool PowerOn()
        {
            // Mirrors PowerOff with a high level. WakeUp calls it before resuming polling, and the
            // initializer calls it during its single power cycle.
            return SelreFen.OS.Platform.GPIO.SetLevel(Gpios.GPIO_Electricity_Power,
                SelreFen.OS.Platform.GPIOLevel.HIGH) &&
                SelreFen.OS.Platform.GPIO.SetIOMode(Gpios.GPIO_Electricity_Power,
                SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        /// 按配置加载A、B和外标通道，并设置单位和小数位数
        /// </summary>
        private bool InitializeChannels()
        {
            // Channel A comes from the saved item if CHA is visible, otherwise it is the empty A
            // channel. When two channels are attached and A is not HART, B reuses A's item and A's
            // visibility. Example: attached, A = RTD and visible gives B = the RTD channel of
            // group B. Not attached, with B item mA and CHBVisible false, gives CHB_None. When A
            // is HART, B stays CHB_None here.
            ElectricalChannelItem chaItem = ElectricitySettings.CHASelectedElectricalItem;
            ElectricalChannel chA = ElectricitySettings.CHAVisible ? ElectricalChannel.GetChannel(chaItem, ChannelGroup.CHA) : ElectricalChannel.CHA_None;
            ElectricalChannelItem chbItem = chaItem;
            ElectricalChannel chB = ElectricalChannel.CHB_None;
            if (!IsTwoChannelsAttached || chaItem == ElectricalChannelItem.HART)
                chbItem = ElectricitySettings.CHBSelectedElectricalItem;
            if (chaItem != ElectricalChannelItem.HART)
            {
                bool chbVisible = IsTwoChannelsAttached ? ElectricitySettings.CHAVisible : ElectricitySettings.CHBVisible;
                chB = chbVisible ? ElectricalChannel.GetChannel(chbItem, ChannelGroup.CHB) : ElectricalChannel.CHB_None;
            }
            ElectricalChannel chRef = ElectricitySettings.CHRefVisible ? ElectricalChannel.CHRef_RTD : ElectricalChannel.CHRef_None;

            // The six-argument overload loads the reference channel first and returns only the A/B
            // result. The unit and decimal settings below are applied to the static channel
            // objects whatever that result is.
            bool result = LoadChannels(chRef, chRef.ChannelParams, chA, chA.ChannelParams, chB, chB.ChannelParams);
            SetTemperatureUnit(SystemSettings.SystemTemperatureUnit);
            SetMilliAmpereDecimals(ElectricitySettings.CurrentVoltageResolution);
            SetVoltageDecimals(ElectricitySettings.CurrentVoltageResolution);
            SetCH1TempDecimals(ElectricitySettings.CHTemperatureResolution);
            SetCH2TempDecimals(ElectricitySettings.CHTemperatureResolution);
            SetExternalDecimals(ElectricitySettings.CurrentVoltageResolution);
            return result;
        }

        /// <summary>
        /// 读取冷端RTD的R0值，无效时写入默认值，并设置冷端通道的传感器
        /// </summary>
        public bool InitializeCJCChannels()
        {
            float defaultR0A = float.NaN;
            float defaultR0B = float.NaN;
            float r0A = float.NaN;
            float r0B = float.NaN;
            float defaultR0Ref = float.NaN;
            float r0Ref = float.NaN;
            // A failed read returns false and leaves all three CJC sensors as they were.
            if (!Commands.GetCJCRTDR0(out defaultR0A, out defaultR0B, out r0A, out r0B, out defaultR0Ref, out r0Ref))
                return false;

            // The defaults are validated first because they serve as fallbacks for the live values
            // below. Example: default A is NaN and r0A is -1. Index 0 is then written with 100 and
            // defaultR0A becomes 100, after which index 2 is written with that 100 and r0A becomes
            // 100.
            defaultR0A = EnsureCJCR0(0, defaultR0A, 100f);
            defaultR0B = EnsureCJCR0(1, defaultR0B, 100f);
            defaultR0Ref = EnsureCJCR0(4, defaultR0Ref, 100f);
            // Indices 2, 3 and 5 hold the live values, and 0, 1 and 4 their defaults. Each live
            // value falls back to its own validated default.
            r0A = EnsureCJCR0(2, r0A, defaultR0A);
            r0B = EnsureCJCR0(3, r0B, defaultR0B);
            r0Ref = EnsureCJCR0(5, r0Ref, defaultR0Ref);

            try
            {
                // Each CJC channel gets an RTD built from the validated R0. An exception here is
                // only logged, and the method still returns true.
                CJCA.TemperatureParams.Sensor = new RTD(RTD.Pt100_385, r0A, "cjcA", string.Empty, string.Empty);
                CJCB.TemperatureParams.Sensor = new RTD(RTD.Pt100_385, r0B, "cjcB", string.Empty, string.Empty);
                CJCRef.TemperatureParams.Sensor = new RTD(RTD.Pt100_385, r0Ref, "cjcRef", string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Electricity), ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// R0值无效时写入替代值并返回替代值
        /// </summary>
        private static float EnsureCJCR0(byte index, float r0, float fallback)
        {
            // Non-positive, NaN and infinite values are rejected. The fallback is written back to
            // the board at this index, the result of that write is not checked, and the fallback
            // is returned for local use.
            if (r0 <= 0f || float.IsNaN(r0) || float.IsInfinity(r0))
            {
                Commands.SetCJCRTDR0(index, fallback);
                return fallback;
            }
            return r0;
        }

        #endregion

        #region Sleep And Wake Up
        /// <summary>
        /// 休眠 系统关机
        /// </summary>
        public static void Sleep()
        {
            // Suspend only stops the polling loop. The board's power is left on here.
            Electricity.Entity.Suspend();
        }

        /// <summary>
        /// 唤醒 系统开机
        /// </summary>
        public static void WakeUp()
        {
            // Power comes back first. The threadpool item waits 1 s for the board before polling
            // resumes, so WakeUp returns without blocking.
            Electricity.PowerOn();
            ThreadPool.QueueUserWorkItem((arg) =>
            {
                Thread.Sleep(1000);
                Electricity.Entity.Resume();
            });
        }

        #endregion Sleep And Wake Up

        #region Get FirmwareVersion
        /// <summary>
        /// 从Firmware取得版本号
        /// </summary>
        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            // Any exception from File.Open propagates to the caller. The whole file is decoded as
            // ASCII, so a firmware image is searched byte by byte as text.
            iVersion iVer = new iVersion();
            FileStream fs = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Byte[] szDestByte = new Byte[fs.Length];
            fs.Read(szDestByte, 0, szDestByte.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
            String szDest = Encoding.ASCII.GetString(szDestByte, 0, szDestByte.Length);
            // Group 1 captures the prefix through the second two-digit group. The trailing bracket
            // is a character class that must match one more non-digit, non-dot, non-brace,
            // non-parenthesis character, and that character is not part of the captured text.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<1>RTC-\S+ V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            System.Text.RegularExpressions.Match ch = regex.Match(szDest);
            // With no match the returned iVersion keeps its default, unset text.
            if (ch.Success)
            {
                iVer.Text = ch.Groups[1].Value;
            }
            return iVer;
        }
        #endregion

        #region Get HardWareVersion
        /// <summary>
        /// 从HardWare取得版本号
        /// </summary>
        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            // Same file-reading steps as GetLocalFirmwareVersion, but the whole match (four
            // two-digit groups after V) becomes the version text.
            iVersion iVer = new iVersion();
            FileStream fs = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Byte[] szDestByte = new Byte[fs.Length];
            fs.Read(szDestByte, 0, szDestByte.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
            String szDest = Encoding.ASCII.GetString(szDestByte, 0, szDestByte.Length);
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"ATC-\S+ V\d{2}.\d{2}.\d{2}.\d{2}");
            System.Text.RegularExpressions.Match match = regex.Match(szDest);
            if (match.Success)
            {
                iVer.Text = match.Value;
            }
            return iVer;
        } 
        #endregion
     

        #region 电流板检测及PV

        /// <summary>
        /// Named event handles created in Start and closed in Stop. Another process that opens the
        /// same names can wait for reference-PRT online, offline and new-value notifications.
        /// </summary>
        IntPtr refSmartPRTOnlineEvent = IntPtr.Zero;
        IntPtr refOrdinaryPRTOnlineEvent = IntPtr.Zero;
        IntPtr refPRTOfflineEvent = IntPtr.Zero;
        IntPtr sprtValueWriterEvent = IntPtr.Zero;
        /// <summary>
        /// Two views of one 516-byte shared block: 8 bytes at offset 0 for the latest reference
        /// values, and 500 bytes from offset 16 for sensor info (16 + 500 = 516).
        /// </summary>
        MemoryMappedWriter sprtValueWriter = null;
        MemoryMappedWriter sprtInfoWriter = null;
        /// <summary>
        /// Set by Suspend and Resume to end the polling thread's current wait early.
        /// </summary>
        AutoResetEvent suspendRunningEvent = new AutoResetEvent(false);
        Thread tRunning = null;
        bool bExitRunningThread = false;
        bool bExitUpdatingThread = false;
        Thread tUpdating = null;
        /// <summary>
        /// Holds the last positive interval so Resume can restore it after Suspend sets -1.
        /// </summary>
        int prePollingInterval = 200;
        int pollingInterval = 200;
        /// <summary>
        /// One stability sample is taken every third successful poll. SamplesPerMinutes relies on
        /// this factor.
        /// </summary>
        int StabilityAddCount = 3;
        int notAsSampleCount = 0;
        /// <summary>
        /// Passed to GetCurrentValue. The RunMode setter keeps it within 0 to 3, and every Category
        /// assignment sets it back to 2.
        /// </summary>
        int runMode = 2;
        bool _isRefNotInTesting = true;
        /// <summary>
        /// Last filtered over-range state reported per channel. OnRunning compares against these so
        /// alarms and events fire only on changes.
        /// </summary>
        bool _LastCHAPVOverranged = false;
        bool _LastCHBPVOverranged = false;
        /// <summary>
        /// Debounce counter for reference-sensor changes. OnRunning decrements it on each poll
        /// whose board report differs from the cached state, and sets it back to 3 only when a
        /// change is accepted.
        /// </summary>
        int sensorSignalFilterTimes = 3;

        /// <summary>
        /// Threads are created only when their fields are null, so a second Start does not
        /// duplicate them. The Stop call clears those fields so Start can run again.
        /// </summary>
        public void Start()
        {
            //Open Event
            refSmartPRTOnlineEvent = SelreFen.OS.Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFSMARTPRT_OnlineEvent");
            refOrdinaryPRTOnlineEvent = SelreFen.OS.Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFORDINARYPRT_OnlineEvent");
            refPRTOfflineEvent = SelreFen.OS.Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFPRT_OfflineEvent");
            sprtValueWriterEvent = SelreFen.OS.Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFPRT_ValueWriterEvent");

            // Open Global Memory
            MemoryMappedFile mmf = new MemoryMappedFile("ATC_REFPRT_Memory", 516);
            sprtValueWriter = new MemoryMappedWriter(mmf, 0, 8);
            sprtInfoWriter = new MemoryMappedWriter(mmf, 16, 500);
            ElectricBoardMapping.InitItems();
            if (tRunning == null)
            {
                tRunning = new Thread(OnRunning);
                tRunning.Priority = ThreadPriority.AboveNormal;
                tRunning.IsBackground = true;
                bExitRunningThread = false;
                tRunning.Start();
            }

            if (tUpdating == null)
            {
                tUpdating = new Thread(OnDoUpdating);
                tUpdating.Priority = ThreadPriority.AboveNormal;
                tUpdating.IsBackground = true;
                bExitUpdatingThread = false;
                tUpdating.Start();
            }

            // Also sizes the statistics windows from the current stabilization times.
            StartStabilizingThread();
        }
        public void Stop()
        {
            try
            {
                // The flag is set before Abort, so the loop also ends on its own if the abort does
                // not land. Each Join waits at most 100 ms, and exceptions from aborting are
                // swallowed.
                bExitRunningThread = true;
                if (tRunning != null)
                {
                    tRunning.Abort();
                    tRunning.Join(100);
                }
            }
            catch { }
            finally
            {
                // Nulling tRunning also makes OnDoUpdating return on its next check.
                tRunning = null;
            }

            try
            {
                bExitUpdatingThread = true;
                if (tUpdating != null)
                {
                    tUpdating.Abort();
                    tUpdating.Join(100);
                }
            }
            catch { }
            finally
            {
                tUpdating = null;
            }

            StopStabilizingThread();

            // Each handle is zeroed after closing, so a repeated Stop skips it.
            if (refSmartPRTOnlineEvent != IntPtr.Zero) 
            { 
                SelreFen.OS.Native.CloseHandle(refSmartPRTOnlineEvent); 
                refSmartPRTOnlineEvent = IntPtr.Zero;
            }
            if (refOrdinaryPRTOnlineEvent != IntPtr.Zero)
            {
                SelreFen.OS.Native.CloseHandle(refOrdinaryPRTOnlineEvent); 
                refOrdinaryPRTOnlineEvent = IntPtr.Zero;
            }
            if (refPRTOfflineEvent != IntPtr.Zero) 
            { 
                SelreFen.OS.Native.CloseHandle(refPRTOfflineEvent); 
                refPRTOfflineEvent = IntPtr.Zero;
            }
            if (sprtValueWriterEvent != IntPtr.Zero)
            {
                SelreFen.OS.Native.CloseHandle(sprtValueWriterEvent); 
                sprtValueWriterEvent = IntPtr.Zero;
            }
        }

        void Suspend()
        {
            // Waking the thread first ends any current wait. Once the interval is -1, the next
            // WaitOne(-1) blocks with no timeout until Resume sets the event.
            suspendRunningEvent.Set();
            PollingInterval = -1;
        }

        void Resume()
        {
            // The interval is restored before the event is set, so the thread woken from its
            // infinite wait uses the restored value on its next wait.
            PollingInterval = prePollingInterval;
            suspendRunningEvent.Set();
        }

        /// <summary>
        /// Only a positive current value is copied into prePollingInterval. Example: interval 200,
        /// then Suspend sets -1 and saves 200. Resume then assigns 200; the current -1 is not
        /// saved, and polling is back to 200 ms.
        /// </summary>
        private int PollingInterval
        {
            get { return this.pollingInterval; }
            set
            {
                if (this.pollingInterval > 0)
                    this.prePollingInterval = this.pollingInterval;

                this.pollingInterval = value;
            }
        }

        /// <summary>
        /// VPR, BATCH
        /// </summary>
        public int RunMode
        {
            get { return runMode; }
            set
            {
                // Values outside 0 to 3 are ignored without an error.
                if (value >= 0 && value <= 3) //R_VPR or R_BATCH
                {
                    this.runMode = value;
                }
            }
        }

        /// <summary>
        /// RefPRT不参加测试
        /// </summary>
        public bool IsRefNotInTesting
        {
            get
            {
                return _isRefNotInTesting;
            }
            set
            {
                _isRefNotInTesting = value;
            }
        }

        /// <summary>
        /// Each pass does one board read. It then updates CJC, A, B and the reference channel,
        /// samples for stability, handles reference-sensor changes and publishing, records switch
        /// actions, and filters over-range. A failed read skips everything except the wait.
        /// </summary>
        private void OnRunning()
        {
            int tick = 0;
            while (!bExitRunningThread)
            {
                bool csw_a = false;
                bool csw_b = false;

                // The switch state is captured before this cycle's values are applied. The XOR
                // check further down can then see whether SetProcessValues changed it.
                if (CHA.IsSwitchTesting) csw_a = (CHA as SwitchChannel).SwichStatu == SwitchStatus.Open;
                if (CHB.IsSwitchTesting) csw_b = (CHB as SwitchChannel).SwichStatu == SwitchStatus.Open;

                // Step 1. Read values: Temperature, MeasureValue and Flags
                CHMeasureValue chaValue, chbValue;
                bool IsCHAPVOverranged = false;
                bool IsCHBPVOverranged = false;
                ElectricException exp;
                float totalVol, adTemp;
                CJCChannel cjcA, cjcB;
                CHRefMeasureValue refValue;
                CHSupplyVoltValue supplyVolt;
                // One command returns both channel readings, the reference reading, exception
                // flags, 24V total, AD temperature and supply voltages.
                if (Commands.GetCurrentValue(this.runMode, out chaValue, out chbValue,
                    out refValue, out exp, out totalVol, out adTemp, out supplyVolt))
                {
                    this.Total24VValue = totalVol;
                    this.ADTemperature = adTemp;
                    this.VoltageValue = supplyVolt;

                    // The CJC channels are updated first because the A and B updates below take
                    // CJCA.PVRaw and CJCB.PVRaw as their compensation input.
                    cjcA = CJCA;
                    cjcA.SetProcessValues(chaValue.ColdValue, chaValue.ColdValue, chaValue.ColdValueRaw);
                    cjcB = CJCB;
                    cjcB.SetProcessValues(chbValue.ColdValue, chbValue.ColdValue, chbValue.ColdValueRaw);

                    // Step 2. Do update every channels
                    if (chASuspend.WaitOne(0, false) || CHAThrowNumber > 0)
                    {
                        CHAThrowNumber += 1;
                    }
                    else
                    {
                        CHA.SetProcessValues(chaValue.Value, chaValue.Value, chaValue.ValueRaw, CJCA.PVRaw);
                    }
                    if (chBsuspend.WaitOne(0, false) || CHBThrowNumber > 0)
                    {
                        CHBThrowNumber += 1;
                    }
                    else
                    {
                        CHB.SetProcessValues(chbValue.Value, chbValue.Value, chbValue.ValueRaw, CJCB.PVRaw);
                    }

                    // Every third successful poll adds one sample per channel. An over-ranged
                    // channel contributes NaN, and a scaled channel its scaled value.
                    if (++notAsSampleCount >= StabilityAddCount)
                    {
                        float chaSampleValue = CHA.IsPVOverRange ? float.NaN : CHA.IsScaleTemperatureUnit ? (float)CHA.ScalePV : (float)CHA.PV;
                        float chbSampleValue = CHB.IsPVOverRange ? float.NaN : CHB.IsScaleTemperatureUnit ? (float)CHB.ScalePV : (float)CHB.PV;

                        AddSampleData(chaSampleValue, chbSampleValue);
                        notAsSampleCount = 0;
                    }

                    //Step 3. Test Sensor Whether Online
                    bool IsSensorCategoryChanged = false;
                    // A reference change is accepted only on the fourth poll that differs from the
                    // cached online state or category. The counter is not restored when a poll
                    // matches again, so those polls need not be consecutive.
                    if (IsRefOnline != refValue.IsRefOnline || RefSensorCategory != refValue.RefSensorCategory)
                    {
                        if (--sensorSignalFilterTimes >= 0)
                        {
                            IsSensorCategoryChanged = false;
                        }
                        else
                        {
                            IsSensorCategoryChanged = true;
                        }
                    }
                    else
                    {
                        IsSensorCategoryChanged = false;
                    }

                    if (IsSensorCategoryChanged)
                    {
                        sensorSignalFilterTimes = 3;
                        //RefSensore状态发生改变
                        IsRefOnline = refValue.IsRefOnline;
                        RefSensorCategory = refValue.RefSensorCategory; //Electric ONLY Can Test RTD

                        // When the reference is not under test, its state goes to the external
                        // reader through shared memory and events. When it is under test and goes
                        // offline, the PRT channel is cleared with NaN values instead.
                        if (IsRefNotInTesting)
                        {
                            if (refValue.IsRefOnline)
                            {
                                // The info record starts with the category byte. The PRT info
                                // bytes follow when GetPRTInfo succeeds, and otherwise the record
                                // is that one byte.
                                List<byte> sensorInfo = new List<byte>();
                                sensorInfo.Add((byte)Category);
                                byte[] prtInfo;
                                if (Commands.GetPRTInfo(out prtInfo) && sensorInfo != null)
                                {
                                    sensorInfo.AddRange(prtInfo);
                                    this.sprtInfoWriter.Write(sensorInfo.ToArray());
                                }
                                else
                                {
                                    this.sprtInfoWriter.Write(sensorInfo.ToArray());//写入信息
                                }
                                // One online event is set and the other reset, so a waiter sees
                                // only the category just detected.
                                if (RefSensorCategory == ReferenceSensorCategory.Ordinary)
                                {
                                    SelreFen.OS.Native.EventModify(refOrdinaryPRTOnlineEvent, SelreFen.OS.Native.EVENT.EVENT_SET);
                                    SelreFen.OS.Native.EventModify(refSmartPRTOnlineEvent, SelreFen.OS.Native.EVENT.EVENT_RESET);
                                }
                                else
                                {
                                    SelreFen.OS.Native.EventModify(refSmartPRTOnlineEvent, SelreFen.OS.Native.EVENT.EVENT_SET);
                                    SelreFen.OS.Native.EventModify(refOrdinaryPRTOnlineEvent, SelreFen.OS.Native.EVENT.EVENT_RESET);
                                }
                            }
                            else
                                SelreFen.OS.Native.EventModify(refPRTOfflineEvent, SelreFen.OS.Native.EVENT.EVENT_SET);//往refPRTOfflineEvent中写入K1K2接触标志
                        }
                        else
                        {
                            if (!refValue.IsRefOnline)
                            {
                                PRT.SetProcessValues(double.NaN, double.NaN, double.NaN);
                            }
                        }
                    }

                    // Step 4. Read Current Sensor Temperature and P-T
                    if (IsRefOnline)
                    {
                        _CJCRef.SetProcessValues(refValue.ColdValue, refValue.ColdValue, refValue.ColdValueRaw);
                        List<byte> prtValueBytes = new List<byte>();//往refValueBytes中写入R0数据
                        prtValueBytes.AddRange(IBitConverter.GetBytes(refValue.Value, true));
                        prtValueBytes.AddRange(IBitConverter.GetBytes((float)_CJCRef.PVRaw, true));
                        this.sprtValueWriter.Write(prtValueBytes.ToArray(), sprtValueWriterEvent);//往refPRTValueEvent 写入R0标志  
                        PRT.SetProcessValues(refValue.Value, refValue.Value, refValue.ValueRaw);
                    }
                    // Runs on every successful poll, online or not. When offline, CJCRef keeps its
                    // last raw value as compensation.
                    CHRef.SetProcessValues(refValue.Value, refValue.Value, refValue.ValueRaw, _CJCRef.PVRaw);

                    #region >>>>处理开关量采样值

                    // C# evaluates == before ^, so each test compares "was open" with "is open
                    // now". Example: not open before and open now gives false ^ true = true, and
                    // the action is stored with the callback's temperature.
                    if (this.CHA.IsSwitchTesting || this.CHB.IsSwitchTesting)
                    {
                        if (GetTemperatureValuesForSwitch != null)
                        {
                            TUnitValue[] values = GetTemperatureValuesForSwitch();
                            // The first element supplies the temperature, unit and decimals for
                            // actions on both channels.
                            TUnitValue CHTU = values[0];

                            //如果开关测试CHA通道 则保存当前测试动作
                            if (CHA.IsSwitchTesting)
                            {
                                if (csw_a ^ (CHA as SwitchChannel).SwichStatu == SwitchStatus.Open)
                                {
                                    SwitchStatus statu = (CHA as SwitchChannel).SwichStatu;
                                    SwitchAction action = new SwitchAction(statu, CHTU.Value.Value, CHTU.Value.Decimals, CHTU.Unit);
                                    (CHA as SwitchChannel).AddSwitchAction(action);//存储测试值
                                    CHA.TriggerSwitchStatusChangedEvent(ref action);
                                }
                            }
                            if (CHB.IsSwitchTesting)
                            {
                                if (csw_b ^ (CHB as SwitchChannel).SwichStatu == SwitchStatus.Open)
                                {
                                    SwitchStatus statu = (CHB as SwitchChannel).SwichStatu;
                                    SwitchAction action = new SwitchAction(statu, CHTU.Value.Value, CHTU.Value.Decimals, CHTU.Unit);
                                    (CHB as SwitchChannel).AddSwitchAction(action);
                                    CHB.TriggerSwitchStatusChangedEvent(ref action);
                                }
                            }
                        }
                    }
                    #endregion

                    // Step 5. Check Overrange
                    Filtration_AddCH1OverRangeFlag(CHA.IsPVOverRange);
                    Filtration_AddCH2OverRangeFlag(CHB.IsPVOverRange);
                    IsCHAPVOverranged = Filtration_IsCH1OverRange;
                    IsCHBPVOverranged = Filtration_IsCH2OverRange;
                    if (this._LastCHAPVOverranged != IsCHAPVOverranged || this._LastCHBPVOverranged != IsCHBPVOverranged)
                    {
                        //如果当前的CH1OverRange 和 CH2Overrange 状态不同 则改变
                        SetOverRangeChanged(IsCHAPVOverranged, IsCHBPVOverranged);
                    }

                    int tc = Native.GetTickCount();
                    if (Math.Abs(tick - tc) > 1500)
                    {
                        tick = tc;
                    }
                }
                // Returns early when Suspend or Resume sets the event. A -1 interval waits until
                // the event is set.
                suspendRunningEvent.WaitOne(pollingInterval, false);
            }
        }

        /// <summary>
        /// Raises OnMeasuringValueChanged about every 330 ms with current PVs. It stops when Stop
        /// nulls tRunning.
        /// </summary>
        private void OnDoUpdating()
        {
            while (!bExitUpdatingThread)
            {
                if (tRunning != null)
                {
                    if (OnMeasuringValueChanged != null) //更新数值显示
                    {
                        OnMeasuringValueChanged(this, CHA.PV, CHB.PV, CJCA.PV, CJCB.PV);
                    }

                    Thread.Sleep(330);
                }
                else
                {
                    return;
                }
            }
        }

        public bool IsSystemExceptionOccuredEventTriggered { get; private set; }

        public event OnChannelChangedEventHandler OnChannelChanged;
        public event OnChannelChangedEventHandler OnChannelParamsChanged;
        public event OnMeasuringValueChangedEventHandler OnMeasuringValueChanged;
        public event OnMeasureValueOverrangedEventHandler OnMeasureValueOverranged;
        public event OnSystemExceptionOccurredEventHandler OnSystemExceptionOccurred;
        #endregion

        #region MeasureValue Over Range

        /// <summary>
        /// Size of each over-range ring. The byte indices wrap back to 0 at 12.
        /// </summary>
        const int MAX_OVERRANGES = 12;
        bool[] _CH1OverRanges = new bool[MAX_OVERRANGES];
        byte _CH1OverRangesIndex = 0;
        bool[] _CH2OverRanges = new bool[MAX_OVERRANGES];
        byte _CH2OverRangesIndex = 0;

        void Filtration_AddCH1OverRangeFlag(bool newCH1OverRangeFlag)
        {
            _CH1OverRanges[_CH1OverRangesIndex++] = newCH1OverRangeFlag;
            if (_CH1OverRangesIndex >= MAX_OVERRANGES) _CH1OverRangesIndex = 0;
        }

        bool Filtration_IsCH1OverRange
        {
            get
            {
                for (int i = 0; i < MAX_OVERRANGES; i++)
                {
                    if (!_CH1OverRanges[i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        void Filtration_AddCH2OverRangeFlag(bool newCH2OverRangeFlag)
        {
            _CH2OverRanges[_CH2OverRangesIndex++] = newCH2OverRangeFlag;
            if (_CH2OverRangesIndex >= MAX_OVERRANGES) _CH2OverRangesIndex = 0;
        }

        bool Filtration_IsCH2OverRange
        {
            get
            {
                for (int i = 0; i < MAX_OVERRANGES; i++)
                {
                    if (!_CH2OverRanges[i])
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The alarm sound and each channel's event change only for a channel whose state differs
        /// from its last reported value. Both channels drive the same start and stop calls.
        /// OnMeasureValueOverranged fires on every call with both states.
        /// </summary>
        void SetOverRangeChanged(bool isCH1OverRange, bool isCH2Overrange)
        {
            if (this._LastCHAPVOverranged != isCH1OverRange)
            {
                if (isCH1OverRange)
                    Sound.StartOverRangeAlarm();
                else
                    Sound.StopOverRangeAlarm();

                this._LastCHAPVOverranged = isCH1OverRange;
                CHA.TriggerPVValueOverranged(isCH1OverRange);
            }
            if (this._LastCHBPVOverranged != isCH2Overrange)
            {
                if (isCH2Overrange)
                    Sound.StartOverRangeAlarm();
                else
                    Sound.StopOverRangeAlarm();

                this._LastCHBPVOverranged = isCH2Overrange;
                CHB.TriggerPVValueOverranged(isCH2Overrange);
            }

            if (OnMeasureValueOverranged != null)
                OnMeasureValueOverranged(this, isCH1OverRange, isCH2Overrange);
        }

        #endregion

        #region 电池稳定板检测

        IntPtr _hEventSamplesUpdated = IntPtr.Zero;
        Thread _StablizingThread = null;
        /// <summary>
        /// Each channel buffers up to 7200 samples. The statistics window over them is sized by
        /// UpdateSamples.
        /// </summary>
        SampledData chaSample = new SampledData(7200);
        SampledData chbSample = new SampledData(7200);
        IStatistics chaStatistics = SampledData.EmptyStatistics;
        IStatistics chbStatistics = SampledData.EmptyStatistics;

        /// <summary>
        /// 获取1分钟所需要的稳态误差采样数
        /// </summary>
        int SamplesPerMinutes
        {
            // Samples per minute is 60 s divided by the time between samples, where that time is
            // the interval in seconds times StabilityAddCount. Example: 200 ms gives 0.6 s and
            // ceil(60 / 0.6) = 100, 100 ms gives 200, and 400 ms gives 50. An interval of 0
            // returns 60.
            get
            {
                double seconds = ((double)pollingInterval / 1000) * StabilityAddCount;//如果pollingInterval为200，则seconds为3*0.2=0.6s
                if (seconds == 0) return 60;
                else
                {
                    return (int)Math.Ceiling(60 / seconds);
                }

            }
        }

        /// <summary>
        /// 每隔一定时间往采样集合中添加元素
        /// </summary>
        /// <param name="chaNewValue">A通道的值</param>
        /// <param name="chbNewValue">B通道的值</param>
        void AddSampleData(float chaNewValue, float chbNewValue)
        {
            this.chaSample.Add(chaNewValue);
            this.chbSample.Add(chbNewValue);
            // Signals the named event after both sets have received this poll's value.
            Native.SetEvent(_hEventSamplesUpdated);
        }

        /// <summary>
        /// 更新稳定性计算的数据样本集合
        /// </summary>
        /// <param name="chaStabilizationDwellMinutes"></param>
        /// <param name="chbStabilizationDwellMinutes"></param>
        void UpdateSamples(float chaStabilizationDwellMinutes, float chbStabilizationDwellMinutes)
        {
            // Window size is the dwell minutes times samples per minute, truncated. Example: 2.5
            // min at 100 per minute gives 250. New statistics are created only when the count
            // changes, so an unchanged setting keeps the existing statistics.
            int chaNewSamplesCount = (int)(chaStabilizationDwellMinutes * SamplesPerMinutes);
            int chbNewSamplesCount = (int)(chbStabilizationDwellMinutes * SamplesPerMinutes);

            if (chaNewSamplesCount != chaStatistics.Count)
            {
                chaStatistics = SampledData.CreateStatistics(chaSample, chaNewSamplesCount);
                chaSample.Statistics = chaStatistics;
            }

            if (chbNewSamplesCount != chbStatistics.Count)
            {
                chbStatistics = SampledData.CreateStatistics(chbSample, chbNewSamplesCount);
                chbSample.Statistics = chbStatistics;
            }
        }


        /// <summary>
        /// 启动稳态误差计算线程
        /// </summary>
        void StartStabilizingThread()
        {
            // The event and the thread are each created once, and Stop clears them.
            // ReUpdateSamples then sizes the windows for the current settings.
            if (_hEventSamplesUpdated == IntPtr.Zero)
                _hEventSamplesUpdated = Native.CreateEvent(IntPtr.Zero, false, false, "StabilizationMeasureBoard");

            if (_StablizingThread == null)
            {
                _StablizingThread = new Thread(OnStabilizing) { IsBackground = true };
                _StablizingThread.Start();
            }

            ReUpdateSamples();
        }

        /// <summary>
        /// 停止稳态误差计算线程
        /// </summary>
        void StopStabilizingThread()
        {
            if (_StablizingThread != null)
            {
                try
                {
                    // Join waits at most 50 ms, and any exception from aborting is swallowed
                    // before the field is cleared.
                    _StablizingThread.Abort();
                    _StablizingThread.Join(50);
                }
                catch { }
                _StablizingThread = null;
            }
            if (_hEventSamplesUpdated != IntPtr.Zero)
            {
                Native.CloseHandle(_hEventSamplesUpdated);
                _hEventSamplesUpdated = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Loops until aborted. Once a second, each channel is marked stable when the peak-to-peak
        /// of its window is within twice its tolerance. Example: tolerance 0.01 means stable while
        /// the spread is at most 0.02.
        /// </summary>
        void OnStabilizing()
        {
            while (true)
            {
                Thread.Sleep(1000);
                CHA.SetPVStabled(chaSample.Statistics.StatisticInfo.PeakToPeak <= CHA.StabilityOptions.StabilityTolerance * 2);
                CHB.SetPVStabled(chbSample.Statistics.StatisticInfo.PeakToPeak <= CHB.StabilityOptions.StabilityTolerance * 2);
            }
        }

        /// <summary>
        /// After the scale setting changes, the sample windows are recomputed from the channels'
        /// stabilization times.
        /// </summary>
        public void SetScale(ElectricalChannel ch, bool isScale, ScaleProfile config)
        {
            ch.SetScaleConfig(isScale, config);
            ReUpdateSamples();
        }

        /// <summary>
        /// 更新样本数据
        /// </summary>
        public void ReUpdateSamples()
        {
            UpdateSamples(CHA.StabilityOptions.StabilizationTime, CHB.StabilityOptions.StabilizationTime);
        }

        /// <summary>
        /// 更新稳定配置信息
        /// </summary>
        /// <param name="isSave"></param>
        /// <param name="options"></param>
        public void ReUpdateStabilizationOptions(bool isSave, ElectricityStabilityOptions options)
        {
            // The flag chooses which of the two settings receives the options. Either way, the
            // windows are recomputed afterwards from CHA's and CHB's current options.
            if (isSave)
            {
                ElectricitySettings.ChannelStabilityOptions = options;
            }
            else
            {
                ElectricitySettings.ChannelElecStabilityOptions = options;
            }
            ReUpdateSamples();
        }

        #endregion

        #region 电池信息属性
        string name = string.Empty;
        public string Name
        {
            get { return this.name; }
        }

        public Image Image
        {
            get { return null; }
        }

        string sn = string.Empty;
        public string SN
        {
            get { return this.sn; }
        }
        iVersion swVersion = new iVersion();
        public virtual iVersion SWVersion
        {
            get { return this.swVersion; }
        }
        iVersion hwVersion = new iVersion();
        public virtual iVersion HWVersion
        {
            get { return this.hwVersion; }
        }

        public IDispatcher Dispatcher
        {
            get
            {
                if (Commands != null)
                    return Commands.Dispatcher;
                return null;
            }
        }


        bool isLoaderError = false;
        /// <summary>
        /// 配置表中是否为错误的版本
        /// </summary>
        public bool IsLoaderError
        {
            get { return isLoaderError; }
        }

        iVersion loaderVersion = new iVersion();
        /// <summary>
        /// 配置表中的版本
        /// </summary>
        public iVersion LoaderVersion
        {
            get { return loaderVersion; }
        }

        /// <summary>
        /// Connects (skipped when commClient is null), then requires the firmware version, hardware
        /// version and serial number, and any failure returns false. The loader version and product
        /// type are optional. Afterwards the board's 24V state is brought in line with the system
        /// setting and the module is marked Online.
        /// </summary>
        public bool Initialize()
        {
            if (commClient != null && !commClient.Connect())
                return false;
            if (Commands == null)
                return false;
            else
            {
                if (!Commands.GetFirmwareVersion(out this.swVersion) || !Commands.GetHardwareVersion(out this.hwVersion))
                {
                    return false;
                }
                else
                {
                    bool conformanceChecking;
                    bool isError;
                    if (Commands.GetBoardLoaderVersion(out this.loaderVersion, out conformanceChecking, out isError))
                    {
                        // IsLoaderError is assigned only when the board reports conformance
                        // checking. Otherwise it keeps its previous value.
                        if (conformanceChecking)
                        {
                            this.isLoaderError = !isError;
                        }
                    }

                    if (!Commands.GetSerialNumber(out this.sn))
                        return false;
                    else
                    {
                        // The board's reported state is read first, so the 24V command is sent
                        // only when it differs from the system setting.
                        Commands.Get24VState(out this._supply24VEnabled);
                        bool serviceInitValue = SystemSettings.Enabled24V;//获取系统配置表中关闭或者打开的值
                        if (this.Supply24VEnabled != serviceInitValue)
                        {
                            this.SetSupply24VState(serviceInitValue);
                        }
                        this.ModuleStatus = ModuleStatus.Online;
                        ElectricCategory cate = ElectricCategory.Normal;
                        if (Commands.GetProductType(out cate))
                        {
                            // Both branches assign through the Category setter, which resets
                            // RunMode to 2 and updates the PRT channel info.
                            Category = cate;
                        }
                        else
                        {
                            Category = ElectricCategory.Normal;
                        }

                        return true;
                    }
                }
            }
        }

        ModuleStatus moduleStatus = ModuleStatus.None;
        public ModuleStatus ModuleStatus
        {
            get
            {
                return this.moduleStatus;
            }
            protected set
            {
                this.moduleStatus = value;
            }
        }
        public bool IsOnline
        {
            get { return ModuleStatus == ModuleStatus.Online; }
        }
        #endregion

        #region 通道相关属性和方法

        /// <summary>
        /// Static and true by default. Only StartInitializer changes it, and the setter raises
        /// EnabledChanged on real changes.
        /// </summary>
        private static bool _Enabled = true;
        public static bool Enabled
        {
            get { return _Enabled; }
            private set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    if (EnabledChanged != null)
                        EnabledChanged(value);
                }
            }
        }
        public static Action<bool> EnabledChanged = null;
        public IChannel[] Channels
        {
            // A new two-element array of the channels current at the time of the call, on every
            // access.
            get { return new IChannel[] { this.CHA, this.CHB }; }
        }

        public bool IsTwoChannelsAttached
        {
            get { return ElectricitySettings.ElectricChannelsAttached; }
        }

        /// <summary>
        /// 在线通道数量
        /// </summary>
        public int OnlineChannelCount
        {
            // Counts configured channels, those whose Item is not None, giving 0 to 2. It does not
            // reflect communication state.
            get
            {
                int count = 0;
                if (CHA.Item != ElectricalChannelItem.None)
                    count++;
                if (CHB.Item != ElectricalChannelItem.None)
                    count++;
                return count;
            }
        }

        #region >>CHA and CHB

        /// <summary>
        /// Auto-reset events that the CHA and CHB setters signal on a swap. OnRunning consumes them
        /// to start discarding readings.
        /// </summary>
        AutoResetEvent chASuspend = new AutoResetEvent(false);
        AutoResetEvent chBsuspend = new AutoResetEvent(false);
        /// <summary>
        /// Number of polls discarded after a swap.
        /// </summary>
        readonly int THROWNUMBER = 4;
        int chAThrowNumber = 0;
        int chBThrowNumber = 0;

        /// <summary>
        /// The setter caps the count. Reaching THROWNUMBER resets the suspend event and sets the
        /// count back to 0, which ends discarding.
        /// </summary>
        int CHAThrowNumber
        {
            get { return chAThrowNumber; }
            set
            {
                if (value < THROWNUMBER)
                {
                    chAThrowNumber = value;
                }
                else
                {
                    chASuspend.Reset();
                    chAThrowNumber = 0;
                }
            }
        }

        int CHBThrowNumber
        {
            get { return chBThrowNumber; }
            set
            {
                if (value < THROWNUMBER)
                {
                    chBThrowNumber = value;
                }
                else
                {
                    chBsuspend.Reset();
                    chBThrowNumber = 0;
                }
            }
        }
        private ElectricalChannel _CHA = ElectricalChannel.CHA_None;
        public ElectricalChannel CHA
        {
            get { return _CHA; }
            private set
            {
                // Runs only when a different channel object is assigned. It starts the discard of
                // the next readings, since they may still belong to the old configuration.
                if (_CHA != value)
                {
                    _CHA = value;
                    //暂停请求cha 通道
                    chASuspend.Set();
                    CHAThrowNumber = 0;
                }
            }
        }

        private ElectricalChannel _CHB = ElectricalChannel.CHB_None;
        public ElectricalChannel CHB
        {
            get { return _CHB; }
            private set
            {
                if (_CHB != value)
                {
                    _CHB = value;
                    //暂停请求chb 通道
                    chBsuspend.Set();
                    CHBThrowNumber = 0;
                }
            }
        }

        private ElectricalChannel _CHRef = ElectricalChannel.CHRef_None;
        public ElectricalChannel CHRef
        {
            get { return _CHRef; }
            // Unlike CHA and CHB, swapping the reference channel does not discard readings.
            private set
            {
                if (_CHRef != value)
                {
                    _CHRef = value;
                }
            }
        }

        public static Image CH1Image
        {
            get { return ImagesManager.Ch_CH1_Item; }
        }
        public static Image CH2Image
        {
            get { return ImagesManager.Ch_CH2_Item; }
        }

        #endregion

        #region >>External Channel

        public CJCChannel CJCA
        {
            get { return _CJCA; }
        }
        /// <summary>
        /// One CJC channel per group. OnRunning feeds them from each reading's cold-junction
        /// values.
        /// </summary>
        private CJCChannel _CJCA = new CJCChannel(ChannelGroup.CHA, "CJC");
        public CJCChannel CJCB
        {
            get { return _CJCB; }
        }
        private CJCChannel _CJCB = new CJCChannel(ChannelGroup.CHB, "CJC");

        #endregion

        #region >>Reference Channel

        public PRTChannel PRT
        {
            get { return this._prt; }
        }
        /// <summary>
        /// Receives the reference reading while the reference is online. It is cleared with NaN
        /// when the reference goes offline while it is under test.
        /// </summary>
        private PRTChannel _prt = new PRTChannel("SPRT");
        public CJCChannel CJCRef
        {
            get { return _CJCRef; }
        }
        private CJCChannel _CJCRef = new CJCChannel(ChannelGroup.CHRef, "CJC");

        /// <summary>
        /// Cached reference state. OnRunning compares it with the board report and updates it only
        /// after debouncing. RestartExtOnline resets it.
        /// </summary>
        private bool _IsRefOnline = false;
        /// <summary>
        /// 外标是否在线
        /// </summary>
        public bool IsRefOnline
        {
            get { return _IsRefOnline; }
            private set
            {
                _IsRefOnline = value;
            }
        }

        private ReferenceSensorCategory _ExternalSensorStatus = ReferenceSensorCategory.Smart;
        /// <summary>
        /// PRT Sensor的状态
        /// </summary>
        public ReferenceSensorCategory RefSensorCategory
        {
            get
            {
                return _ExternalSensorStatus;
            }
            private set
            {
                _ExternalSensorStatus = value;
            }
        }
        #endregion

        private ElectricCategory _category = ElectricCategory.Normal;
        /// <summary>
        /// 设备的机型类型
        /// </summary>
        public ElectricCategory Category
        {
            get { return _category; }
            // Every assignment, even one with an unchanged value, resets RunMode to 2 and updates
            // the PRT channel info.
            private set
            {
                this._category = value;
                RunMode = 2;
                PRT.UpdateChannelInfo(this._category);
            }
        }

        public bool IsCategoryMatch
        {
            get
            {
                return Category == ElectricCategory.MeteringFurnace;
            }
        }
        #endregion
        /// <summary>
        /// NaN until the first successful poll. OnRunning overwrites it on every successful poll.
        /// </summary>
        private float total24VValue = float.NaN;
        /// <summary>
        /// 24V总电压
        /// </summary>
        public float Total24VValue
        {
            get { return this.total24VValue; }
            set
            {
                this.total24VValue = value;
            }
        }
      
        private float _ADTemperature = float.NaN;
        /// <summary>
        /// AD温度
        /// </summary>
        public float ADTemperature
        {
            get
            {
                return this._ADTemperature;
            }
            set
            {
                _ADTemperature = value;
            }
        }

        private CHSupplyVoltValue voltageValue = new CHSupplyVoltValue();
        /// <summary>
        /// A通道 B通道电压
        /// </summary>
        public CHSupplyVoltValue VoltageValue
        {
            get { return voltageValue; }
            set { voltageValue = value; }
        }
        #region Dispose

        /// <summary>
        /// Stops the threads, closes the serial client and clears the singleton. The entity != this
        /// check keeps a Dispose on the singleton from calling itself. Exceptions are swallowed,
        /// and the next Entity access builds a new instance.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Stop();
                CommClient.Close();
                if (entity != null && entity != this)
                {
                    entity.Dispose();
                }
            }
            catch { }
            finally
            {
                entity = null;
            }
        }

        private static object syncObject = new object();
        /// <summary>
        /// Double-checked locking. volatile ensures a thread that sees a non-null entity outside
        /// the lock sees the fully constructed instance.
        /// </summary>
        private static volatile Electricity entity = null;
        public static Electricity Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new Electricity();
                        }
                    }
                }
                return entity;
            }
        }
        #endregion

        #region >>Supply24V

        /// <summary>
        /// Default before Initialize reads the board state. After that it follows successful get
        /// and set calls.
        /// </summary>
        bool _supply24VEnabled = true;

        /// <summary>
        /// 是否开启24V电池电压供电
        /// </summary>
        public bool Supply24VEnabled
        {
            get { return _supply24VEnabled; }
            private set
            {
                _supply24VEnabled = value;
            }
        }

        /// <summary>
        /// Set to true after each successful Set24VState call. Clearing it is left to callers.
        /// </summary>
        bool _supply24VStateChanged = false;
        /// <summary>
        /// 24V状态当前改变，服务端主动设置到设备时，屏蔽该值
        /// 如果被改变了才入库
        /// </summary>
        public bool Supply24VStateChanged
        {
            get
            {
                return _supply24VStateChanged;
            }
            set
            {
                _supply24VStateChanged = value;
            }
        }
        /// <summary>
        /// SetSupply24VState sets all three operated flags to true before sending the command, even
        /// if the command then fails.
        /// </summary>
        bool supply24VOperatedCH = false;
        /// <summary>
        /// 24V供电操作包含CH1和CH2
        /// </summary>
        public bool Supply24VOperatedCH { get => supply24VOperatedCH; set => supply24VOperatedCH = value; }

        bool supply24VOperatedCH1 = false;
        /// <summary>
        /// 24V供电操作包含CH1
        /// </summary>
        public bool Supply24VOperatedCH1 { get => supply24VOperatedCH1; set => supply24VOperatedCH1 = value; }

        bool supply24VOperatedCH2 = false;
        /// <summary>
        /// 24V供电操作包含CH2
        /// </summary>
        public bool Supply24VOperatedCH2 { get => supply24VOperatedCH2; set => supply24VOperatedCH2 = value; }

        public event OnSupply24VStateChangedEventHandler OnSupply24VStateChanged;
        /// <summary>
        /// On success the cached state is updated and OnSupply24VStateChanged is raised. On failure
        /// the cached state is unchanged and false is returned.
        /// </summary>
        public bool SetSupply24VState(bool bOpened)
        {
            this.Supply24VOperatedCH = true;
            this.Supply24VOperatedCH1 = true;
            this.Supply24VOperatedCH2 = true;

            if (Commands.Set24VState(bOpened))
            {
                this.Supply24VStateChanged = true;
                this.Supply24VEnabled = bOpened;
                if (OnSupply24VStateChanged != null)
                    OnSupply24VStateChanged(this, this.Supply24VEnabled);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates only the cached state and raises no event.
        /// </summary>
        public bool GetSupply24VState(out bool bOpened)
        {
            if (Commands.Get24VState(out bOpened))
            {
                this.Supply24VEnabled = bOpened;
                return true;
            }

            return false;
        }
        #endregion

        #region 电池基础异常处理

        ElectricException _Exception = new ElectricException();
        public ElectricException Exception { get { return this._Exception; } }
        #endregion

        #region Load Channels

        /// <summary>
        /// 加载通道
        /// </summary>
        /// <param name="selChannelX">x 通道</param>
        /// <param name="elecParamsX">x 通道参数</param>
        /// <param name="selChannelY">y 通道</param>
        /// <param name="elecParamsY">y 通道参数</param>
        /// <param name="isBothLoad">是否加载x和y两个通道</param>
        /// <returns>加载是否成功</returns>
        public bool LoadChannels(ElectricalChannel selChannelX, ElectricChannelParams elecParamsX,
            ElectricalChannel selChannelY, ElectricChannelParams elecParamsY, bool isBothLoad)
        {
            // First sorts X and Y into A and B by group, whichever argument comes first. Example:
            // X in group B and Y null gives A = null and B = X. Both null returns false.
            bool isSingle = selChannelX == null || selChannelY == null;
            ElectricalChannel selChA;
            ElectricChannelParams chAParams;
            ElectricalChannel selChB;
            ElectricChannelParams chBParams;

            if (selChannelX != null)
            {
                if (selChannelX.IsInCHAGroup)
                {
                    selChA = selChannelX;
                    chAParams = elecParamsX;

                    selChB = selChannelY;
                    chBParams = elecParamsY;
                }
                else
                {
                    selChA = selChannelY;
                    chAParams = elecParamsY;

                    selChB = selChannelX;
                    chBParams = elecParamsX;
                }
            }
            else if (selChannelY != null)
            {
                if (!selChannelY.IsInCHAGroup)
                {
                    selChA = selChannelX;
                    chAParams = elecParamsX;

                    selChB = selChannelY;
                    chBParams = elecParamsY;
                }
                else
                {
                    selChA = selChannelY;
                    chAParams = elecParamsY;

                    selChB = selChannelX;
                    chBParams = elecParamsX;
                }
            }
            else return false;

            // ?: binds looser than ||, so the two-channel path runs when both are given or
            // isBothLoad is true. Both public callers pass true. Otherwise only the non-null
            // channel is loaded.
            if (!isSingle || isBothLoad ?
                SetElectricalChannel(selChA, chAParams, selChB, chBParams) :
                selChA != null ? SetElectricalChannel(selChA, chAParams) : SetElectricalChannel(selChB, chBParams))
            {
                //为了只保存加载的通道参数
                if (selChA != null)
                    selChA.ChannelParams.Save();
                if (selChB != null)
                    selChB.ChannelParams.Save();

                return true;
            }
            else
            {
                return false;
            }
        }

        public bool LoadChannels(ElectricalChannel selChannelA, ElectricChannelParams elecParamsA,
            ElectricalChannel selChannelB, ElectricChannelParams elecParamsB)
        {
            return LoadChannels(selChannelA, elecParamsA, selChannelB, elecParamsB, true);
        }

        /// <summary>
        /// 加载外标 A B通道
        /// </summary>
        /// <param name="selChannelRef">外标通道</param>
        /// <param name="elecParamsRef">外标参数</param>
        /// <param name="selChannelA">要加载的A通道 SPRT A通道独立</param>
        /// <param name="elecParamsA">要加载的A通道参数</param>
        /// <param name="selChannelB">要加载的B通道</param>
        /// <param name="elecParamsB">要加载的通道参数</param>
        /// <returns>加载是否成功</returns>
        public bool LoadChannels(ElectricalChannel selChannelRef, ElectricChannelParams elecParamsRef,
            ElectricalChannel selChannelA, ElectricChannelParams elecParamsA,
            ElectricalChannel selChannelB, ElectricChannelParams elecParamsB)
        {
            // The reference result is ignored. The return value reflects only the A/B load.
            SetElectricalChannel(selChannelRef, elecParamsRef);//先加载外标参数
            return LoadChannels(selChannelA, elecParamsA, selChannelB, elecParamsB, true);
        }

        /// <summary>
        /// 为指定通道加载参数设置
        /// </summary>
        /// <param name="selChannel">指定通道</param>
        /// <param name="elecParams">指定通道参数</param>
        /// <returns>加载是否成功</returns>
        public bool LoadChannels(ElectricalChannel selChannel, ElectricChannelParams elecParams)
        {
            if (selChannel == null) return false;
            else
            {
                //当是HART的时候 需要要先设置正负输出
                if (selChannel.Item == ElectricalChannelItem.HART)
                {
                    // This loads A enabled and B disabled. The locals below are read after it
                    // returns, so they already see the channels it loaded.
                    Electricity.Entity.SetChannelsEnable(true, false);//先打开端子电压
                }
                ElectricalChannel chRef = CHRef;
                ElectricalChannel chA = CHA;
                ElectricalChannel chB = CHB;
                ElectricChannelParams chRefParams = CHRef.ChannelParams;
                ElectricChannelParams chAParams = CHA.ChannelParams;
                ElectricChannelParams chBParams = CHB.ChannelParams;

                // The selected channel replaces only its own group's slot and the others keep
                // their current channel and params. A reference channel is set directly without
                // reloading A and B.
                switch (selChannel.InChannelGroup)
                {
                    case ChannelGroup.CHA:
                        chA = selChannel;
                        chAParams = elecParams;
                        break;
                    case ChannelGroup.CHB:
                        chB = selChannel;
                        chBParams = elecParams;
                        break;
                    case ChannelGroup.CHRef:
                        return SetElectricalChannel(selChannel, elecParams);
                }

                return LoadChannels(chRef, chRefParams, chA, chAParams, chB, chBParams);
            }
        }

        /// <summary>
        /// Loads the selected channel and its attached channel in the other group. The other group
        /// receives a copy of the selected params converted to that group.
        /// </summary>
        public bool LoadAttachedChannels(ElectricalChannel selChannel, ElectricChannelParams elecParams)
        {
            ElectricalChannel chA = null;
            ElectricalChannel chB = null;
            ElectricChannelParams paramsA=null;
            ElectricChannelParams paramsB=null;
            if (selChannel == null) return false;
            else
            {
                if (selChannel.IsInCHAGroup)
                {
                    chA = selChannel;
                    paramsA = elecParams;
                    chB = chA.AttachedChannel;
                    paramsB = paramsA.Copy(ChannelGroup.CHB);
                }
                else
                {
                    chB = selChannel;
                    paramsB = elecParams;
                    chA = chB.AttachedChannel;
                    paramsA= paramsB.Copy(ChannelGroup.CHA);
                }

                return LoadChannels(chA,paramsA, chB,paramsB , true);

            }
        }
        #endregion

        #region Save and Reload

        bool _channelsOpenSaved = false;
        bool _channelsReload = false;
        bool _paramsReload = false;
        ElectricalChannel chaReload = null;
        ElectricalChannel chbReload = null;
        ElectricChannelParams chaParamsReload = null;
        ElectricChannelParams chbParamsReload = null;

        /// <summary>
        /// Snapshot taken for ReloadChannels, which reads these fields and so needs this call
        /// first. It keeps the current channel objects and their params along with the three flags.
        /// </summary>
        public void SaveLoadChannels(bool channelsOpenSaved, bool channelsReload, bool paramsReload)
        {
            _channelsOpenSaved = channelsOpenSaved;
            _channelsReload = channelsReload;
            _paramsReload = paramsReload;
            chaReload = CHA;
            chbReload = CHB;
            chaParamsReload = CHA.ChannelParams;
            chbParamsReload = CHB.ChannelParams;
        }

        /// <summary>
        /// channelsReload reloads both saved channels, with the saved params or their current ones.
        /// channelsOpenSaved reloads through LoadChannels only a group whose enabled state flipped
        /// since the snapshot. Remaining params are loaded straight into the channel objects for
        /// the saved items, without commanding the board.
        /// </summary>
        public bool ReloadChannels()
        {
            bool result = false;
            if (this._channelsReload)
            {
                if (this._paramsReload)
                    result = Electricity.Entity.LoadChannels(this.chaReload, this.chaParamsReload, this.chbReload, this.chbParamsReload);
                else
                    result = Electricity.Entity.LoadChannels(this.chaReload, this.chaReload.ChannelParams, this.chbReload, this.chbReload.ChannelParams);
            }
            else
            {
                if (this._channelsOpenSaved)
                {
                    // XOR is true when exactly one of current and saved is None. Example: saved A
                    // is RTD and current A is None, so A was disabled and the saved channel is
                    // loaded again.
                    bool pickNewA = CHA.Item == ElectricalChannelItem.None ^ chaReload.Item == ElectricalChannelItem.None;
                    bool pickNewB = CHB.Item == ElectricalChannelItem.None ^ chbReload.Item == ElectricalChannelItem.None;

                    if (this._paramsReload)
                    {
                        if (pickNewA || pickNewB)
                        {
                            if (pickNewA && pickNewB)
                            {
                                result = Electricity.Entity.LoadChannels(this.chaReload, this.chaParamsReload, this.chbReload, this.chbParamsReload);
                            }
                            else if (pickNewA)
                            {
                                result = Electricity.Entity.LoadChannels(this.chaReload, this.chaParamsReload);
                                ElectricalChannel.GetChannel(chbReload.Item, ChannelGroup.CHB).Load(this.chbParamsReload, true, false);
                            }
                            else
                            {
                                result = Electricity.Entity.LoadChannels(this.chbReload, this.chbParamsReload);
                                ElectricalChannel.GetChannel(chaReload.Item, ChannelGroup.CHA).Load(this.chaParamsReload, true, false);
                            }
                        }
                        else
                        {
                            ElectricalChannel.GetChannel(chaReload.Item, ChannelGroup.CHA).Load(this.chaParamsReload, true, false);
                            ElectricalChannel.GetChannel(chbReload.Item, ChannelGroup.CHB).Load(this.chbParamsReload, true, false);
                            result = true;
                        }
                    }
                    else
                    {
                        if (pickNewA || pickNewB)
                        {
                            if (pickNewA && pickNewB)
                                result = Electricity.Entity.LoadChannels(this.chaReload, this.chaParamsReload, this.chbReload, this.chbParamsReload);
                            else if (pickNewA)
                                result = Electricity.Entity.LoadChannels(this.chaReload, this.chaParamsReload);
                            else
                                result = Electricity.Entity.LoadChannels(this.chbReload, this.chbParamsReload);
                        }
                        else
                            result = true;

                    }
                }
                else
                {
                    result = true;
                    if (this._paramsReload)
                    {
                        ElectricalChannel.GetChannel(chaReload.Item, ChannelGroup.CHA).Load(this.chaParamsReload, true, false);
                        ElectricalChannel.GetChannel(chbReload.Item, ChannelGroup.CHB).Load(this.chbParamsReload, true, false);
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 刷新通道传感器名称
        /// </summary>
        public void RefrehSensorName()
        {
            // Invokes each channel's own params callback with its current params, so listeners can
            // refresh sensor names.
            if (this.CHA.OnChannelParamsChanged != null)
                this.CHA.OnChannelParamsChanged(this.CHA, this.CHA.ChannelParams);
            if (this.CHB.OnChannelParamsChanged != null)
                this.CHB.OnChannelParamsChanged(this.CHB, this.CHB.ChannelParams);
        }

        /// <summary>
        /// Unchanged channels and params are not resent. The board is commanded only when a code
        /// differs from the current channels, and a failed command returns false before any local
        /// change. A null channel is replaced by the group's empty channel and sends None codes.
        /// </summary>
        bool SetElectricalChannel(ElectricalChannel selChannelA, ElectricChannelParams chAParams,
            ElectricalChannel selChannelB, ElectricChannelParams chBParams)
        {
            if (selChannelA == null && selChannelB == null) return false;
            else
            {
                ElectricalChannelCode chACode = ElectricalChannelCode.None;
                ElectricalChannelCode chASecondCode = ElectricalChannelCode.None;
                ElectricalChannelCode chBCode = ElectricalChannelCode.None;
                ElectricalChannelCode chBSecondCode = ElectricalChannelCode.None;
                if (selChannelA != null)
                {
                      chACode = chAParams.ChannelCode;
                      chASecondCode = chAParams.SecondChannelCode;
                }

                if (selChannelB != null)
                {
                    chBCode = chBParams.ChannelCode;
                    chBSecondCode = chBParams.SecondChannelCode;
                }

                if (chACode != CHA.ChannelCode || chASecondCode != CHA.SecondChannelCode
                    || chBCode != CHB.ChannelCode || chBSecondCode != CHB.SecondChannelCode)
                {
                    if (!SetElectricalChannelCode(chACode, chASecondCode, chBCode, chBSecondCode))
                        return false;
                }

                bool isChAChangeTriggered = false;
                bool isChBChangeTriggered = false;

                //参数设置之前更改本地通道参数 不会触发该事件
                bool isChAParamsChanged = CHA.ChannelParams != chAParams;
                bool isChBParamsChanged = CHB.ChannelParams != chBParams;

                if (selChannelA == null)
                {
                    selChannelA = ElectricalChannel.CHA_None;
                }

                if (selChannelB == null)
                {
                    selChannelB = ElectricalChannel.CHB_None;
                }

                // A swap clears stored switch actions, marks the new channel unstable and clears
                // its samples. On channel A it also starts or ends HART polling, depending on
                // whether the new item is HART.
                if (selChannelA != CHA)
                {
                    isChAChangeTriggered = true;

                    if (CHA.IsSwitchTesting)
                        (CHA as SwitchChannel).ClearSwitchAction();

                    CHA = selChannelA;
                    CHA.SetPVStabled(false);
                    if (CHA.Item == ElectricalChannelItem.HART)
                    {
                        ElectricalChannel.CHA_HART.HART.ClearAllConnectedDevices();
                        ElectricalChannel.CHA_HART.StartToPollDevice();
                    }
                    else
                    {
                        if (ElectricalChannel.CHA_HART.HART != null)
                        {//当更换CHA接口类型后，终止读取hart
                            ElectricalChannel.CHA_HART.HART.ClearAllConnectedDevices();
                            ElectricalChannel.CHA_HART.StopToReadHart();
                            ElectricalChannel.CHA_HART.DeviceConnectedPublished(null,false);
                            ElectricalChannel.CHA_HART.ClearHartProcessItemEvents();
                        }
                    }
                    chaSample.Clear();

                }

                if (selChannelB != CHB)
                {
                    isChBChangeTriggered = true;

                    if (CHB.IsSwitchTesting)
                        (CHB as SwitchChannel).ClearSwitchAction();

                    CHB = selChannelB;
                    CHB.SetPVStabled(false);
                    chbSample.Clear();
                }

                // Recomputes the windows before the over-range reset and events below.
                ReUpdateSamples();
                if (isChAChangeTriggered || isChBChangeTriggered)
                {
                    // A swapped channel reports not over-range. An unchanged one keeps its current
                    // state, and the cached last states are set to match.
                    SetOverRangeChanged(
                        !isChAChangeTriggered && CHA.IsPVOverRange,
                        !isChBChangeTriggered && CHB.IsPVOverRange);
                    _LastCHAPVOverranged = !isChAChangeTriggered && CHA.IsPVOverRange;
                    _LastCHBPVOverranged = !isChBChangeTriggered && CHB.IsPVOverRange;

                    // A selection is saved only when it is not None, so disabling a group keeps
                    // its last chosen item.
                    if (isChAChangeTriggered && selChannelA.Item != ElectricalChannelItem.None)
                        ElectricitySettings.CHASelectedElectricalItem = CHA.Item;
                    if (isChBChangeTriggered && selChannelB.Item != ElectricalChannelItem.None)
                        ElectricitySettings.CHBSelectedElectricalItem = CHB.Item;

                    if (OnChannelChanged != null)
                        OnChannelChanged(this, isChAChangeTriggered, isChBChangeTriggered);

                    // Switch items poll every 100 ms, two HART items every 400 ms, a single HART
                    // item every 300 ms, and others every 200 ms. The interval is set only when a
                    // channel changed.
                    if (CHA.Item == ElectricalChannelItem.Switch || CHB.Item == ElectricalChannelItem.Switch)
                    {
                        this.PollingInterval = 100;
                    }
                    else if (CHA.Item == ElectricalChannelItem.HART || CHB.Item == ElectricalChannelItem.HART)
                    {
                        if (CHA.Item == ElectricalChannelItem.HART && CHB.Item == ElectricalChannelItem.HART)
                        {
                            this.PollingInterval = 400;
                        }
                        else
                        {
                            this.PollingInterval = 300;
                        }
                    }
                    else
                        this.PollingInterval = 200;
                }

                // New params are loaded into the channel, temperature decimals are reapplied, and
                // samples are reset. Both channels' params are saved whether or not they changed.
                if (isChAParamsChanged)
                {
                    CHA.Load(chAParams, false, false);
                    if(CHA is TemperatureSensorChannel)
                    {
                        this.SetChannelDecimalsWhenChannelChanged(CHA as TemperatureSensorChannel);
                    }

                    CHA.SetPVStabled(false);
                    chaSample.Clear();
                }
                CHA.ChannelParams.Save();

                if (isChBParamsChanged)
                {
                    CHB.Load(chBParams, false, false);
                    if (CHB is TemperatureSensorChannel)
                    {
                        this.SetChannelDecimalsWhenChannelChanged(CHB as TemperatureSensorChannel);
                    }
                    CHB.SetPVStabled(false);
                    chbSample.Clear();
                }
                CHB.ChannelParams.Save();

                if (isChAParamsChanged || isChBParamsChanged)
                {
                    if (OnChannelParamsChanged != null)
                        OnChannelParamsChanged(this, isChAParamsChanged, isChBParamsChanged);
                }

                return true;
            }
        }

        /// <summary>
        /// Decimals are reapplied only when the sensor converts to temperature, and only for that
        /// channel's group.
        /// </summary>
        private void SetChannelDecimalsWhenChannelChanged(TemperatureSensorChannel channel)
        {
            if (channel.Sensor != null && channel.Sensor.IsTemperatureConvertible)
            {
                if (channel.IsInCHAGroup)
                {
                    this.SetCH1TempDecimals(ElectricitySettings.CHTemperatureResolution);
                }
                else
                {
                    this.SetCH2TempDecimals(ElectricitySettings.CHTemperatureResolution);
                }
            }
        }

        /// <summary>
        /// Completes a single-channel request with the other group's current channel. A HART
        /// channel in group A is paired with its attached channel and that channel's params instead
        /// of the current B. A reference channel is only assigned locally, then OnChannelChanged is
        /// raised with no A/B change.
        /// </summary>
        bool SetElectricalChannel(ElectricalChannel selChannel, ElectricChannelParams chParams)
        {
            if (selChannel == null) return false;
            else
            {
                switch (selChannel.InChannelGroup)
                {
                    case ChannelGroup.CHA:
                        if(selChannel.Item != ElectricalChannelItem.HART)
                        {
                            return SetElectricalChannel(selChannel, chParams, CHB, CHB.ChannelParams);
                        }
                        else
                        {
                            return SetElectricalChannel(selChannel, chParams, selChannel.AttachedChannel, selChannel.AttachedChannel.ChannelParams);
                        }
                    case ChannelGroup.CHB:
                        return SetElectricalChannel(CHA, CHA.ChannelParams, selChannel, chParams);
                    case ChannelGroup.CHRef:
                        CHRef = selChannel;
                        CHRef.ChannelParams = chParams;

                        if (OnChannelChanged != null)
                            OnChannelChanged(this, false, false);
                        return true;
                }

                return false;
            }
        }

        internal bool SetElectricalChannelCode(ElectricalChannelCode chACode, ElectricalChannelCode chASecondCode,
            ElectricalChannelCode chBCode, ElectricalChannelCode chBSecondCode)
        {
            // Codes are sent as ints. The result is the board's acknowledgement.
            if (Commands.SetCurrentItems((int)chACode, (int)chASecondCode, (int)chBCode, (int)chBSecondCode))
                return true;
            else return false;
        }

        public bool SetChannelsEnable(bool chaEnable, bool chbEnable)
        {
            ElectricalChannel selChannelA = CHA;
            ElectricalChannel selChannelB = CHB;

            // When both are enabled and two channels are attached, A is built from the saved item
            // and B is A's attached channel.
            if (chaEnable && chbEnable != false && IsTwoChannelsAttached)
            {
                ElectricalChannelItem item = ElectricitySettings.CHASelectedElectricalItem;
                selChannelA = ElectricalChannel.GetChannel(item, ChannelGroup.CHA);
                selChannelB = selChannelA.AttachedChannel;
            }
            else
            {

                // Enabling keeps an already active channel and only picks the saved item when the
                // group is None. A HART channel on A forces B to A's attached channel.
                if (chaEnable)
                {
                    if (CHA.Item == ElectricalChannelItem.None)
                    {
                        ElectricalChannelItem item = ElectricitySettings.CHASelectedElectricalItem;
                        selChannelA = ElectricalChannel.GetChannel(item, ChannelGroup.CHA);
                    }
                }
                else
                {
                    selChannelA = ElectricalChannel.CHA_None;
                }

                if (chbEnable)
                {
                    if (selChannelA.Item == ElectricalChannelItem.HART)
                    {
                        selChannelB = selChannelA.AttachedChannel;
                    }
                    else if (CHB.Item == ElectricalChannelItem.None)
                    {
                        ElectricalChannelItem item = ElectricitySettings.CHBSelectedElectricalItem;
                        selChannelB = ElectricalChannel.GetChannel(item, ChannelGroup.CHB);
                    }
                }
                else
                {
                    selChannelB = ElectricalChannel.CHB_None;
                }
            }

            return LoadChannels(selChannelA, selChannelA.ChannelParams, selChannelB, selChannelB.ChannelParams);
        }

        /// <summary>
        /// 设置指定通道开或者关
        /// </summary>
        /// <param name="ch">指定通道</param>
        /// <param name="enable">开关</param>
        /// <returns>设置是否成功</returns>
        public bool SetChannelsEnable(ChannelGroup ch, bool enable)
        {
            // Keeps the enabled state of the other groups, judged by Item not being None, and
            // changes only the given group. An unknown group returns false.
            bool bResult = false;
            switch (ch)
            {
                case ChannelGroup.CHA:
                    bResult = SetChannelsEnable(this.CHRef.Item != ElectricalChannelItem.None, enable, this.CHB.Item != ElectricalChannelItem.None);
                    break;
                case ChannelGroup.CHB:
                    bResult = SetChannelsEnable(this.CHRef.Item != ElectricalChannelItem.None, this.CHA.Item != ElectricalChannelItem.None, enable);
                    break;
                case ChannelGroup.CHRef:
                    bResult = SetChannelsEnable(enable, this.CHA.Item != ElectricalChannelItem.None, this.CHB.Item != ElectricalChannelItem.None);
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// 加载设置三个通道
        /// </summary>
        /// <param name="chRefEnable"></param>
        /// <param name="chaEnable"></param>
        /// <param name="chbEnable"></param>
        /// <returns></returns>
        public bool SetChannelsEnable(bool chRefEnable, bool chaEnable, bool chbEnable)
        {
            ElectricalChannel selChannelA = CHA;
            ElectricalChannel selChannelB = CHB;
            ElectricalChannel selChannelRef = CHRef;

            if (chRefEnable)
            {
                // An enabled reference group that is currently empty becomes the RTD reference
                // channel.
                if (CHRef.Item == ElectricalChannelItem.None)
                {
                    ElectricalChannelItem item = ElectricalChannelItem.RTD;
                    selChannelRef = ElectricalChannel.GetChannel(item, ChannelGroup.CHRef);
                }
            }
            else
            {
                selChannelRef = ElectricalChannel.CHRef_None;
            }
            if (chaEnable)
            {
                if (CHA.Item == ElectricalChannelItem.None)
                {
                    ElectricalChannelItem item = ElectricitySettings.CHASelectedElectricalItem;
                    selChannelA = ElectricalChannel.GetChannel(item, ChannelGroup.CHA);
                }
            }
            else
            {
                selChannelA = ElectricalChannel.CHA_None;
            }

            if (chbEnable)
            {
                if (CHB.Item == ElectricalChannelItem.None)
                {
                    ElectricalChannelItem item = ElectricitySettings.CHBSelectedElectricalItem;
                    selChannelB = ElectricalChannel.GetChannel(item, ChannelGroup.CHB);
                }
            }
            else
            {
                selChannelB = ElectricalChannel.CHB_None;
            }
            return LoadChannels(selChannelRef, selChannelRef.ChannelParams, selChannelA, selChannelA.ChannelParams,
                selChannelB, selChannelB.ChannelParams);
        }

        /// <summary>
        /// 电池板归零
        /// </summary>
        /// <param name="channelCode">归零编码</param>
        public bool Zero(ElectricalChannelCode channelCode)
        {
            // The code is passed to the board as an int. The return value is the board's
            // acknowledgement.
            return Commands.Zero((int)channelCode);
        }

        /// <summary>
        /// 电池板取消归零
        /// </summary>
        /// <param name="channelCode">定位的通道编码</param>
        public bool CancelZero(ElectricalChannelCode channelCode)
        {
            return Commands.CancelZero((int)channelCode);
        }

        /// <summary>
        /// 获取当前电流通道的校准值
        /// </summary>
        /// <param name="role">校准角色 IO-0,Board-1</param>
        /// <param name="itemId">通道编码</param>
        /// <param name="isCalibrated">该通道值是否已校准</param>
        /// <param name="calData">获取的校准值</param>
        /// <returns>获取的校准值是否有效</returns>
        public bool GetCalibrationData(CalibrationRole role, ushort itemId, out bool isCalibrated, out ElectricCalibrationData calData)
        {
            return Commands.GetCalibrationData(role, itemId, out isCalibrated, out calData);
        }

        /// <summary>
        /// 设置A、B通道温度显示单位
        /// </summary>
        /// <param name="unit"></param>
        public void SetTemperatureUnit(TemperatureUnit unit)
        {
            // Sets the unit on every temperature channel object of groups A and B, not only the
            // active ones, so a later switch already uses it. The event then refreshes displays
            // immediately.
            List<ElectricalChannel> channels = new List<ElectricalChannel>();
            channels.AddRange(ElectricalChannel.GetChannels(ChannelGroup.CHA));
            channels.AddRange(ElectricalChannel.GetChannels(ChannelGroup.CHB));
            foreach (ElectricalChannel ch in channels)
            {
                if (ch is TemperatureSensorChannel)
                {
                    (ch as TemperatureSensorChannel).TemperatureUnit = unit;
                }
            }

            if (OnMeasuringValueChanged != null)
            {
                OnMeasuringValueChanged(this, CHA.PV, CHB.PV, CJCA.PV, CJCB.PV);
            }
        }



        /// <summary>
        /// Returns true only when the given id is bound to a group's RTD channel and that group
        /// currently uses the RTD item.
        /// </summary>
        public bool IsSensorUnderUse(Guid id)
        {
            if ((ElectricalChannel.CHA_RTD as RTDChannel).Sensor != null)
            {
                TemperatureSensorInfo chA = (ElectricalChannel.CHA_RTD as RTDChannel).Sensor.BindingSensorInfo as TemperatureSensorInfo;
                if (chA != null && chA.Id.Equals(id))
                {
                    if (CHA.Item == ElectricalChannelItem.RTD)
                        return true;
                }
            }

            if ((ElectricalChannel.CHB_RTD as RTDChannel).Sensor != null)
            {
                TemperatureSensorInfo chB = (ElectricalChannel.CHB_RTD as RTDChannel).Sensor.BindingSensorInfo as TemperatureSensorInfo;
                if (chB != null && chB.Id.Equals(id))
                {
                    if (CHB.Item == ElectricalChannelItem.RTD)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 重启ref在线检测
        /// </summary>
        public void RestartExtOnline()
        {
            // Resets the cache to offline and Ordinary. If the board reports the reference as
            // online, that difference goes through the debounce and leads to a fresh publish.
            IsRefOnline = false;
            RefSensorCategory = ReferenceSensorCategory.Ordinary;
        }

        /// <summary>
        /// Returns an empty string for every group.
        /// </summary>
        public string GetChannelName(ChannelGroup ch)
        {
            return string.Empty;
        }

        /// <summary>
        /// 设置毫安单位小数位数
        /// </summary>
        /// <param name="decimals"></param>
        public void SetMilliAmpereDecimals(int decimals)
        {
            // Sets decimals on the static channel objects of both groups, active or not.
            ElectricalChannel.CHA_mA.Decimals = decimals;
            ElectricalChannel.CHB_mA.Decimals = decimals;
        }
        /// <summary>
        /// 设置伏特单位小数位数
        /// </summary>
        /// <param name="decimals"></param>
        public void SetVoltageDecimals(int decimals)
        {
            ElectricalChannel.CHA_V.Decimals = decimals;
            ElectricalChannel.CHB_V.Decimals = decimals;
        }

        /// <summary>
        /// 设置外部通道小数位数
        /// </summary>
        /// <param name="decimals"></param>
        public void SetExternalDecimals(int decimals)
        {
            // Applies to the PRT channel and whichever reference channel is current.
            PRT.Decimals = decimals;
            CHRef.Decimals = decimals;
        }

        /// <summary>
        /// 设置CH1通道温度单位小数位数
        /// </summary>
        /// <param name="decimals"></param>
        public void SetCH1TempDecimals(int decimals)
        {
            ElectricalChannel.CHA_RTD.Decimals = decimals;
            (ElectricalChannel.CHA_TC as TCChannel).Decimals = decimals;
        }

        /// <summary>
        /// 设置CH2通道温度单位小数位数
        /// </summary>
        /// <param name="decimals"></param>
        public void SetCH2TempDecimals(int decimals)
        {
            ElectricalChannel.CHB_RTD.Decimals = decimals;
            ElectricalChannel.CHB_TC.Decimals = decimals;
        }

        /// <summary>
        /// 更新当前设备的机型类型
        /// </summary>
        /// <param name="cate">设备机型</param>
        public void UpdateCategory(int cate)
        {
            // Only MeteringFurnace and Normal are accepted, and an unchanged category does
            // nothing. The local category changes only after the board accepts it.
            ElectricCategory ecate = (ElectricCategory)cate;
            if (Category != ecate)
            {
                if (cate == (int)ElectricCategory.MeteringFurnace || cate == (int)ElectricCategory.Normal)
                {
                    if (Commands.SetProductType(ecate))
                    {
                        Category = ecate;
                    }
                }
            }
        }
    }
}
