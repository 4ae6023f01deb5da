/*
 * Runs the external reference temperature channel as one lazily created instance, fed by another
 * process through named events and a shared memory block. After Start, a monitoring thread waits
 * on three named events (smart sensor online, ordinary sensor online, sensor offline) and updates
 * the online state and sensor category. It also opens or closes runningEvent, which gates the
 * reading thread. On each new online event the reading thread first loads the sensor parameters:
 * ordinary sensors come from a UI selection callback, and smart sensors come from info in shared
 * memory matched against or added to the local sensor table. It then blocks for each new pair of
 * electrical values, converts them to Celsius and pushes them in as process values. It also keeps
 * the over-high-temperature and over-range states up to date. Assigning TemperatureParams
 * recomputes the unit and range, raises the params-changed notification and clears the soft-online
 * flag.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.Formulae.Temperature;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.OS;
using SelreFen.OS.IPC;
using SelreFen.Comm;
using SelreFen.Application.Core;

namespace ALVENEX.Module.Controller
{
	/// <summary>
	/// 参考温度通道
	/// </summary>
	public class ExternalReferenceChannel : TemperatureChannel
	{
		/// <summary>
		/// 非法的温度值
		/// </summary>
		private const Int32 INVALID_TEMPERATURE = -300;

		/// <summary>
		/// Static, so it is shared by every instance. It can only be changed through
		/// OnElectricityEnabledChanged, and a false value makes IsAvailable false whatever the
		/// sensor state.
		/// </summary>
		private static Boolean _Enabled = true;
		/// <summary>
		/// 电量状态
		/// </summary>
		public static Boolean Enabled
		{
			get { return _Enabled; }
			private set { _Enabled = value; }
		}

		/// <summary>
		/// 电量状态改变入口方法
		/// </summary>
		/// <param name="enabled"></param>
		public static void OnElectricityEnabledChanged(bool enabled)
		{
			Enabled = enabled;
		}

		/// <summary>
		/// Default validity end used until a sensor is chosen. OnRunning overwrites it from the
		/// chosen sensor's next calibration date, or from a smart sensor's calibration date plus
		/// its valid days.
		/// </summary>
		DateTime validityEnd = new DateTime(2099, 12, 31);
		/// <summary>
		/// 有效期时间
		/// </summary>
		public DateTime ValidityTimeEnd
		{
			get { return validityEnd; }
			set { validityEnd = value; }
		}


		private static Object syncObject = new Object();
		private static ExternalReferenceChannel entity = null;

		/// <summary>
		/// 获取参考温度通道的单件
		/// </summary>
		public static ExternalReferenceChannel Entity
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the instance exists.
				// The inner test stops two threads that both passed the outer test from each
				// running the constructor, which opens fixed-name events and shared memory.
				if (entity == null)
				{
					lock (syncObject)
					{
						if (entity == null)
						{
							entity = new ExternalReferenceChannel();
						}
					}
				}
				return entity;
			}
		}

		ExternalRefTemperatureParams temperatureParams = null;
		/// <summary>
		/// 获取或设置外参的传感器参数信息
		/// </summary>
		public ExternalRefTemperatureParams TemperatureParams
		{
			get { return temperatureParams; }
			set
			{
				// The field is stored before the inner range is derived, so handlers raised below
				// see the new value through the getter.
				temperatureParams = value;
				if (value != null && value.Sensor != null)
				{
					// A sensor's own unit and TMin/TMax become the inner range. Without a sensor
					// the channel falls back to Celsius with an unbounded range.
					InnerUnitId = (Int16)value.Sensor.TemperatureUnitId;
					InnerLRV = (Single)value.Sensor.TMin;
					InnerURV = (Single)value.Sensor.TMax;
				}
				else
				{
					InnerUnitId = (Int16)TemperatureUnit.C.Id;
					InnerLRV = Single.NegativeInfinity;
					InnerURV = Single.PositiveInfinity;
				}

				// Called only after the inner unit and limits are set, so the range is recomputed
				// from the new values in the current display unit.
				SetRangeUnit(TemperatureUnit);
				if (onExtChannelParamsChanged != null) onExtChannelParamsChanged(this, value);

				// Every assignment ends soft-online, including the empty params set on offline.
				// RestartOnline therefore sets IsSoftReOnline back to true only after its own
				// assignment.
				IsSoftReOnline = false;
			}
		}

		private ReferenceSensorCategory referenceCategory;
		/// <summary>
		/// 参考传感器分类
		/// 只可在内部修改，外部只读
		/// </summary>
		public ReferenceSensorCategory ReferenceCategory
		{
			get { return referenceCategory; }
			private set { referenceCategory = value; }
		}

		private ReferenceSensorType _refSensorType = ReferenceSensorType.RTD;
		/// <summary>
		/// 参考传感器类型
		/// 只可在内部修改，外部只读
		/// </summary>
		public ReferenceSensorType RefSensorType
		{
			get { return _refSensorType; }
			private set
			{
				_refSensorType = value;
				// RTD readings are in ohms and TC readings in millivolts. Any other type leaves
				// SVUnit as it was.
				switch (_refSensorType)
				{
					case ReferenceSensorType.RTD:
						SVUnit = ElectricUnit.ohm;
						break;
					case ReferenceSensorType.TC:
						SVUnit = ElectricUnit.mV;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// 通道名称
		/// </summary>
		public override string Name
		{
			get
			{
				// The sensor's name is shown only when a sensor is bound and its name is
				// non-empty; otherwise the channel's base name "EXT.T" is used.
				if (TemperatureParams != null && TemperatureParams.Sensor != null && !string.IsNullOrEmpty(TemperatureParams.SensorName))
				{
					return TemperatureParams.SensorName;
				}
				return base.Name;
			}
		}

		Boolean _InternalIsOnline = false;
		/// <summary>
		/// 内部是否在线属性
		/// </summary>
		private Boolean InternalIsOnline
		{
			get { return _InternalIsOnline; }
			set
			{
				// Acts only on a real change, so repeated sets with the same value raise nothing
				// and leave the controller alone.
				if (_InternalIsOnline != value)
				{
					_InternalIsOnline = value;

					//初始一次是否报警
					IsOverHighTemperatureLimit = false;

					//当外参在线状态改变为离线，则将温度控制基准切回内参
					if (!_InternalIsOnline && Controller.Entity.TempReference != TemperatureReference.Int)
					{
						Controller.Entity.SetControlTemperatureReference(TemperatureReference.Int);
						Controller.Entity.SetMeasure();
					}

					if (onlineStatusChanged != null) onlineStatusChanged(this, _InternalIsOnline);
				}
			}
		}

		#region 通道标识属性重写

		/// <summary>
		/// 在线状态
		/// </summary>
		public override Boolean IsOnline { get { return InternalIsOnline; } }

		/// <summary>
		/// 是否可以
		/// 规则在线 && 传感器有效 && 传感器可进行温度转换计算
		/// </summary>
		public Boolean IsAvailable
		{
			get
			{
				// All five conditions must hold. For example, an online ordinary sensor that
				// nobody selected leaves TemperatureParams without a sensor, so the channel is not
				// available.
				return Enabled
					&& IsOnline
					&& TemperatureParams != null
					&& TemperatureParams.Sensor != null
					&& TemperatureParams.Sensor.IsTemperatureConvertible;
			}
		}
		/// <summary>
		/// 超高温界限值
		/// 显示温度大于该值时则表示 外参处于 超高温
		/// </summary>
		public Double HightTemperatureLimit
		{
			// Display unit limit plus the control band. For example, URV 660 on a
			// non-high-temperature dry block gives 660 + 10 = 670.
			get { return URV + SetMeasureDelta; }
		}


		/// <summary>
		/// 是否超高温
		/// </summary>
		bool overHighTemperatureLimit;
		internal bool IsOverHighTemperatureLimit
		{
			get { return overHighTemperatureLimit; }
			private set { overHighTemperatureLimit = value; }
		}

		#endregion

		/// <summary>
		/// 过程值是否稳定
		/// 属性修改器
		/// </summary>
		/// <param name="value"></param>
		internal void SetPVStabled(Boolean value)
		{
			base.PVStabled = value;
		}


		#region 通道扩展属性重写

		/// <summary>
		/// 参考通道测量显示值
		/// 参考传感器带有温度转换功能时显示摄氏温度值
		/// 否则显示(----)
		/// </summary>
		public override string PVText
		{
			get
			{
				if (TemperatureParams != null && TemperatureParams.Sensor != null && TemperatureParams.Sensor.IsTemperatureConvertible)
				{
					// The shown window extends 10% of the span past each limit. For example, LRV
					// -200 and URV 660 give delta 86, so PV from -286 to 746 is formatted.
					// Anything else, or a sensor that cannot convert, shows a row of Digits
					// dashes.
					Single delta = (Single)Math.Abs(URV - LRV) * 0.1f;
					if (PV >= LRV - delta && PV <= URV + delta) return TextConverter.Format(PV, Decimals);
				}
				return new String('-', Digits);
			}
		}

		/// <summary>
		/// 超量程界限偏差
		/// 参考值取PVRow无法大标准值10000
		/// </summary>
		public Double AlarmDelta
		{
			get
			{
				// The tolerance past the range before PV counts as over range: 10 on a
				// high-temperature dry block, otherwise 5.
				return Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 10 : 5;
			}
		}

		/// <summary>
		/// 控制温度波动值
		/// </summary>
		public double SetMeasureDelta
		{
			get
			{
				return Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 20 : 10;
			}
		}

		/// <summary>
		/// 是否过程值超上下限
		/// </summary>
		public override bool IsPVOverRange
		{
			get
			{
				// NaN and infinity always count as over range. Otherwise PV must leave the range
				// by more than AlarmDelta; with URV 660 and delta 5, 665 is in range and 665.1 is
				// not.
				if (Double.IsNaN(PV) || Double.IsInfinity(PV)) return true;
				else return PV < LRV - AlarmDelta || PV > URV + AlarmDelta;
			}
		} 

		#endregion

		#region 用于调试的扩展参数

		/// <summary>
		/// 10000 also marks "no conversion": SetPVRawCelsius writes it whenever no convertible
		/// sensor is bound.
		/// </summary>
		Double _PVRawCelsius = 10000;
		/// <summary>
		/// 过程值摄氏温度
		/// </summary>
		public Double PVRawCelsuis
		{
			get { return _PVRawCelsius; }
			private set { _PVRawCelsius = value; }
		}

		/// <summary>
		/// 摄氏温度是否超上下显示范围
		/// </summary>
		public Boolean IsPVRawCelsiusOverRange
		{
			get
			{
				if (TemperatureParams != null && TemperatureParams.Sensor != null && TemperatureParams.Sensor.IsTemperatureConvertible)
				{
					// Same 10% margin rule as PVText, but applied to the sensor's own TMin/TMax in
					// Celsius. Without a convertible sensor the value is always reported out of
					// range.
					Double delta = Math.Abs(TemperatureParams.Sensor.TMax - TemperatureParams.Sensor.TMin) * 0.1;
					return PVRawCelsuis < TemperatureParams.Sensor.TMin - delta || PVRawCelsuis > TemperatureParams.Sensor.TMax + delta;
				}
				else return true;
			}
		}

		/// <summary>
		/// 当前参考摄氏温度换算为电量后的实时值
		/// 当前解娴通道温度单位下
		/// </summary>
		public Double PVRaw
		{
			// Converts the stored Celsius value into the channel's current display unit.
			get { return TemperatureUnit.ConvertFromCelsius(PVRawCelsuis, TemperatureUnit); }
		} 

		#endregion

		/// <summary>
		/// 设置外参通道小数位数
		/// </summary>
		/// <param name="decimals"></param>
		public void SetExChannelDecimal(int decimals)
		{
			// Values outside 0..3 are ignored and leave Decimals unchanged.
			if (decimals >= 0 && decimals <= 3)
			{
				Decimals = decimals;
			}
		}

		/// <summary>
		/// 设置通道温度单位
		/// </summary>
		/// <param name="unit"></param>
		public void SetTemperatureUnit(TemperatureUnit unit)
		{
			// Also used as the handler for system unit changes, subscribed in the constructor.
			TemperatureUnit = unit;
		}

		#region 外参传感器更新操作

		/// <summary>
		/// 读取共享存储区参考温度传感器信息
		/// 线程监视
		/// </summary>
		nint refSmartPRTOnlineEvent = 0;				//智能PRT在线事件
		nint refOrdinaryPRTOnlineEvent = 0;				//普通PRT在线事件
		nint refPRTOfflineEvent = 0;					//参考传感器离线事件
		nint sprtValueWriterEvent = 0;					//当前参考温度数据有效事件
		/// <summary>
		/// Starts closed, so OnRunning blocks until the monitor sees an online event. The monitor
		/// resets it on the offline event.
		/// </summary>
		ManualResetEvent runningEvent = new ManualResetEvent(false);	//线程待机等待
		MemoryMappedReader sprtValueReader = null;		//电量值共享内存Reader(2个float值)
		MemoryMappedReader sprtInfoReader = null;       //传感器信息共享内存Reader(500)(类型1 + SPRTInfomation(30byte)+ SmartRefCJSensorInfoStruct(124byte) + SmartSensorCalInfoStruct(344byte)) or (类型1 + RTDCVDInfomation(22byte)+ SmartRTDCVDSensorCalInfoStruct(186byte))

		/// <summary>
		/// 在线状态改变通知
		/// </summary>
		OnlineStatusChangedHandler onlineStatusChanged = null;
		/// <summary>
		/// 外参传感器参数改变通知
		/// </summary>
		OnExtChannelParamsChangedHandler onExtChannelParamsChanged = null;

		/// <summary>
		/// 普通PRT在线时，手动选择传感器的回调
		/// </summary>
		public OnSensorSelectionUINotifyHandler OnSensorSelectionUINotify = null;
		/// <summary>
		/// 智能传感器信息异常时，手动选择传感器的回调
		/// </summary>
		public OnSmartSensorInfoAbnormalUINotifyHandler OnSmartSensorInfoAbnormalUINotify = null;

		/// <summary>
		/// 初始化
		/// </summary>
		protected ExternalReferenceChannel()
			: base(new Guid("{00000000-00C8-0002-0000-000000000001}"), "EXT.T", ChannelType.ExternalTemperature, TemperatureUnit.C.Id, 0f, 0f, 0f, 0f, 6, 3, 6, 3)
		{
			// Events and memory are opened by fixed names so that the process producing the
			// reference data can signal and fill them.
			refSmartPRTOnlineEvent = Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFSMARTPRT_OnlineEvent");
			refOrdinaryPRTOnlineEvent = Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFORDINARYPRT_OnlineEvent");
			refPRTOfflineEvent = Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFPRT_OfflineEvent");
			sprtValueWriterEvent = Native.CreateEvent(IntPtr.Zero, false, false, "ATC_REFPRT_ValueWriterEvent");
			// Both readers share one 516-byte block: the value reader takes bytes 0-7 (two floats)
			// and the info reader takes 500 bytes from offset 16.
			MemoryMappedFile memoryMappedFile = new MemoryMappedFile("ATC_REFPRT_Memory", 516);   //0-3:用于保存电阻值 4-7:用于保存补偿温度 8-9:用于表示传感器类型 10-516:用于保存传感器信息
			sprtValueReader = new MemoryMappedReader(memoryMappedFile, 0, 8);
			sprtInfoReader = new MemoryMappedReader(memoryMappedFile, 16, 500);
			Image = ImagesManager.Ch_Ext_Item;

			// Display unit follows the system setting. TVUnit stays Celsius, and SVUnit stays ohm
			// until RefSensorType changes it.
			TemperatureUnit = SystemSettings.SystemTemperatureUnit;

			//初始化
			TVUnit = TemperatureUnit.C;
			SVUnit = ElectricUnit.ohm;

			// Keeps the display unit in step with later system unit changes for the lifetime of
			// the instance.
			SystemSettings.OnSystemTemperatureUnitChanged += SetTemperatureUnit;
		}

		/// <summary>
		/// 设置摄氏温度参考值
		/// </summary>
		/// <param name="elec"></param>
		private void SetPVRawCelsius(Double elec, Double cjc)
		{
			// The sensor converts the electrical value and the compensation value together.
			// Without a convertible sensor the 10000 marker is stored.
			if (TemperatureParams != null && TemperatureParams.Sensor != null && TemperatureParams.Sensor.IsTemperatureConvertible)
			{
				_PVRawCelsius = TemperatureParams.Sensor.ConvertToTemperature(new Double[] { elec, cjc });
			}
			else
				_PVRawCelsius = 10000;
		}


		/// <summary>
		/// 设置通道过程值
		/// </summary>
		/// <param name="processValues">过程值序列</param>
		/// <returns></returns>
		public override Boolean SetProcessValues(params Double[] processValues)
		{
			// Element 0 is taken as Celsius and overwritten in place with the display-unit value,
			// so an array passed directly by a caller is changed too. The remaining elements go to
			// the base unchanged.
			if (processValues != null && processValues.Length >= 2)
			{
				if (TemperatureParams != null && TemperatureParams.Sensor != null && TemperatureParams.Sensor.IsTemperatureConvertible)
				{
					processValues[0] = TemperatureUnit.ConvertFromCelsius(processValues[0], TemperatureUnit);
				}
				else
				{
					// Same 10000 marker as PVRawCelsuis when no conversion is possible; the
					// over-range checks then report this value as out of range.
					processValues[0] = 10000;
				}

				return base.SetProcessValues(processValues);
			}
			else
			{
				// Null or fewer than two values, as the monitor passes on going offline, leave an
				// invalid PV of -300 and NaN for the other values. The call still reports success.
				PV = INVALID_TEMPERATURE;
				TV = FV = SV = Double.NaN;
				return true;
			}
		}

		/// <summary>
		/// CotRefTemp:从PRT传感器库中，得到对应的SN的温度计信息
		/// </summary>
		/// <param name="exsensorInfo"></param>
		/// <returns></returns>
		public Boolean GetPRTSensorInfoFromStorage(TemperatureSensorInfo exsensorInfo)
		{
			Boolean result = false;
			// Acts only for an available smart sensor whose serial number matches the bound one,
			// ignoring case. A failed lookup clears the params and returns false, and either
			// assignment clears the soft-online flag.
			if (exsensorInfo != null && IsAvailable && string.Equals(TemperatureParams.Sensor.Sn, exsensorInfo.SN, StringComparison.OrdinalIgnoreCase) && ReferenceCategory == ReferenceSensorCategory.Smart)
			{
				if (exsensorInfo != null)
				{
					TemperatureSensor tt = SensorInfosMgr.GetSensor(exsensorInfo);
					if (tt != null)
					{
						TemperatureParams = new ExternalRefTemperatureParams(tt);
						result = true;
					}
					else
					{
						TemperatureParams = new ExternalRefTemperatureParams(null);
						result = false;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 查询此参考传感器是否正用于控制
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Boolean IsSensorUnderUse(Guid id)
		{
			if (TemperatureParams != null && TemperatureParams.Sensor != null)
			{
				// True only when the bound sensor's binding info is a TemperatureSensorInfo with
				// the given id. A missing sensor, or binding info of another type, gives false.
				TemperatureSensorInfo info = TemperatureParams.Sensor.BindingSensorInfo as TemperatureSensorInfo;
				if (info != null && info.Id.Equals(id))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 是否为软在线(不用激活)
		/// </summary>
		public Boolean IsSoftReOnline
		{
			get { return isSoftReOnline; }
			private set { isSoftReOnline = value; }
		}
		Boolean isSoftReOnline = false;

		/// <summary>
		/// 清除软在线信息
		/// </summary>
		public void ClearSoftOnlineInfo()
		{
			IsSoftReOnline = false;
		}

		/// <summary>
		/// 命令重新进行一次在线检测操作
		/// </summary>
		public void RestartOnline()
		{
			// Going offline first may switch control back to the internal reference. The params
			// are cleared next, and the soft-online flag is set last because clearing the params
			// resets it.
			InternalIsOnline = false;
			ReferenceCategory = ReferenceSensorCategory.Ordinary;
			TemperatureParams = new ExternalRefTemperatureParams(null);
			IsSoftReOnline = true;
		}

		#endregion

		#region 引擎操作

		/// <summary>
		/// 开启读取服务
		/// </summary>
		public void Start()
		{
			// Each thread is created only if none exists, so repeated calls are harmless.
			// Background threads do not keep the process alive.
			if (tRunning == null)
			{
				tRunning = new Thread(OnRunning);
				tRunning.IsBackground = true;
				tRunning.Start();
			}
			if (tMonitoring == null)
			{
				tMonitoring = new Thread(OnMonitoring);
				tMonitoring.IsBackground = true;
				tMonitoring.Start();
			}
		}

		Thread tRunning = null;
		Thread tMonitoring = null;

		/// <summary>
		/// 终止读取服务
		/// </summary>
		public void Stop()
		{
			// Each thread is aborted and given up to 100 ms to end; exceptions are swallowed. The
			// finally block nulls the field so that a later Start creates a fresh thread.
			try
			{
				try
				{
					if (tRunning != null)
					{
						tRunning.Abort();
						tRunning.Join(100);
					}
				}
				catch
				{
				}
			}
			finally
			{
				tRunning = null;
			}

			try
			{
				try
				{
					if (tMonitoring != null)
					{
						tMonitoring.Abort();
						tMonitoring.Join(100);
					}
				}
				catch
				{
				}
			}
			finally
			{
				tMonitoring = null;
			}
		}

		/// <summary>
		/// 等待外参在线或者离线发送事件信号
		/// 保证硬件连接PRT时，参考控制数据的读取间隔能更好
		/// 保证PRT拔掉时，参考控制数据停止读取后的安全复位
		/// </summary>
		void OnMonitoring()
		{
			// The array order fixes the wait result: 0 means a smart sensor is online, 1 an
			// ordinary sensor is online, and 2 the sensor is offline. Any other result is ignored
			// and the wait repeats with no timeout.
			nint[] arrHandle = { refSmartPRTOnlineEvent, refOrdinaryPRTOnlineEvent, refPRTOfflineEvent };
			int waitCounts = arrHandle.Length;
			while (true)
			{
				uint dwEvent = Native.WaitForMultipleObjects(waitCounts, arrHandle, false, uint.MaxValue);
				if (dwEvent == 0 || dwEvent == 1)
				{
					//在线事件检测
					//智能PRT(0)  普通PRT(1)
					_ExternalSensorInitialized = false;
					InternalIsOnline = true;
					ReferenceCategory = dwEvent == 0 ? ReferenceSensorCategory.Smart : ReferenceSensorCategory.Ordinary;
					runningEvent.Set();
				}
				else if (dwEvent == 2)
				{
					//离线事件检测
					if (IsPVOverRange)
					{
						//当前参考传感器温度超出量程范围时，拔掉传感器，停止报警
						Sound.StopOverRangeAlarm();
					}
					// The gate is closed first so the reading thread blocks on its next pass. The
					// params are then cleared, and SetProcessValues(null) leaves PV at the invalid
					// value.
					runningEvent.Reset();
					InternalIsOnline = false;
					TemperatureParams = new ExternalRefTemperatureParams(null);
					SetProcessValues(null);
				}
			}
		}

		/// <summary>
		/// 线程运行
		/// </summary>
		Boolean _ExternalSensorInitialized = false;
		void OnRunning()
		{
			// Signed hysteresis counter: it climbs while PV is above the limit and falls while PV
			// is at or below it.
			int highTemperatureLimitCounter = 0;		//超高温次数累加计数器
			Boolean isOverHighTemperatureLimit = false; //超高温状态最新判定结果
			Boolean isLastOverRange = false;			//上次循环参考传感器是否超量程检测
			byte[] buffer = null;
			//等待智能PRT传感器在线事件并初始化传感器信息后再进入读取循环
			//如果是已经配置过的智能PRT传感器，则读取智能传感器信息并在本地传感器库进行匹配查询
			//如果智能传感器非强制更新且本地传感器库中匹配到，则更新时间并设置最新的传感器信息
			while (true)
			{
				//保证只当来自事件接收的在线状态切换为待机后，才进行传感器参数初始化
				//如果连续的读取段参数失效，当前参考传感器状态不会切换为待机而直接退出，无法保证传感器参数的正确性
				runningEvent.WaitOne();

				if (!_ExternalSensorInitialized)
				{
					_ExternalSensorInitialized = true;
					highTemperatureLimitCounter = 0;		//超高温次数累加计数器
					isOverHighTemperatureLimit = false; //超高温状态最新判定结果
					isLastOverRange = false;			//上次循环参考传感器是否超量程检测

					if (ReferenceCategory == ReferenceSensorCategory.Ordinary)
					{
						//如果是普通PRT，则调用“手动选择传感器”的回调方法更新传感器参数信息。因达到传感器最大个数时没有可选择的传感器
						buffer = sprtInfoReader.Read();
						if (buffer != null && buffer.Length >= 1)
						{
							RefSensorType = (ReferenceSensorType)(buffer[0] == 2 ? 1 : 0);
						}
						TemperatureSensorInfo info = null;
						TemperatureSensor sensor = null;
						if (OnSensorSelectionUINotify != null)
						{
							// If the callback is unset or returns null, TemperatureParams is left
							// as it was.
							info = OnSensorSelectionUINotify(this);
						}
						if (info != null)
						{
							sensor = SensorInfosMgr.GetSensor(info);

							if (info != null) ValidityTimeEnd = info.NextCalDate;
							TemperatureParams = new ExternalRefTemperatureParams(sensor);
						}
					}
					else
					{
						//是否为智能参考传感器
						buffer = sprtInfoReader.Read();
						SmartReferenceSensorInfo smartsensor = null;
						if (buffer != null && buffer.Length >= 1)
						{
							RefSensorType = (ReferenceSensorType)(buffer[0] == 2 ? 1 : 0);
						}
						// Parsing starts after the type byte. A library match binds the sensor,
						// and every other outcome (a parse failure, a null result or a mismatch)
						// goes to the abnormal-info callback.
						if (SmartReferenceSensorInfo.TryParse(buffer, 1, out smartsensor))
						{
							if (smartsensor != null)
							{
								//传感器库检索(结果，SensorLib.SensorLib.Sensors.TemperatureSensorInfo)
								//参考: 传感器信息内基类字段SN(实际更新的为库中派生类的SN)
								TemperatureSensorInfo sensorlib = null;
								if (CheckInSensorLib(smartsensor, out sensorlib))
								{
									// Validity runs from the calibration day (time dropped) for
									// IndateDays days; for example, 365 days after a calibration
									// date gives the end date.
									ValidityTimeEnd = smartsensor.Date.Date.AddDays(smartsensor.IndateDays);
									//正常类型,查到记录,更新时间
									TemperatureSensor sensor = SensorInfosMgr.GetSensor(sensorlib);
									TemperatureParams = new ExternalRefTemperatureParams(sensor);
								}
								else
								{
									GotoOnSmartSenroInfoAbnormal(smartsensor);
								}
							}
							else
							{
								GotoOnSmartSenroInfoAbnormal(null);
							}
						}
						else
						{
							GotoOnSmartSenroInfoAbnormal(smartsensor);
						}

					}
				}

				// Blocks without timeout on the writer event. A failed read or a buffer shorter
				// than 8 bytes skips processing and returns to the gate check.
				if (sprtValueReader.Read(sprtValueWriterEvent, uint.MaxValue, out buffer))
				{
					if (buffer != null && buffer.Length >= 8)
					{
						// The first float is the sensor's electrical value and the second is the
						// compensation value.
						Single rtpElec = IBitConverter.ToSingle(buffer, 0, true);//取前4
						Single cjcElec = IBitConverter.ToSingle(buffer, 4, true);
						SetPVRawCelsius(rtpElec, cjcElec);
						// The controller's live external reference temperature is the first value,
						// which SetProcessValues converts from Celsius. It is followed by the raw
						// value, the computed Celsius value and the compensation value.
						SetProcessValues(Controller.Entity.Livedata.ExtRefTemperature, rtpElec, _PVRawCelsius, cjcElec);

						//参考传感器可用时，检测当前参考传感器温度连续多次超过超高温界限值后，置超高温

						if (IsAvailable)
						{
							// Post-increment compare: starting from 0, the 11th reading in a row
							// above the limit sets the state. Likewise, the 11th reading in a row
							// at or below it clears the state. Mixed readings move the counter
							// both ways, and the counter is frozen while the channel is
							// unavailable.
							if (PV > HightTemperatureLimit)
							{
								if (highTemperatureLimitCounter++ >= 10)
								{
									isOverHighTemperatureLimit = true;
									highTemperatureLimitCounter = 0;
								}
							}
							else
							{
								if (highTemperatureLimitCounter-- <= -10)
								{
									isOverHighTemperatureLimit = false;
									highTemperatureLimitCounter = 0;
								}
							}
						}

						//控制炉高温状态变化
						if (isOverHighTemperatureLimit != IsOverHighTemperatureLimit)
						{
							// On entering over-high-temperature while controlling, the controller
							// is moved to measure before the new state is published.
							if (isOverHighTemperatureLimit && Controller.Entity.StatusFurnace == ControlFurnaceStatus.Controlling) Controller.Entity.SetMeasure();
							IsOverHighTemperatureLimit = isOverHighTemperatureLimit;
						}
						//控制炉温度超量程范围变化
						if (isLastOverRange != IsPVOverRange)
						{
							TriggerPVValueOverranged(this, IsPVOverRange);
						}
						isLastOverRange = IsPVOverRange;
						continue;
					}

				}
			}
		}

		/// <summary>
		/// 调度温度传感器选择界面显示传感器信息，响应用户手动选择传感器类型
		/// </summary>
		/// <param name="exsensorInfo">传感器标</param>
		void GotoOnSmartSenroInfoAbnormal(SmartReferenceSensorInfo exsensorInfo)
		{
			// Does nothing if no callback is registered. Otherwise the user's choice is bound, or
			// the params are cleared when no sensor is found for it.
			if (OnSmartSensorInfoAbnormalUINotify != null)
			{
				TemperatureSensorInfo info = OnSmartSensorInfoAbnormalUINotify(this, exsensorInfo);
				TemperatureSensor sensor = SensorInfosMgr.GetSensor(info);
				if (sensor != null)
				{
					TemperatureParams = new ExternalRefTemperatureParams(sensor);
				}
				else
				{
					TemperatureParams = new ExternalRefTemperatureParams(null);
				}
			}
		}

		#endregion

		#region 智能传感器类型持久化到本地 数据库 FOR uutsensor_tb.xml

		/// <summary>
		/// 检查传感器库是否包含
		/// </summary>
		/// <param name="sensor"></param>
		/// <returns></returns>
		public static Boolean CheckInSensorLib(SmartReferenceSensorInfo sensor, out TemperatureSensorInfo sensorlib)
		{
			sensorlib = null;
			if (sensor == null || string.IsNullOrEmpty(sensor.SN))
				return false;

			Boolean retValue = false;
			// Both tables are searched by name and serial number. An RTD-CVD record takes
			// precedence over an SPRT record, and a found record must match field by field to
			// return true.
			TemperatureSensorInfo cvds = TableUUTSensor.GetSensor(sensor.Name, sensor.SN, SensorType.RTDCVDSensor,true);
			TemperatureSensorInfo sprts = TableUUTSensor.GetSensor(sensor.Name, sensor.SN, SensorType.SPRTSensor,true);
			//传感器存在：相同SN且名称也相同
			if (cvds != null)
			{
				sensorlib = cvds;
				return EqualsSmartTemperatureSensorInfo(sensor, cvds);
			}
			else if (sprts != null)
			{
				sensorlib = sprts;
				return EqualsSmartTemperatureSensorInfo(sensor, sprts);
			}
			else
			{
				//不存在则新增传感器，无需考虑重复的问题,根据测量助理上传的传感器信息创建
				switch (sensor.SensorType)
				{
					case 0x01://RTD->RTDCVD
						try
						{
							sensorlib = new RTDCVDSensor(Guid.NewGuid(), sensor.Name, 0x0501, 0x03E9, sensor.TMin, sensor.TMax,
								sensor.Date, sensor.IndateDays, sensor.SN, sensor.Note, sensor.R0_Rtp, 0, 400, sensor.A, sensor.B, sensor.C, true);
							TableUUTSensor.AddSensor(sensorlib);
							retValue = true;
						}
						catch
						{
						}
						break;
					case 0x02:
						try
						{
							sensorlib = new SPRTSensor(Guid.NewGuid(), sensor.Name, 0x0501, 0x03E9, sensor.TMin, sensor.TMax,
								sensor.Date, sensor.IndateDays, sensor.SN, sensor.Note, sensor.R0_Rtp, sensor.W660_323, sensor.A, sensor.B, sensor.C, sensor.D, sensor.A4, sensor.B4, true, sensor.LRType, sensor.HRType);
							TableUUTSensor.AddSensor(sensorlib);
							retValue = true;
						}
						catch
						{
						}
						break;
				}
				return retValue;
			}
		}

		/// <summary>
		/// 智能测量助理上传传感器类型与UUT传感器库中的传感器类型是否一致匹配 相同则不需要再进行数据库操作
		/// </summary>
		/// <param name="smart"></param>
		/// <param name="tsensor"></param>
		/// <returns></returns>
		static Boolean EqualsSmartTemperatureSensorInfo(SmartReferenceSensorInfo smart, TemperatureSensorInfo tsensor)
		{
			// Dispatches on the library record's type; records of any other type never match.
			if (tsensor.Type == SensorType.RTDCVDSensor)
				return EqualsSmartTemperatureSensorInfo(smart, tsensor as RTDCVDSensor);
			else if (tsensor.Type == SensorType.SPRTSensor) return EqualsSmartTemperatureSensorInfo(smart, tsensor as SPRTSensor);


			return false;
		}

		/// <summary>
		/// 1.对比智能传感器 与 SensorLib库中派生类传感器记录(初始类型判定为SPRT),如果是则必须各项参数都相同才返回真
		/// </summary>
		/// <param name="smart"></param>
		/// <param name="sprt"></param>
		/// <returns></returns>
		static Boolean EqualsSmartTemperatureSensorInfo(SmartReferenceSensorInfo smart, SPRTSensor sprt)
		{
			// Type byte 2 must meet an SPRT record. Name, serial number and note are compared
			// ignoring case, and the calibration date is compared by day only.
			Boolean isSensorTypeEqual = (smart.SensorType == 0x02 && sprt.Type == SensorType.SPRTSensor);

			//传输是float型，将double型数据制约到2位小数，再比较
			return isSensorTypeEqual
								&& smart.Name.Equals(sprt.Name, StringComparison.OrdinalIgnoreCase)
								&& smart.SN.Equals(sprt.SN, StringComparison.OrdinalIgnoreCase)
								&& smart.Date.Year == sprt.CalibrateDate.Year
								&& smart.Date.Month == sprt.CalibrateDate.Month
								&& smart.Date.Day == sprt.CalibrateDate.Day
								&& smart.IndateDays == sprt.IndateDays
								&& smart.Note.Equals(sprt.Note, StringComparison.OrdinalIgnoreCase)
								&& Math.Round((Double)smart.TMin, 2).Equals(Math.Round((Single)sprt.TMin, 2))
								&& Math.Round((Double)smart.TMax, 2).Equals(Math.Round((Single)sprt.TMax, 2))
								&& smart.R0_Rtp == sprt.Rtp
								&& smart.A == sprt.a
								&& smart.B == sprt.b
								&& smart.C == sprt.c
								&& smart.D == sprt.d
								&& smart.A4 == sprt.a4
								&& smart.B4 == sprt.b4
								&& smart.W660_323 == sprt.W660_323;
		}

		/// <summary>
		/// 对比智能传感器 与 SensorLib库中派生类传感器记录(初始类型判定为CV),如果是则必须各项参数都相同才返回真
		/// </summary>
		/// <param name="smart"></param>
		/// <param name="tsensor"></param>
		/// <returns></returns>
		static Boolean EqualsSmartTemperatureSensorInfo(SmartReferenceSensorInfo smart, RTDCVDSensor cvd)
		{
			// Type byte 1 must meet an RTD-CVD record. Only R0 and the A, B and C coefficients are
			// compared, with the same rounding for the limits.
			Boolean isSensorTypeEqual = (smart.SensorType == 0x01 && cvd.Type == SensorType.RTDCVDSensor);

			return isSensorTypeEqual
								&& smart.Name.Equals(cvd.Name, StringComparison.OrdinalIgnoreCase)
								&& smart.SN.Equals(cvd.SN, StringComparison.OrdinalIgnoreCase)
								&& smart.Date.Year == cvd.CalibrateDate.Year
								&& smart.Date.Month == cvd.CalibrateDate.Month
								&& smart.Date.Day == cvd.CalibrateDate.Day
								&& smart.IndateDays == cvd.IndateDays
								&& smart.Note.Equals(cvd.Note, StringComparison.OrdinalIgnoreCase)
								&& Math.Round((Double)smart.TMin, 2).Equals(Math.Round((Single)cvd.TMin, 2))
								&& Math.Round((Double)smart.TMax, 2).Equals(Math.Round((Single)cvd.TMax, 2))
								&& smart.R0_Rtp == cvd.R0
								&& smart.A == cvd.A
								&& smart.B == cvd.B
								&& smart.C == cvd.C;
		} 

		#endregion

		#region 事件

		/// <summary>
		/// 在线状态改变事件
		/// </summary>
		public event OnlineStatusChangedHandler OnlineStatusChanged
		{
			// Synchronized accessors lock the instance so that concurrent subscribe and
			// unsubscribe calls do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onlineStatusChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onlineStatusChanged -= value; }
		}

		/// <summary>
		/// 外参传感器显示（名称）改变事件
		/// </summary>
		public event Action<ExternalReferenceChannel> OnExtSensorDisplayChanged;

		/// <summary>
		/// 传感器显示设置改变后，通知重新显示传感器名称
		/// </summary>
		public void RefreshDisplay()
		{
			// Only raises the event; the channel's own state is not changed.
			if (OnExtSensorDisplayChanged != null) OnExtSensorDisplayChanged(this);
		}

		/// <summary>
		/// 外参传感器参数改变事件
		/// </summary>
		public event OnExtChannelParamsChangedHandler OnExtChannelParamsChanged
		{
			// Same instance locking as OnlineStatusChanged. The handlers receive the new params
			// whenever TemperatureParams is assigned.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onExtChannelParamsChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onExtChannelParamsChanged -= value; }
		}

		#endregion
	}
}
