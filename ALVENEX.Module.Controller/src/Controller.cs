/*
 * Drives a dry-block temperature control board over one shared serial port and presents it as a
 * temperature channel, along with the enums and delegates its callers use. StartInitializer runs a
 * background thread that retries Initialize, power-cycling the board once, and on success starts
 * the polling loop. The polling loop fetches live data every 200 ms and hands each sample to
 * UpdateLiveData, which updates status, reference, PV, stability and target arrival and raises the
 * change events. Control requests all pass through SendControl, which sends the parameters and,
 * only once the board accepts them, mirrors the new status locally. The board works in Celsius,
 * while public targets and limits use the channel's TemperatureUnit and are converted at each
 * boundary. Entity is a lazily created singleton, and static flags plus a ManualResetEvent tell
 * other code when initialization finished and whether it succeeded.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ALVENEX.Core;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Controller.Diagnosis;
using ALVENEX.Module.Controller.Features;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.SensorLib;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 主控模块类型
    /// </summary>
    public enum ControllerType
    {
        /// <summary>
        /// Unknown is the first member, so it has the value 0 and is what default(ControllerType)
        /// and any unset field of this type hold.
        /// </summary>
        Unknown,
        /// <summary>
        /// 低温
        /// </summary>
        LowTemperatureDryBlock,
        /// <summary>
        /// 高温
        /// </summary>
        HighTemperatureDryBlock
    }

    /// <summary>
    /// 主控控制状态
    /// </summary>
    public enum ControlStatus
    {
        /// <summary>
        /// Unkown is pinned to -1 so that it sits outside the range of real states, which run from
        /// Measure = 0 to Test = 5. Because every value is explicit, reordering members keeps their
        /// numbers.
        /// </summary>
        Unkown = -1,
        /// <summary>
        /// 测量中
        /// </summary>
        Measure = 0, 
        /// <summary>
        /// 控制中
        /// </summary>
        Control = 1,
        /// <summary>
        /// 半自动控制中
        /// </summary>
        SemiAutoControl = 2,
        /// <summary>
        /// 手动状态
        /// </summary>
        Manual = 3,
        /// <summary>
        /// 维护状态
        /// </summary>
        Maintenance = 4,
        /// <summary>
        /// 模块自测中
        /// </summary>
        Test = 5
    }

    /// <summary>
    /// Auto is listed first, so it has the value 0 and is the default for an unset field of this
    /// type.
    /// </summary>
    public enum AutoControlMode
    {
        Auto,
        SemiAuto
    }


    public enum ControllerCategories
    {
        /// <summary>
        /// Unknow is the only member, so it has the value 0 and every default or unset value of
        /// this type is Unknow.
        /// </summary>
        Unknow,
    }

    /// <summary>
    /// The values are implicit, Base = 0 and DiagnosisEx = 1. Inserting a member before DiagnosisEx
    /// would renumber it.
    /// </summary>
    public enum LiveDataType
    {
        /// <summary>
        /// 核心数据
        /// </summary>
        Base, 
        /// <summary>
        /// 诊断数据
        /// </summary>
        DiagnosisEx
    }

    /// <summary>
    /// 运行模式
    /// </summary>
    public enum RunMode
    {
        /// <summary>
        /// 正常模式
        /// </summary>
        Normal,

        /// <summary>
        /// 控制电校准模式
        /// </summary>
        ControlElectricCal,

        /// <summary>
        /// 温场校准模式
        /// </summary>
        TemperatureFieldCal
    }

    /// <summary>
    /// 校对项
    /// </summary>
    public enum ControllerCalibrationItem : byte
    {
        /// <summary>
        /// 指示校正
        /// </summary>
        IndicationCorrection = 2,
        /// <summary>
        /// 温度场校准
        /// </summary>
        TemperatureField = 3,
        /// <summary>
        /// 交流电压校准
        /// </summary>
        ACVolt = 1
    }

    /// <summary>
    /// CJC类型枚举
    /// </summary>
    public enum ControllerCJCType
    {
        /// <summary>
        /// 内部CJC
        /// </summary>
        [EnumDescription("Int CJC")]
        Int,
        /// <summary>
        /// 外部CJC
        /// </summary>
        [EnumDescription("Ext CJC")]
        Ext,
        /// <summary>
        /// 固定CJC
        /// </summary>
        [EnumDescription("Fixed")]
        Fixed

    }


    /// <summary>
    /// 使用的干井参考温度的类型
    /// </summary>
    public enum ReferenceSensorType
    {
        /// <summary>
        /// 只使用RTD
        /// </summary>
        RTD,
        /// <summary>
        /// 只使用TC
        /// </summary>
        TC
    }

    /// <summary>
    /// 外部温度参考类型枚举
    /// </summary>
    public enum ExtRefSource
    {
        /// <summary>
        /// 外部温度通道
        /// </summary>
        ExtChannel = 0,

        /// <summary>
        /// 其他来源
        /// </summary>
        OtherSource = 1
    }

    /// <summary>
    /// Raised by SetControlParams after the board accepts new options, and only when the enabled
    /// flag or either bound differs from the saved limits; the argument is the newly saved limits.
    /// </summary>
    public delegate void OnSetpointLimitsChangedEventHandler(Controller sender, SetpointLimits setpointLimits);

    /// <summary>
    /// 通讯模块状态切换事件
    /// </summary>
    public delegate void OnControllingStatusChangedEventHandler(Controller sender, ControlStatus status);

    /// <summary>
    /// 压力稳定状态更改事件
    /// </summary>
    public delegate void OnPressureStabledChangedEventHandler(Controller sender, bool stabled);

    /// <summary>
    /// Raised by UpdateLiveData when a live sample reports a different reference, and by
    /// SetControlTemperatureReference after the board accepts a new one.
    /// </summary>
    public delegate void OnReferenceChangedEventHandler(Controller sender, TemperatureReference refType);

    /// <summary>
    /// 同步外部参考温度的Profile
    /// </summary>
    public delegate void OnExtChannelParamsChangedHandler(ExternalReferenceChannel sender, ExternalRefTemperatureParams config);


    /// <summary>
    /// 端口开启关闭事件
    /// </summary>
    public delegate void OnlineStatusChangedHandler(ExternalReferenceChannel sender, bool isOnline);

    /// <summary>
    /// UI界面智能通道弹出设置温度传感器Dialog事件
    /// </summary>
    /// <param name="sender">触发的参考通道</param>
    /// <returns>返回选择的传感器</returns>
    public delegate TemperatureSensorInfo OnSensorSelectionUINotifyHandler(ExternalReferenceChannel sender);

    /// <summary>
    /// 智能传感器读取FEEPROM失败事件
    /// </summary>
    /// <param name="sender">触发的参考通道</param>
    /// <returns>返回选择的传感器</returns>
    public delegate TemperatureSensorInfo OnSmartSensorInfoAbnormalUINotifyHandler(ExternalReferenceChannel sender,SmartReferenceSensorInfo exSensorInfo);
}

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 主控（干井温度控制板）模块：经CppiV3协议在COM3上与控制板通讯，同时作为控制温度通道。
    /// 温度在控制板上以摄氏温度处理，通道的PV、目标值与量程为当前温度单位。
    /// </summary>
    public class Controller : TemperatureChannel, IModule
    {
        /// <summary>
        /// bInit carries the value passed to ReportInitialized: true after a successful start or
        /// when polling finds the board again, false after a failed start or after ten failed polls
        /// in a row.
        /// </summary>
        public delegate void OnControllerInitializedHandle(bool bInit);

        /// <summary>
        /// 初始化完成事件（手动复位，初始化线程结束时置位，无论成功与否）
        /// </summary>
        public static readonly ManualResetEvent ControllerInitializeFinishedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set to true by ReportInitialized and not set back to false anywhere in this class,
        /// including StartInitializer, which only resets the wait event.
        /// </summary>
        public static bool IsControllerInitializeFinished = false;
        /// <summary>
        /// Holds the outcome of the latest ReportInitialized call, so the polling loop can flip it
        /// back and forth as the board goes offline and comes back.
        /// </summary>
        public static bool IsControllerInitializedOk = false;
        /// <summary>
        /// A plain delegate field rather than an event, so assigning it replaces any earlier
        /// handler; it is invoked on the initializer thread or the polling thread.
        /// </summary>
        public static OnControllerInitializedHandle OnControllerInitialized = null;

        /// <summary>
        /// 模拟状态：为真时实时数据取自SimulateLivedata/SimulateDiagnosisdata，不访问控制板
        /// </summary>
        public static bool IsSimulateState = false;
        public static LiveData SimulateLivedata = new LiveData();
        public static DiagnosisLiveData SimulateDiagnosisdata = new DiagnosisLiveData();

        /// <summary>
        /// Passed to ControlCommands with commClient, so every command built by Commands targets
        /// this board address.
        /// </summary>
        public const byte Address = 0x01;
        /// <summary>
        /// commClient must stay above Commands, which reads it in its initializer.
        /// </summary>
        private static iSerialCommClient commClient = new iSerialCommClient("COM3", 115200, Parity.None, 8, StopBits.One);
        /// <summary>
        /// The single command object used by the initializer thread, the polling thread and every
        /// caller thread that sends control requests.
        /// </summary>
        public static readonly ControlCommands Commands = new ControlCommands(commClient, Address);

        /// <summary>
        /// Exposes the same port object that Commands sends through, not a separate connection.
        /// </summary>
        public static iSerialCommClient CommClient
        {
            get { return commClient; }
        }

        private static readonly object syncObject = new object();
        private static Controller entity = null;

        /// <summary>
        /// On first use the instance is created under syncObject, so two threads racing on that
        /// first access still end up with one Controller.
        /// </summary>
        public static Controller Entity
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner one catches a
                // thread that created it while this one waited for the lock.
                if (entity == null)
                {
                    lock (syncObject)
                    {
                        if (entity == null)
                        {
                            entity = new Controller();
                        }
                    }
                }
                return entity;
            }
        }

        #region 电源与初始化

        /// <summary>
        /// 控制板电源打开（电源开关低电平有效）
        /// </summary>
        public static bool PowerOn()
        {
            // The power switch is active low. With &&, SetIOMode is skipped when SetLevel fails,
            // and the result is true only when both calls succeed; the level is written before the
            // pin is made an output.
            return SelreFen.OS.Platform.GPIO.SetLevel(Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOLevel.LOW)
                && SelreFen.OS.Platform.GPIO.SetIOMode(Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        /// 控制板电源关闭
        /// </summary>
        public static bool PowerOff()
        {
            // Same sequence as PowerOn but drives the pin HIGH, which switches the board off.
            return SelreFen.OS.Platform.GPIO.SetLevel(Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOLevel.HIGH)
                && SelreFen.OS.Platform.GPIO.SetIOMode(Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        /// 启动控制器初始化线程
        /// </summary>
        public static void StartInitializer()
        {
            // Resetting the event makes waiters block until this run's ReportInitialized sets it
            // again; each call starts a new background thread, which does not keep the process
            // alive.
            ControllerInitializeFinishedEvent.Reset();
            Thread initThread = new Thread(OnControllerInitializeProc) { IsBackground = true };
            initThread.Start();
        }

        /// <summary>
        /// Calls Initialize at most six times. A 500 ms pause follows every failure, and a single
        /// power cycle with 1 s on each side separates the two rounds, so a board that never
        /// answers costs about 3×0.5 + 2 + 3×0.5 = 5 s plus the time spent in the attempts
        /// themselves.
        /// </summary>
        private static void OnControllerInitializeProc()
        {
            bool isInit = false;
            // Three tries, then one power cycle and three more tries.
            for (int reset = 0; reset < 2 && !isInit; reset++)
            {
                for (int retry = 0; retry < 3; retry++)
                {
                    if (Entity.Initialize())
                    {
                        isInit = true;
                        break;
                    }
                    Thread.Sleep(500);
                }
                // reset == 0 limits the power cycle to the gap between the rounds; after the
                // second round fails the loop simply ends.
                if (!isInit && reset == 0)
                {
                    LogHelper.WriteInfo(typeof(Controller), "Controller reset power!");
                    PowerOff();
                    Thread.Sleep(1000);
                    PowerOn();
                    Thread.Sleep(1000);
                }
            }

            // On failure neither this polling loop nor the external reference channel is started,
            // so nothing here probes the board again until StartInitializer is called again.
            if (isInit)
            {
                // The diagnosis items depend on the controller type read by Initialize.
                ControlBoardMapping.InitDiagItems();
                Entity.Start();
                ExternalReferenceChannel.Entity.Start();
            }
            // Runs on success and failure alike, so threads waiting on
            // ControllerInitializeFinishedEvent are always released.
            ReportInitialized(isInit);
        }

        /// <summary>
        /// 初始化结束时，以及运行中控制板失联或恢复时：置标志，通知界面，运行上电诊断（在线项203）
        /// </summary>
        private static void ReportInitialized(bool isInit)
        {
            // Also called from the polling loop when the board drops out or returns, so the
            // callback and the power-on diagnosis can run several times, on that thread.
            IsControllerInitializedOk = isInit;
            IsControllerInitializeFinished = true;
            if (OnControllerInitialized != null)
                OnControllerInitialized(isInit);
            // The event is set only after the flags and callback, so a thread woken by it already
            // sees both flags updated.
            ControllerInitializeFinishedEvent.Set();
            ControlBoardPowerOnDiagnosis.PowerOnDiagnosis();
        }

        /// <summary>
        /// 打开端口并读取控制板的标识、版本、量程，下发控制参考与控制参数
        /// </summary>
        public override bool Initialize()
        {
            // Each step must succeed before the next one runs. A false return keeps whatever
            // values earlier steps already stored, and ModuleStatus becomes Online only on the
            // final step. Exceptions are logged and turned into false so the retry loop can
            // continue.
            try
            {
                // Connects only when the port is not already open, so later attempts reuse a port
                // that an earlier attempt opened.
                if (!commClient.IsOpen && !commClient.Connect())
                    return false;

                iVersion sw, hw;
                string sn;
                // Short-circuit evaluation skips the later reads once one fails, leaving the
                // properties untouched for that attempt.
                if (!Commands.GetFirmwareVersion(out sw) || !Commands.GetHardwareVersion(out hw) || !Commands.GetSerialNumber(out sn))
                    return false;
                SWVersion = sw;
                HWVersion = hw;
                SN = sn;
                // The type is decided only by whether the hardware version text contains "-HC";
                // any other text, including an empty one, counts as low temperature and selects
                // LowControllerFeature.
                ControllerType = hw.Text.Contains("-HC") ? ControllerType.HighTemperatureDryBlock : ControllerType.LowTemperatureDryBlock;
                CtrlFeature = ControllerType == ControllerType.LowTemperatureDryBlock ? new LowControllerFeature() : new ControllerFeature();

                float lrv, urv;
                if (!Commands.GetControllerRange(out lrv, out urv))
                    return false;
                // The board's range is stored as the inner range in Celsius. SetRangeUnit then
                // re-expresses the channel in the system unit while keeping the target
                // temperature.
                InnerUnitId = (short)TemperatureUnit.C.Id;
                InnerLRV = lrv;
                InnerURV = urv;
                SetRangeUnit(SystemSettings.SystemTemperatureUnit);

                // The settings are keyed by the controller type name and bounded by the selected
                // feature's slew rates, so this must follow the type detection above.
                ControlConfigSettings.Initialize(ControllerType.ToString(), CtrlFeature.MinControlRate, CtrlFeature.MaxControlRate);
                Decimals = ControlConfigSettings.ControlResolution;
                // Defaults are built only when no options exist yet, so later attempts keep them.
                // DefaultOptions reads ControllerType and the inner range, which is why it runs
                // after both are set.
                if (ctrlOptions == null)
                    ctrlOptions = DefaultOptions();

                LiveData live;
                // NaN is sent in place of an external reference temperature on this first read.
                if (!Commands.GetLiveData((byte)LiveDataType.Base, float.NaN, out live))
                    return false;
                UpdateLiveData(live);
                // Sends back the reference that UpdateLiveData just took from the board's
                // MeasureConfig, so the board and tempReference agree before the module is marked
                // online.
                if (!Commands.SetControlSystemConfig(TempReference))
                    return false;
                ModuleStatus = ModuleStatus.Online;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Controller), ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Low-temperature boards get the L_ tolerances and every other type gets the H_ ones.
        /// Setpoint limits start disabled and span the whole inner range in Celsius.
        /// </summary>
        ControlOptions DefaultOptions()
        {
            ControlOptions options = new ControlOptions();
            bool low = ControllerType == ControllerType.LowTemperatureDryBlock;
            options.SlewRatePerMintue = CtrlFeature.MaxControlRate;
            options.StabilizationDwellMinutes = DefaultConfig.DwellTime;
            options.StabilityToleranceCelsius = low ? DefaultConfig.L_DefaultStable : DefaultConfig.H_DefaultStable;
            options.TargetToleranceCelsius = low ? DefaultConfig.L_DefaultTargetTolerance : DefaultConfig.H_DefaultTargetTolerance;
            options.SetpointLimits = new SetpointLimits() { Enabled = false, Lower = InnerLRV, Upper = InnerURV };
            return options;
        }

        #endregion

        #region 轮询

        /// <summary>
        /// Null means no polling thread has been started, or Stop has released it.
        /// </summary>
        Thread tRunning = null;
        /// <summary>
        /// Checked at the top of each loop pass, so a stop request takes effect within one poll
        /// plus one 200 ms sleep.
        /// </summary>
        bool bExitRunningThread = false;
        /// <summary>
        /// The pause in milliseconds after each poll, whether that poll succeeded or failed.
        /// </summary>
        int pollingInterval = 200;

        /// <summary>
        /// A second call while a thread is held does nothing.
        /// </summary>
        public void Start()
        {
            if (tRunning == null)
            {
                bExitRunningThread = false;
                tRunning = new Thread(OnRunning) { IsBackground = true };
                tRunning.Start();
            }
        }

        /// <summary>
        /// Waits at most one second for the loop to finish and then drops the thread reference
        /// either way.
        /// </summary>
        public void Stop()
        {
            bExitRunningThread = true;
            if (tRunning != null)
            {
                tRunning.Join(1000);
                tRunning = null;
            }
        }

        /// <summary>
        /// tick counts polls: samples 1 to 4 ask for Base data and the fifth for DiagnosisEx, so
        /// one poll in five carries diagnosis data. failures counts consecutive failed polls and is
        /// cleared by any success.
        /// </summary>
        private void OnRunning()
        {
            int failures = 0;
            int tick = 0;
            while (!bExitRunningThread)
            {
                // Every fifth poll asks for the diagnosis block as well.
                byte type = (byte)(++tick % 5 == 0 ? LiveDataType.DiagnosisEx : LiveDataType.Base);
                // The external channel's raw Celsius value goes along with each request only while
                // that channel is available; otherwise NaN is sent.
                double ext = ExternalReferenceChannel.Entity.IsAvailable ? ExternalReferenceChannel.Entity.PVRawCelsuis : double.NaN;
                LiveData live;
                if (Commands.GetLiveData(type, (float)ext, out live))
                {
                    failures = 0;
                    // Read before ModuleStatus is overwritten, so found is true only on the first
                    // success after an offline report.
                    bool found = ModuleStatus == ModuleStatus.Offline;
                    ModuleStatus = ModuleStatus.Online;
                    UpdateLiveData(live);
                    if (found)
                        ReportInitialized(true);
                }
                else if (++failures == 10)
                {
                    // 控制板失联：实时数据无效，状态未知，如初始化失败时一样报告
                    ModuleStatus = ModuleStatus.Offline;
                    // The placeholder keeps the current reference in MeasureConfig so no reference
                    // change is raised, while the Unkown status raises a status change and clears
                    // IsControlling.
                    UpdateLiveData(new LiveData() { Status = ControlStatus.Unkown, MeasureConfig = (byte)tempReference });
                    ReportInitialized(false);
                }
                Thread.Sleep(pollingInterval);
            }
        }

        /// <summary>
        /// 按实时数据更新状态、PV、稳定与到达，并触发相应事件
        /// </summary>
        private void UpdateLiveData(LiveData live)
        {
            // Runs on the polling or initializer thread, and any events it raises run there too.
            // Temperatures in the sample are Celsius.
            livedata = live;
            ControlStatus status = live.Status;
            if (status != this.status)
            {
                this.status = status;
                if (OnControllingStatusChanged != null)
                    OnControllingStatusChanged(this, status);
            }
            TemperatureReference reference = (TemperatureReference)live.MeasureConfig;
            if (reference != tempReference)
            {
                tempReference = reference;
                if (OnReferenceChanged != null)
                    OnReferenceChanged(this, reference);
            }
            // Converts the board's Celsius reading into the channel's current unit before storing
            // it as the process value.
            SetProcessValues(TemperatureUnit.ConvertFromCelsius(live.Temperature, TemperatureUnit));
            PVStabled = live.IsStabled;
            // stabledSince marks the first stable sample of a run, stays unchanged while samples
            // remain stable, and returns to MinValue at the first unstable one.
            if (stabledSince == DateTime.MinValue && live.IsStabled)
                stabledSince = DateTime.Now;
            else if (!live.IsStabled)
                stabledSince = DateTime.MinValue;
            // Arrival needs an active control state, a stable sample and a Celsius gap within
            // tolerance. With a target of 100 °C and a tolerance of 0.1, a stable 100.05 counts as
            // arrived and 100.2 does not.
            TargetArrived = IsControlling && live.IsStabled
                && Math.Abs(live.Temperature - TargetValueCelsius) <= CtrlOptions.TargetToleranceCelsius;
        }

        #endregion

        #region 模块属性

        public IDispatcher Dispatcher
        {
            get { return Commands.Dispatcher; }
        }

        string sn = string.Empty;
        public string SN
        {
            get { return sn; }
            private set { sn = value; }
        }

        iVersion swVersion = new iVersion();
        public iVersion SWVersion
        {
            get { return swVersion; }
            private set { swVersion = value; }
        }

        iVersion hwVersion = new iVersion();
        public iVersion HWVersion
        {
            get { return hwVersion; }
            private set { hwVersion = value; }
        }

        ModuleStatus moduleStatus = ModuleStatus.None;
        public ModuleStatus ModuleStatus
        {
            get { return moduleStatus; }
            private set { moduleStatus = value; }
        }

        /// <summary>
        /// False both before the first successful Initialize (ModuleStatus.None) and after the
        /// polling loop marks the board Offline.
        /// </summary>
        public override bool IsOnline
        {
            get { return ModuleStatus == ModuleStatus.Online; }
        }

        /// <summary>
        /// Builds a new one-element array holding this channel on every call.
        /// </summary>
        public IChannel[] Channels
        {
            get { return new IChannel[] { this }; }
        }

        /// <summary>
        /// Shows this channel's image under the internal reference and the external reference
        /// channel's image under any other reference.
        /// </summary>
        public Image RefImage
        {
            get { return IsInternalReference ? Image : ExternalReferenceChannel.Entity.Image; }
        }

        /// <summary>
        /// 单位改变时目标值随之换算
        /// </summary>
        protected override void SetRangeUnit(Unit newUnit)
        {
            // The target is captured in Celsius before the base call and converted afterwards into
            // whatever TemperatureUnit is at that point, so the target temperature itself does not
            // move.
            double celsius = TargetValueCelsius;
            base.SetRangeUnit(newUnit);
            TargetValue = TemperatureUnit.ConvertFromCelsius(celsius, TemperatureUnit);
        }

        #endregion

        #region 控制属性

        /// <summary>
        /// Stays Unknown until Initialize reads the hardware version.
        /// </summary>
        public ControllerType ControllerType { get; private set; }

        public bool IsHighTemperatureDryBlock
        {
            get { return ControllerType == ControllerType.HighTemperatureDryBlock; }
        }

        /// <summary>
        /// Starts as the base feature set; Initialize replaces it once the controller type is
        /// known.
        /// </summary>
        ControllerFeature ctrlFeature = new ControllerFeature();
        public ControllerFeature CtrlFeature
        {
            get { return ctrlFeature; }
            private set { ctrlFeature = value; }
        }

        ControlOptions ctrlOptions = null;
        /// <summary>
        /// Created on first read when still null. If read before Initialize, the defaults are built
        /// while ControllerType is Unknown, which takes the non-low tolerances, and Initialize then
        /// keeps those options because the field is no longer null.
        /// </summary>
        public ControlOptions CtrlOptions
        {
            get
            {
                if (ctrlOptions == null)
                    ctrlOptions = DefaultOptions();
                return ctrlOptions;
            }
        }

        /// <summary>
        /// Replaced as a whole by UpdateLiveData on every sample, so a caller holding an earlier
        /// reference keeps that older sample.
        /// </summary>
        LiveData livedata = new LiveData();
        public LiveData Livedata
        {
            get { return livedata; }
        }

        ControlStatus status = ControlStatus.Unkown;
        public ControlStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// Compares the board's own target with its temperature in Celsius. With a tolerance of
        /// 0.1, a target of 50 and a temperature of 20 gives Heating, the reverse gives
        /// Refrigerating, and a gap within ±0.1 gives Controlling. Manual, Maintenance and Test go
        /// through the same comparison.
        /// </summary>
        public ControlFurnaceStatus StatusFurnace
        {
            get
            {
                if (status == ControlStatus.Unkown)
                    return ControlFurnaceStatus.Unknow;
                if (status == ControlStatus.Measure)
                    return ControlFurnaceStatus.Measuring;
                if (livedata.TargetTemperature > livedata.Temperature + CtrlOptions.TargetToleranceCelsius)
                    return ControlFurnaceStatus.Heating;
                if (livedata.TargetTemperature < livedata.Temperature - CtrlOptions.TargetToleranceCelsius)
                    return ControlFurnaceStatus.Refrigerating;
                return ControlFurnaceStatus.Controlling;
            }
        }

        /// <summary>
        /// Every known status except Measure counts as controlling, Manual, Maintenance and Test
        /// included.
        /// </summary>
        public bool IsControlling
        {
            get { return status != ControlStatus.Measure && status != ControlStatus.Unkown; }
        }

        public bool IsStabled
        {
            get { return PVStabled; }
        }

        /// <summary>
        /// MinValue is the marker for "not stable".
        /// </summary>
        DateTime stabledSince = DateTime.MinValue;
        /// <summary>
        /// 已稳定的时间（mm:ss），未稳定时为空
        /// </summary>
        public string StabledTimeText
        {
            // Minutes are not wrapped at 60: 125 s gives "02:05", and 61 min 5 s gives "61:05".
            get
            {
                if (stabledSince == DateTime.MinValue)
                    return string.Empty;
                TimeSpan span = DateTime.Now - stabledSince;
                return string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
            }
        }

        /// <summary>
        /// 重新计算稳定剩余时间：从当前时刻重新计时
        /// </summary>
        public void ReCalculateResidualTime()
        {
            // Restarts the count only while already stable; an unstable block stays at MinValue.
            if (stabledSince != DateTime.MinValue)
                stabledSince = DateTime.Now;
        }

        /// <summary>
        /// Starts as Int and afterwards follows the board's MeasureConfig and accepted reference
        /// changes.
        /// </summary>
        TemperatureReference tempReference = TemperatureReference.Int;
        public TemperatureReference TempReference
        {
            get { return tempReference; }
        }

        public bool IsInternalReference
        {
            get { return tempReference == TemperatureReference.Int; }
        }

        /// <summary>
        /// 控制温度（当前单位）
        /// </summary>
        public double Temperature
        {
            get { return PV; }
        }

        public string TemperatureText
        {
            get { return PVText; }
        }

        /// <summary>
        /// Formats the board's internal reference reading after converting it from Celsius into the
        /// current unit, using the channel's decimals.
        /// </summary>
        public string IntRefTemperatureText
        {
            get { return TextConverter.Format(TemperatureUnit.ConvertFromCelsius(livedata.IntRefTemperature, TemperatureUnit), Decimals); }
        }

        public double TargetValueCelsius
        {
            // SetTargetValue, SetTarget, SetControl and every other control call use this Celsius
            // value when they talk to the board.
            get { return TemperatureUnit.ConvertToCelsius(TargetValue, TemperatureUnit); }
        }

        /// <summary>
        /// 输出功率比例（-1~1，负值为制冷）
        /// </summary>
        public double OutputPowerPercent
        {
            // Clamps to [-1, 1], so a feature value of 1.3 is reported as 1 and -1.4 as -1.
            get { return Math.Min(1, Math.Max(-1, CtrlFeature.OutputPower)); }
        }

        /// <summary>
        /// 风扇转速比例（0~1）
        /// </summary>
        public double FanSpeedPercent
        {
            // Clamps the board's main fan target into [0, 1].
            get { return Math.Min(1, Math.Max(0, livedata.MainFanTargetSpeed)); }
        }

        /// <summary>
        /// 控温速率范围（℃/min）
        /// </summary>
        public double MaxControlSpeed
        {
            // Both bounds come from ControlConfigSettings, which Initialize sets up from the
            // feature's minimum and maximum rates.
            get { return ControlConfigSettings.MaxSlewRateCelsius; }
        }

        public double MinControlSpeed
        {
            get { return ControlConfigSettings.MinSlewRateCelsius; }
        }

        public SetpointLimits SetpointLimits
        {
            get { return CtrlOptions.SetpointLimits; }
        }

        /// <summary>
        /// 设定点下限/上限（当前单位，如LRV/URV），启用限制时取限制值（限制与控制器量程为℃）
        /// </summary>
        public double SetpointLower
        {
            // Works in Celsius and converts at the end. With the unlimited lower bound at -30 °C
            // and an enabled limit of -10, the result is -10; a limit of -40 gives -30; with
            // limits disabled it is -30.
            get { return TemperatureUnit.ConvertFromCelsius(SetpointLimits.Enabled ? Math.Max(SetpointLimits.Lower, SetpointLowerNoLimit) : SetpointLowerNoLimit, TemperatureUnit); }
        }

        public double SetpointUpper
        {
            // Mirror of SetpointLower using Math.Min, so an enabled upper limit can only narrow
            // the unlimited upper bound, never widen it.
            get { return TemperatureUnit.ConvertFromCelsius(SetpointLimits.Enabled ? Math.Min(SetpointLimits.Upper, SetpointUpperNoLimit) : SetpointUpperNoLimit, TemperatureUnit); }
        }

        public double SetpointLowerNoLimit
        {
            // In Celsius, as both SetpointLower and the unlimited check in SetTarget treat it.
            get { return CtrlFeature.SetpointLowerNoLimit; }
        }

        public double SetpointUpperNoLimit
        {
            get { return CtrlFeature.SetpointUpperNoLimit; }
        }

        /// <summary>
        /// These read straight from the current feature object, so their values change when
        /// Initialize swaps CtrlFeature.
        /// </summary>
        public double StabilityLowerLimit { get { return CtrlFeature.StabilityLowLimit; } }
        public double StabilityUpperLimit { get { return CtrlFeature.StabilityHightLimit; } }
        public double TargetToleranceLowerLimit { get { return CtrlFeature.TargetToleranceLowerLimit; } }
        public double TargetToleranceUpperLimit { get { return CtrlFeature.TargetToleranceUpperLimit; } }
        public int ControllerCalDwellMinutes { get { return CtrlFeature.ControllerCalDwellMinutes; } }
        public float TempFieldTolerance { get { return CtrlFeature.TempFieldTolerance; } }

        /// <summary>
        /// 上行过温保护：块温超过控制器量程上限
        /// </summary>
        public bool IsControlUpOnTrip
        {
            // Compares the raw block reading with the inner upper range bound, both in Celsius,
            // and is false whenever the board is measuring or unknown.
            get { return IsControlling && livedata.CurrentTemperatureRaw > InnerURV; }
        }

        /// <summary>
        /// 软关断：内参温度超过该温度时停止加热
        /// </summary>
        public bool SoftTurnOffEnabled
        {
            // Reads false while InnerURV is NaN, whatever value was last written to the setter.
            get { return softTurnOffEnabled && !float.IsNaN(InnerURV); }
            set { softTurnOffEnabled = value; }
        }

        bool softTurnOffEnabled = true;

        /// <summary>
        /// The threshold comes from the feature object, in Celsius.
        /// </summary>
        public double SoftTurnOffTemperatureCelsius
        {
            get { return CtrlFeature.PVOverRangeTemperatureUpper; }
        }

        /// <summary>
        /// 各诊断项异常位（位序号 = 诊断码 - 201）
        /// </summary>
        public uint _isControlExceptionExist = 0;

        #endregion

        #region 控制操作

        /// <summary>
        /// 下发控制参数；temporary为真时只下发，不保存为当前选项
        /// </summary>
        private bool SendControl(ControlStatus newStatus, double targetCelsius, ControlOptions options, Action<ControlParams> fill)
        {
            // Builds the parameters and lets fill add fields before sending. Only after the board
            // accepts them are sentStatus and status updated and the event raised, so listeners
            // learn of the change before the next poll confirms it. On failure nothing local
            // changes, and the options passed in are never saved here.
            ControlParams cp = new ControlParams(newStatus, (float)targetCelsius, options);
            if (fill != null)
                fill(cp);
            if (!Commands.SetControlParams(cp))
                return false;
            sentStatus = newStatus;
            if (status != newStatus)
            {
                status = newStatus;
                if (OnControllingStatusChanged != null)
                    OnControllingStatusChanged(this, newStatus);
            }
            return true;
        }

        /// <summary>
        /// The last status the board accepted through SendControl; starts as Measure.
        /// </summary>
        ControlStatus sentStatus = ControlStatus.Measure;

        ControlStatus RunningStatus
        {
            // Sending with this status keeps a controlling board in its current state and a
            // measuring or unknown one in Measure, so changing a target or options never starts
            // control on its own.
            get { return IsControlling ? status : ControlStatus.Measure; }
        }

        private bool IsInSetpointRange(double celsius)
        {
            // Both bounds are inclusive and expressed in the current unit, so the Celsius input is
            // converted before the comparison.
            double value = TemperatureUnit.ConvertFromCelsius(celsius, TemperatureUnit);
            return value >= SetpointLower && value <= SetpointUpper;
        }

        /// <summary>
        /// 设置目标值（当前单位），控制状态不变
        /// </summary>
        public override bool SetTargetValue(double value)
        {
            // The base target is updated only after the board accepts the new value; a value out
            // of range or a rejected send leaves it as it was.
            double celsius = TemperatureUnit.ConvertToCelsius(value, TemperatureUnit);
            if (!IsInSetpointRange(celsius))
                return false;
            if (!SendControl(RunningStatus, celsius, CtrlOptions, null))
                return false;
            return base.SetTargetValue(value);
        }

        /// <summary>
        /// 以指定速率（当前单位/s）设置目标值
        /// </summary>
        public bool SetTargetValue(double value, double slewRatePerSecond)
        {
            // Works on a copy so the saved CtrlOptions keep their slew rate. SetTarget receives -1
            // and no callback, so no arrival ticks are requested.
            ControlOptions options = new ControlOptions(CtrlOptions);
            options.SlewRatePerSeconds = slewRatePerSecond;
            return SetTarget(value, options, -1, null, true);
        }

        /// <summary>
        /// 设置目标值并开始控制：速率（℃/min），到达后每delaySec秒回调，稳定时间、稳定度与目标容差（℃）为本次控制使用
        /// </summary>
        public bool SetTargetValue(double value, double slewRateCelsiusPerMin, int delaySec, Action<double, int> targetDelayArrivedTick, int dwellMinutes, double stabilityCelsius, double targetToleranceCelsius)
        {
            // Starts control with options that hold for this call only; the saved options stay as
            // they are until SetControlParams or RestoreControlParams sends again.
            return SetTarget(value, TemporaryOptions(slewRateCelsiusPerMin, dwellMinutes, stabilityCelsius, targetToleranceCelsius), delaySec, targetDelayArrivedTick, true);
        }

        /// <summary>
        /// 不受设定点限制地设置目标值（当前单位），速率为℃/s
        /// </summary>
        public bool SetTargetValueWithoutLimit(double value, double slewRateCelsiusPerSeconds)
        {
            // Same as the per-second overload, except that the rate is in Celsius and SetTarget
            // checks only the unlimited bounds.
            ControlOptions options = new ControlOptions(CtrlOptions);
            options.SlewRateCelsiusPerSeconds = slewRateCelsiusPerSeconds;
            return SetTarget(value, options, -1, null, false);
        }

        public bool SetTargetValueWithoutLimit(double value, double slewRateCelsiusPerMin, int delaySec, Action<double, int> targetDelayArrivedTick, int dwellMinutes, double stabilityCelsius, double targetToleranceCelsius)
        {
            // Same as the limited overload, but only the unlimited bounds apply, so enabled
            // setpoint limits do not reject the value.
            return SetTarget(value, TemporaryOptions(slewRateCelsiusPerMin, dwellMinutes, stabilityCelsius, targetToleranceCelsius), delaySec, targetDelayArrivedTick, false);
        }

        ControlOptions TemporaryOptions(double slewRateCelsiusPerMin, int dwellMinutes, double stabilityCelsius, double targetToleranceCelsius)
        {
            // Copies the saved options and overrides four fields; setpoint limits and everything
            // else are inherited unchanged.
            ControlOptions options = new ControlOptions(CtrlOptions);
            options.SlewRatePerMintue = slewRateCelsiusPerMin;
            options.StabilizationDwellMinutes = dwellMinutes;
            options.StabilityToleranceCelsius = stabilityCelsius;
            options.TargetToleranceCelsius = targetToleranceCelsius;
            return options;
        }

        private bool SetTarget(double value, ControlOptions options, int delaySec, Action<double, int> tick, bool limited)
        {
            // With limits enabled up to 100 °C and an unlimited upper bound of 150 °C, a target of
            // 120 °C fails the limited check but passes the unlimited one, which compares Celsius
            // directly. Either way a successful call always sends Control.
            double celsius = TemperatureUnit.ConvertToCelsius(value, TemperatureUnit);
            if (limited ? !IsInSetpointRange(celsius) : (celsius < SetpointLowerNoLimit || celsius > SetpointUpperNoLimit))
                return false;
            if (!SendControl(ControlStatus.Control, celsius, options, null))
                return false;
            return base.SetTargetValue(value, delaySec, tick);
        }

        /// <summary>
        /// 开始控制到当前目标值
        /// </summary>
        public bool SetControl()
        {
            // Sends the current target with the saved options and switches to Control without
            // touching the base target.
            return SendControl(ControlStatus.Control, TargetValueCelsius, CtrlOptions, null);
        }

        /// <summary>
        /// 停止控制，进入测量状态
        /// </summary>
        public bool SetMeasure()
        {
            // TargetArrived is cleared and StopSource runs before the send, so both take effect
            // even if the board rejects the switch to Measure.
            TargetArrived = false;
            StopSource();
            return SendControl(ControlStatus.Measure, TargetValueCelsius, CtrlOptions, null);
        }

        /// <summary>
        /// 手动输出：外加热、内加热、搅拌、鼓风、风扇、压缩机频率、加热片PWM
        /// </summary>
        public bool SetManualControl(double extHeating, double intHeating, double propellerSpeed, double blowerSpeed, double fanSpeed, double compressorFrequency, double heatingPiecePwm)
        {
            // The order fixes the slot each value takes in cp.ManualOutputs, index 0 for external
            // heating through index 6 for the heating piece PWM.
            double[] outputs = { extHeating, intHeating, propellerSpeed, blowerSpeed, fanSpeed, compressorFrequency, heatingPiecePwm };
            return SendControl(ControlStatus.Manual, TargetValueCelsius, CtrlOptions, cp =>
            {
                for (int i = 0; i < outputs.Length; i++)
                    cp.ManualOutputs[i] = (float)outputs[i];
            });
        }

        /// <summary>
        /// 半自动控制参数
        /// </summary>
        public bool SetAutoControlParam(AutoControlParams param)
        {
            // The status comes from the caller's parameters, and the three gains overwrite those
            // built from the saved options.
            return SendControl(param.Status, TargetValueCelsius, CtrlOptions, cp =>
            {
                cp.Kp = param.Kp;
                cp.Ki = param.Ki;
                cp.Kd = param.Kd;
            });
        }

        /// <summary>
        /// 带差分的自动控制：目标值与差分为给定单位，速率为℃/s
        /// </summary>
        public bool SetAutoControlParam(ControlStatus status, double target, double diffValue, TemperatureUnit unit, double slewRateCelsiusPerSeconds)
        {
            // The target arrives in the given unit rather than the channel's. The difference is
            // converted as a span with no offset (9 °F becomes 5 °C) and sent in the Kd field; the
            // base target is stored back in the channel's unit.
            double celsius = TemperatureUnit.ConvertToCelsius(target, unit);
            if (!IsInSetpointRange(celsius))
                return false;
            ControlOptions options = new ControlOptions(CtrlOptions);
            options.SlewRateCelsiusPerSeconds = slewRateCelsiusPerSeconds;
            float diff = (float)TemperatureUnit.ConvertDiffToCelsius(diffValue, unit);
            if (!SendControl(status, celsius, options, cp => cp.Kd = diff))
                return false;
            return base.SetTargetValue(TemperatureUnit.ConvertFromCelsius(celsius, TemperatureUnit));
        }

        /// <summary>
        /// 设置并保存控制选项
        /// </summary>
        public bool SetControlParams(ControlOptions options)
        {
            // Options are saved only when the board accepts them. The limit comparison runs
            // against the old saved limits before they are replaced, and a copy is stored so later
            // changes to the caller's object do not reach it.
            if (!SendControl(RunningStatus, TargetValueCelsius, options, null))
                return false;
            bool limitsChanged = options.SetpointLimits.Enabled != SetpointLimits.Enabled
                || options.SetpointLimits.Lower != SetpointLimits.Lower || options.SetpointLimits.Upper != SetpointLimits.Upper;
            ctrlOptions = new ControlOptions(options);
            if (limitsChanged && OnSetpointLimitsChanged != null)
                OnSetpointLimitsChanged(this, SetpointLimits);
            return true;
        }

        /// <summary>
        /// 恢复保存的控制选项（临时参数控制之后）
        /// </summary>
        public bool RestoreControlParams()
        {
            // Sends the saved options again, replacing any one-off options used by an earlier
            // SetTarget call.
            return SendControl(RunningStatus, TargetValueCelsius, CtrlOptions, null);
        }

        /// <summary>
        /// 设置控制参考
        /// </summary>
        public bool SetControlTemperatureReference(TemperatureReference reference)
        {
            // The board is changed first; the local reference and the event follow only if it
            // accepts.
            if (!Commands.SetControlSystemConfig(reference))
                return false;
            if (tempReference != reference)
            {
                tempReference = reference;
                if (OnReferenceChanged != null)
                    OnReferenceChanged(this, reference);
            }
            return true;
        }

        /// <summary>
        /// Kept locally only; nothing in this class sends it to the board.
        /// </summary>
        ExtRefSource extRefSource = ExtRefSource.ExtChannel;
        /// <summary>
        /// 外参温度的来源
        /// </summary>
        public ExtRefSource ExtRefSource
        {
            get { return extRefSource; }
        }

        /// <summary>
        /// 设置控制参考及外参温度的来源
        /// </summary>
        public bool SetControlTemperatureReference(TemperatureReference reference, ExtRefSource source)
        {
            // Stored before the board call, so it stays changed even if the reference switch
            // fails.
            extRefSource = source;
            return SetControlTemperatureReference(reference);
        }

        /// <summary>
        /// 强制切换为内参并关闭自动外参
        /// </summary>
        public bool SetControlTemperatureReferenceIntForce()
        {
            // The automatic external source is turned off before the switch and stays off even if
            // the board rejects it.
            ControlConfigSettings.SetIsAutoExtRefSource(false, false);
            return SetControlTemperatureReference(TemperatureReference.Int);
        }

        public bool RecoverControlTemperatureReference(bool isAutoExtRefSource, TemperatureReference reference)
        {
            ControlConfigSettings.SetIsAutoExtRefSource(isAutoExtRefSource, false);
            return SetControlTemperatureReference(reference);
        }

        public void SetControllerDecimals(int decimals)
        {
            // Only 0 to 3 is accepted; any other value is ignored silently and nothing is saved.
            if (decimals >= 0 && decimals <= 3)
            {
                Decimals = decimals;
                ControlConfigSettings.ControlResolution = decimals;
            }
        }

        public void SetControllerDecimals(int decimals, TemperatureReference reference)
        {
            // The internal reference uses this channel's decimals; every other reference sets the
            // external channel's instead.
            if (reference == TemperatureReference.Int)
                SetControllerDecimals(decimals);
            else
                ExternalReferenceChannel.Entity.SetExChannelDecimal(decimals);
        }

        public void ResetTempFieldCalSetpoints(float[] setpoints, int[] facDDIndexs)
        {
            CtrlFeature.ResetTempCalSetpoints(setpoints, facDDIndexs);
        }

        /// <summary>
        /// Compares the calibration kept on this instrument (the factory copy, then the user record in use) with
        /// the one the board holds. False when a kept copy differs: info_save is that copy and isTPWriteOper tells
        /// that it is the factory one, written back under the Factory role.
        /// </summary>
        public bool CheckTemperatureFieldCalibrationIsSame(out CalibrationDataInfo info_save, out bool isTPWriteOper)
        {
            // Checks the factory copy first and returns at its first difference, so a user
            // mismatch is reported only when the factory copy matches. An exception is logged and
            // treated as "same".
            info_save = null;
            isTPWriteOper = false;
            try
            {
                CalibrationDataInfo factory = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid);
                if (!IsSameOnBoard(factory, CalibrationRole.Factory))
                {
                    info_save = factory;
                    isTPWriteOper = true;
                    return false;
                }
                CalibrationDataInfo user = null;
                // A user record is looked up only when UserCalibrated is false and a row id is
                // recorded; otherwise user stays null and passes the check below.
                if (!ControllerCalibrationSetting.UserCalibrated && ControllerCalibrationSetting.UsedCalibrationRowid != 0)
                {
                    // Scans every header, so if several share the row id the last match wins.
                    foreach (CalibrationHeader header in TempCalibrationDataMgr.GetCalibrationDataHeaders())
                    {
                        if (header.Rowid == ControllerCalibrationSetting.UsedCalibrationRowid)
                            user = TempCalibrationDataMgr.GetCalDataInfo(header.Id);
                    }
                }
                if (!IsSameOnBoard(user, CalibrationRole.User))
                {
                    info_save = user;
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Controller), ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// True when nothing is kept, when the board cannot be read, or when the board's datagram equals the kept one.
        /// </summary>
        private static bool IsSameOnBoard(CalibrationDataInfo info, CalibrationRole role)
        {
            // Nothing kept, or a copy with no indication data, counts as matching.
            if (info == null || info.IndicationData == null || info.IndicationData.Length == 0)
                return true;
            ControllerCalibrationData onBoard;
            // A failed read also counts as matching, so a board that cannot be read never triggers
            // a restore.
            if (!Commands.GetSelfCalibrationFinally(out onBoard, role))
                return true;
            return onBoard != null && ArrayByteEqual(onBoard.Datagram, info.IndicationData);
        }

        /// <summary>
        /// Writes a kept calibration back to the board (Factory role when isTPWriteOper, else User) and reads it back.
        /// </summary>
        public bool DoTempCalibrationDataRestore(CalibrationDataInfo info, bool isTPWriteOper)
        {
            // A null info, or data that parses to null, returns false before anything is written.
            ControllerCalibrationData data = info == null ? null : ControllerCalibrationData.Parse(info.IndicationData);
            if (data == null)
                return false;
            CalibrationRole role = isTPWriteOper ? CalibrationRole.Factory : CalibrationRole.User;
            if (!Commands.SetSelfCalibrationAbsolute(data, role))
                return false;
            ControllerCalibrationData reCal;
            // Success needs the write, a read-back under the same role, and a byte-for-byte match
            // with what was written.
            return Commands.GetSelfCalibrationFinally(out reCal, role) && reCal != null && ArrayByteEqual(reCal.Datagram, data.Datagram);
        }

        public bool GetComparisonRTDData(out float value)
        {
            // Pass-through to the board command; value is whatever that command returns.
            return Commands.GetComparisonRTDData(out value);
        }

        public bool SetComparisonRTDData(float value)
        {
            return Commands.SetComparisonRTDData(value);
        }

        #endregion

        #region 事件

        public event OnControllingStatusChangedEventHandler OnControllingStatusChanged;
        public event OnReferenceChangedEventHandler OnReferenceChanged;
        public event OnSetpointLimitsChangedEventHandler OnSetpointLimitsChanged;

        #endregion

        #region 静态工具

        /// <summary>
        /// A null on either side gives false, even when both are null; two empty arrays give true.
        /// </summary>
        public static bool ArrayByteEqual(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 开关测试时记录的温度：控制温度（当前单位）
        /// </summary>
        public static TUnitValue[] GetTemperatureValueForSwitch()
        {
            // A one-element snapshot of the control temperature in the current unit and decimals
            // at the moment of the call.
            return new TUnitValue[] { new TUnitValue(new TValue(Entity.PV, Entity.Decimals), Entity.TemperatureUnit) };
        }

        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            // Searches the firmware file for the first text matching this pattern and returns it
            // as the version text.
            return ReadVersion(fileName, "ALVENEX-[CTLH]C\\s+V\\d{2}\\.\\d{2}\\.\\d{2}\\.\\d{2,}");
        }

        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            // Same search as the firmware version, with a pattern that also accepts
            // underscore-separated groups after the version number.
            return ReadVersion(fileName, "ALVENEX-[CTLH]C\\s+V\\d{2}.\\d{2}(_\\d{2}){0,6}");
        }

        static iVersion ReadVersion(string fileName, string pattern)
        {
            iVersion version = new iVersion();
            // Reads the whole file into memory and decodes it as ASCII, where bytes above 127
            // become '?'. File errors propagate to the caller, and no match leaves an empty
            // iVersion.
            string text = Encoding.ASCII.GetString(File.ReadAllBytes(fileName));
            Match match = new Regex(pattern).Match(text);
            if (match.Success)
                version.Text = match.Value;
            return version;
        }

        #endregion

        /// <summary>
        /// Protected, so instances come only from Entity. The unit is taken from system settings
        /// and then follows every later change through the handler below, which the settings hold
        /// for as long as they exist.
        /// </summary>
        protected Controller()
            : base(new Guid("{00000000-00C8-0001-0000-000000000001}"), "INT.T", ChannelType.InternalTemperature, TemperatureUnit.C.Id, 0f, 0f, 0f, 0f, 6, 3, 6, 2)
        {
            TemperatureUnit = SystemSettings.SystemTemperatureUnit;
            SystemSettings.OnSystemTemperatureUnitChanged += unit => TemperatureUnit = unit;
        }
    }
}
