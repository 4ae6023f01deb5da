/*
 * Abstract base for measurement or source channels. It stores a channel's identity, unit,
 * calibrated and sensor ranges, display length and decimals, the four live values PV, SV, TV and
 * FV, and the current target value. Derived classes change state through protected setters; the
 * PV, unit, digits, stability, target and arrival setters raise matching events, and all but PV
 * fire only on a real change. When TargetArrived turns true, a System.Threading.Timer starts
 * calling TargetDelayArrivedTick on a thread-pool thread, with the delay set by the SetTargetValue
 * overload last used; it stops when TargetArrived turns false. The static TrimF and GetDecimals
 * helpers format range ends and derive decimal counts.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using System.Drawing;
using System.Threading;

namespace ALVENEX.Core.Module
{
    ///<summary>
    ///通道基础类。
    ///<className>BaseChannel</className>
    ///</summary>
    public abstract class BaseChannel : IChannel
    {
        private object syncObject = new object();

        #region IChannel Members

        private Guid _id = Guid.Empty;
        private string _name = string.Empty;
        private ChannelType channelType = ChannelType.None;
        private double _lrv;
        private double _urv;
        private double _lowerLimit;
        private double _upperLimit;
        private Image _image = null;
        private Image _activeImage = null;

        /// <summary>
        /// Defaults are a length of 7 inside the allowed 4 to 7, with 4 decimals; the full
        /// constructor replaces all four without checking them against each other.
        /// </summary>
        private int _DigitsLowerLimit = 4;
        private int _DigitsUpperLimit = 7;
        private int _digits = 7;
        private int _decimals = 4;
        private Unit _unit = null;

        private string _accuracy = string.Empty;

        /// <summary>
        /// The four process values stay NaN until SetProcessValues, SetPVValue or a derived class
        /// assigns them.
        /// </summary>
        private double _pv = double.NaN;
        private double _sv = double.NaN;
        private Unit _svUnit = null;
        private int _svDigits = 6;
        private int _svDecimals = 4;
        private double _tv = double.NaN;
        private Unit _tvUnit = null;
        private int _tvDigits = 6;
        private int _tvDecimals = 4;
        private double _fv = double.NaN;
        private Unit _fvUnit = null;
        private int _fvDigits = 6;
        private int _fvDecimals = 4;
        private bool _pvStabled = false;

        private double _targetValue = 0;
        private bool _targetArrived = false;
        /// <summary>
        /// Created on the first arrival and reused for every later start and stop.
        /// </summary>
        private Timer targetDealyArrivedTimer = null;
        
        private Action<double, int> _targetDelayArrivedTick = null;  
      
        /// <summary>
        /// 获取或设置通道的ID。
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            protected set { _id = value; }
        }
        public virtual string Name
        {
            get { return _name; }
        }
        public ChannelType ChannelType
        {
            get { return channelType; }
        }

        /// <summary>
        /// 获取或设置通道的非激活状态显示图标。
        /// </summary>
        public virtual Image Image
        {
            get { return _image; }
            set { _image = value; }
        }
        /// <summary>
        /// 获取或设置通道的激活状态显示图标。
        /// </summary>
        public virtual Image ActiveImage
        {
            get { return _activeImage; }
            set { _activeImage = value; }
        }

        /// <summary>
        /// 通道值的最小长度。
        /// </summary>
        public virtual int DigitsLowerLimit
        {
            get { return _DigitsLowerLimit; }
            set { _DigitsLowerLimit = value; }
        }

        /// <summary>
        /// 通道值最大长度。
        /// </summary>        
        public virtual int DigitsUpperLimit
        {
            get { return _DigitsUpperLimit; }
            set { _DigitsUpperLimit = value; }
        }

        /// <summary>
        /// Reads through the virtual DigitsLowerLimit, so overriding the limit also changes this
        /// value.
        /// </summary>
        public virtual int DigitsLower
        {
            get
            {
                return DigitsLowerLimit;
            }
        }

        public virtual int DigitsUpper
        {
            get
            {
                return DigitsUpperLimit;
            }
        }

        /// <summary>
        /// 获取或设置值长度。
        /// </summary>
        public virtual int Digits
        {
            get { return _digits; }
            set
            {
                // Values outside DigitsLowerLimit to DigitsUpperLimit are ignored without error;
                // with limits 4 and 7, setting 8 keeps the old length. A changed length raises
                // OnResolutionChanged with the new length and the current Decimals.
                if (value >= _DigitsLowerLimit && value <= _DigitsUpperLimit)
                {
                    if (_digits != value)
                    {
                        _digits = value;
                        TriggerResolutionChanged(this, value, Decimals);
                    }
                }
            }
        }

        /// <summary>
        /// 获取或设置小数点后位数。
        /// </summary>
        public virtual int Decimals
        {
            get { return _decimals; }
            // Unlike Digits, changing the decimals raises no resolution event and is not range
            // checked.
            set { _decimals = value; }
        }

        /// <summary>
        /// 获取或设置标定量程下限。
        /// </summary>
        public virtual double LRV
        {
            get { return _lrv; }
            protected set { _lrv = value; }
        }
        /// <summary>
        /// 获取或设置标定量程上限。
        /// </summary>
        public virtual double URV
        {
            get { return _urv; }
            protected set { _urv = value; }
        }
        /// <summary>
        /// 获取或设置量程单位。
        /// </summary>
        public virtual Unit Unit
        {
            get { return _unit; }
            set
            {
                // Null is ignored and an equal unit raises nothing; otherwise OnPVUnitChanged
                // receives the new unit.
                if (_unit != value && value != null)
                {
                    _unit = value;
                    if (OnPVUnitChanged != null)
                    {
                        OnPVUnitChanged(this, _unit);
                    }
                }
            }
        }

        /// <summary>
        /// 获取或设置传感器量程下限。
        /// </summary>
        public virtual double LowerLimit
        {
            get { return _lowerLimit; }
            protected set { _lowerLimit = value; }
        }
        /// <summary>
        /// 获取或设置传感器量程上限。
        /// </summary>
        public virtual double UpperLimit
        {
            get { return _upperLimit; }
            protected set { _upperLimit = value; }
        }
        /// <summary>
        /// 获取标定量程单位名称。
        /// </summary>
        public virtual string UnitName
        {
            get
            {
                if (Unit == null)
                    return "???";
                return string.Format("{0}", Unit.Name);
            }
        }
        /// <summary>
        /// 获取量程字符串。
        /// </summary>
        public virtual string RangeText
        {
            // Example: LRV 0, URV 100 and Decimals 4 give "(0 ~ 100) " followed by UnitName,
            // because TrimF prints whole numbers without decimals.
            get { return string.Format("({0} ~ {1}) {2}", TrimF(LRV, Decimals), TrimF(URV, Decimals), UnitName); }
        }
        /// <summary>
        /// 获取量程字符串（不包含单位）。
        /// </summary>
        public virtual string RangeTextWithoutUnit
        {
            get { return string.Format("({0} ~ {1})", TrimF(LRV, Decimals), TrimF(URV, Decimals)); }
        }
        /// <summary>
        /// 获取或设置通道传感器精度。
        /// </summary>
        public virtual string Accuracy
        {
            get { return _accuracy; }
            protected set { _accuracy = value; }
        }
        /// <summary>
        /// 获取或设置工艺参考值。
        /// </summary>
        public virtual double PV
        {
            get { return _pv; }
            protected set
            {
                // Raises OnPVValueChanged on every assignment, even when the value is unchanged.
                _pv = value;
                if (OnPVValueChanged != null)
                    OnPVValueChanged(this, _pv);
            }
        }
        /// <summary>
        /// 获取工艺参考值字符串。
        /// </summary>
        public virtual string PVText
        {
            get { return TextConverter.Format(PV, Decimals); }
        }
        /// <summary>
        /// 获取工艺参考值是否超过量程。
        /// </summary>
        public virtual bool IsPVOverRange
        {
            get { return false; }
        }
        /// <summary>
        /// 获取或设置设置值。
        /// </summary>
        public virtual double SV
        {
            get { return _sv; }
            protected set { _sv = value; }
        }
        /// <summary>
        /// 获取或设置设置值单位。
        /// </summary>
        public virtual Unit SVUnit
        {
            get { return _svUnit; }
            protected set { _svUnit = value; }
        }
        /// <summary>
        /// 获取或设置设置值格式化位数。
        /// </summary>
        public virtual int SVDigits
        {
            get { return _svDigits; }
            protected set { _svDigits = value; }
        }
        /// <summary>
        /// 获取或设置设置值格式化小数位数。
        /// </summary>
        public virtual int SVDecimals
        {
            get { return _svDecimals; }
            protected set { _svDecimals = value; }
        }
        /// <summary>
        /// 获取设置值字符串。
        /// </summary>
        public virtual string SVText
        {
            get { return TextConverter.Format(SV, SVDecimals); }
        }
        /// <summary>
        /// 获取或设置温度参考值。
        /// </summary>
        public virtual double TV
        {
            get { return _tv; }
            protected set { _tv = value; }
        }
        /// <summary>
        /// 获取或设置温度参考值单位。
        /// </summary>
        public virtual Unit TVUnit
        {
            get { return _tvUnit; }
            protected set { _tvUnit = value; }
        }
        /// <summary>
        /// 获取或设置温度参考值格式化位数。
        /// </summary>
        public virtual int TVDigits
        {
            get { return _tvDigits; }
            protected set { _tvDigits = value; }
        }
        /// <summary>
        /// 获取或设置温度参考值格式化小数位数。
        /// </summary>
        public virtual int TVDecimals
        {
            get { return _tvDecimals; }
            protected set { _tvDecimals = value; }
        }
        /// <summary>
        /// 获取温度参考值字符串。
        /// </summary>
        public virtual string TVText
        {
            get { return TextConverter.Format(TV, TVDecimals); }
        }
        /// <summary>
        /// 获取或设置设备温度。
        /// </summary>
        public virtual double FV
        {
            get { return _fv; }
            protected set { _fv = value; }
        }
        /// <summary>
        /// 获取或设置设备温度单位。
        /// </summary>
        public virtual Unit FVUnit
        {
            get { return _fvUnit; }
            protected set { _fvUnit = value; }
        }
        /// <summary>
        /// 获取或设置设备温度格式化位数。
        /// </summary>
        public virtual int FVDigits
        {
            get { return _fvDigits; }
            protected set { _fvDigits = value; }
        }
        /// <summary>
        /// 获取或设置设备温度格式化小数位数。
        /// </summary>
        public virtual int FVDecimals
        {
            get { return _fvDecimals; }
            protected set { _fvDecimals = value; }
        }
        /// <summary>
        /// 获取设备温度字符串。
        /// </summary>
        public virtual string FVText
        {
            get { return TextConverter.Format(FV, FVDecimals); }
        }
        /// <summary>
        /// 获取通道是否在线。
        /// </summary>
        public virtual bool IsOnline
        {
            get { return true; }
        }
        /// <summary>
        /// 获取传感器是否可以用来测量。
        /// </summary>
        public virtual bool IsCanMeasure
        {
            get { return true; }
        }
        /// <summary>
        /// 获取传感器是否可以用来源。
        /// </summary>
        public virtual bool IsCanSource
        {
            get { return false; }
        }
        /// <summary>
        /// 获取传感器是否可以用来源自动输出。
        /// </summary>
        public virtual bool IsCanAutoSource
        {
            get { return false; }
        }
        public virtual bool IsIndicaton
        {
            // True only when the channel can neither measure nor source; with the base defaults,
            // where measuring is true, it is false.
            get { return !IsCanMeasure && !IsCanSource; }
        }
        /// <summary>
        /// 获取或设置是否已达到稳定值。
        /// </summary>
        public virtual bool PVStabled
        {
            get { return _pvStabled; }
            protected set
            {
                // The event fires only on a real change, so repeated stable readings raise it
                // once.
                if (_pvStabled != value)
                {
                    _pvStabled = value;
                    if (OnPVStabledChanged != null)
                        OnPVStabledChanged(this, _pvStabled);
                }
            }
        }
        /// <summary>
        /// 获取是否支持PV稳定事件。
        /// </summary>
        public virtual bool IsSupportPVStableChangedEvent
        {
            get { return false; }
        }

        /// <summary>
        /// 获取目标设置值。
        /// </summary>
        public virtual double TargetValue
        {
            get { return _targetValue; }
            protected set
            {
                // Only a different value raises OnTargetValueChanged; setting the same target
                // again is silent.
                if (_targetValue != value)
                {
                    _targetValue = value;
                    if (OnTargetValueChanged != null)
                    {
                        OnTargetValueChanged(this, TargetValue);
                    }
                }
            }
        }
        /// <summary>
        /// 获取目标设置值字符串。
        /// </summary>
        public virtual string TargetValueText
        {
            get { return TextConverter.Format(TargetValue, Decimals); }
        }

        /// <summary>
        /// 获取设置值是否已到达。
        /// </summary>
        public bool TargetArrived
        {
            get { return _targetArrived; }
            protected set
            {
                // On a change, subscribers are told first, then the delay timer is started on true
                // or stopped on false. Because the field starts false and only changes are acted
                // on, the stop branch runs only after a start has created the timer.
                if (_targetArrived != value)
                {
                    _targetArrived = value;
                    if (OnTargetArrivalChanged != null)
                        OnTargetArrivalChanged(this, _targetArrived);

                    if (_targetArrived)
                    {
                        StartTargetDelayArrivedTimer();
                    }
                    else
                    {
                        StopTargetDelayArrivedTimer();
                    }
                }
            }
        }

        /// <summary>
        /// -1 means no repeated report; it is read when the timer starts and on each tick, and
        /// changing it does not reschedule a running timer.
        /// </summary>
        private int _targetDelaySeconds = -1;
        protected void StartTargetDelayArrivedTimer()
        {
            // -1 gives a timer that never fires, 0 becomes 300 ms, and any other value is seconds,
            // e.g. 5 gives 5000 ms. A positive delay repeats at that interval; otherwise each start fires once.
            int mSecond = TargetDelaySeconds == -1 ? -1 : (TargetDelaySeconds == 0 ? 300 : TargetDelaySeconds * 1000);
            int period = TargetDelaySeconds > 0 ? mSecond : 0;
            // A single timer is created once and then rescheduled with Change, which replaces any
            // pending schedule.
            if (targetDealyArrivedTimer == null)
                targetDealyArrivedTimer = new Timer(targetDelayArrivedTimerCallback, null, mSecond, period);
            else
                targetDealyArrivedTimer.Change(mSecond, period);
        }

        protected void StopTargetDelayArrivedTimer()
        {
            // A due time of -1 disables the timer without disposing it, so a later arrival can
            // restart it.
            targetDealyArrivedTimer.Change(-1, 0);
        }

        /// <summary>
        /// Runs on a thread-pool thread and reads TargetValue and TargetDelaySeconds at firing
        /// time. If the callback throws, it is cleared through the setter, which raises
        /// OnTargetDelayArrivedTickChanged, so later ticks do nothing while the timer keeps its
        /// schedule.
        /// </summary>
        private void targetDelayArrivedTimerCallback(Object state)
        {
            try
            {
                if (TargetDelayArrivedTick != null)
                    TargetDelayArrivedTick(TargetValue, TargetDelaySeconds);
            }
            catch
            {
                TargetDelayArrivedTick = null;
            }
        }

        /// <summary>
        /// 在设置值已到达情况下，以设定Delay间隔时间触发。
        /// </summary>
        public System.Action<double, int> TargetDelayArrivedTick
        {
            get { return _targetDelayArrivedTick; }
            protected set
            {
                // Only a different delegate raises OnTargetDelayArrivedTickChanged.
                if (_targetDelayArrivedTick != value)
                {
                    _targetDelayArrivedTick = value;
                    if (OnTargetDelayArrivedTickChanged != null)
                        OnTargetDelayArrivedTickChanged(this, _targetDelayArrivedTick);
                }
            }
        }

        /// <summary>
        /// 获取延迟。
        /// </summary>
        public int TargetDelaySeconds
        {
            get { return _targetDelaySeconds; }
            protected set
            {
                _targetDelaySeconds = value;
            }
        }

        /// <summary>
        /// 设置目标输出值。
        /// </summary>
        /// <param name="value">目标值。</param>
        /// <returns>是否设置成功。</returns>
        public virtual bool SetTargetValue(double value)
        {
            // Turns off repeated reports: the delay becomes -1 before the target is set, so
            // OnTargetValueChanged handlers already see -1, and the callback is cleared
            // afterwards.
            TargetDelaySeconds = -1;
            TargetValue = value;
            TargetDelayArrivedTick = null;
            return true;
        }

        /// <summary>
        /// 设置目标输出值（含确认达成后，延迟时间内重复触发报告）。
        /// </summary>
        /// <param name="value">目标值。</param>
        /// <param name="delaySec">延迟时间间隔。</param>
        public virtual bool SetTargetValue(double value, int delaySec, Action<double, int> targetDelayArrivedTick)
        {
            // Handlers of OnTargetValueChanged see the new delay but still the previous callback,
            // which is replaced only on the next line. The delay applies from the next arrival;
            // delaySec 5 makes each arrival report every 5000 ms.
            TargetDelaySeconds = delaySec;
            TargetValue = value;
            TargetDelayArrivedTick = targetDelayArrivedTick;
            return true;
        }

        /// <summary>
        /// 设置目标输出值。
        /// </summary>
        /// <param name="value">目标值。</param>
        /// <returns>是否设置成功。</returns>
        public virtual bool SetTargetValue(double value, bool isRawValue)
        {
            // The base class ignores isRawValue and behaves like the one-argument overload.
            return SetTargetValue(value);
        }

        /// <summary>
        /// 停止输出。
        /// </summary>
        /// <returns>是否成功。</returns>
        public virtual bool StopSource()
        {
            // Leaves TargetValue, TargetArrived and any running timer unchanged; clearing the
            // callback makes further ticks do nothing.
            TargetDelaySeconds = -1;
            TargetDelayArrivedTick = null;
            return true;
        }

        /// <summary>
        /// 设置PV数据值。
        /// </summary>
        /// <param name="pv">PV数值。</param>
        /// <returns>设置结果。</returns>
        public virtual bool SetPVValue(double pv)
        {
            // Goes through the PV setter, so OnPVValueChanged fires.
            PV = pv;
            return true;
        }

        /// <summary>
        /// 设置处理数据值。
        /// </summary>
        /// <param name="processValues">处理数据值。</param>
        /// <returns>设置结果。</returns>
        public virtual bool SetProcessValues(params double[] processValues)
        {
            // Maps positions to values as PV, SV, TV, FV; entries past the fourth are ignored, and
            // values not supplied keep their old contents. Null or an empty array returns false
            // with nothing changed.
            int length = 0;
            if (processValues != null)
                length = processValues.Length;
            else
                return false;

            if (length > 3)
            {
                // Higher positions are written first and PV last, so OnPVValueChanged handlers
                // already see the new SV, TV and FV; for example, (1.5, 2.0) sets SV to 2.0 and
                // then PV to 1.5.
                FV = processValues[3];
                TV = processValues[2];
                SV = processValues[1];
                PV = processValues[0];
            }
            else if (length > 2)
            {
                TV = processValues[2];
                SV = processValues[1];
                PV = processValues[0];
            }
            else if (length > 1)
            {
                SV = processValues[1];
                PV = processValues[0];
            }
            else if (length == 1)
            {
                PV = processValues[0];
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// 设置量程上下限
        /// </summary>
        /// <param name="lrv">量程下限</param>
        /// <param name="urv">量程上限</param>
        public virtual void SetRangeValue(double lrv, double urv)
        {
            // Plain assignment: no event is raised and lrv is not checked against urv.
            LRV = lrv;
            URV = urv;
        }

        #endregion

        #region IChannel扩展定义
        public event OnPVValueChangedEventHandler OnPVValueChanged;
        public event OnPVUnitChangedEventHandler OnPVUnitChanged;
        /// <summary>
        /// Raised only through TriggerPVValueOverranged.
        /// </summary>
        public event OnPVValueOverrangedEventHandler OnPVValueOverranged;
        public event OnResolutionChangedEventHandler OnResolutionChanged;

        public event OnPVStabledChangedEventHandler OnPVStabledChanged;

        public event OnTargerValueChangedEventHandler OnTargetValueChanged;
        public event OnTargetArrivalChangedEventHandler OnTargetArrivalChanged;

        /// <summary>
        /// 在设置值已到达情况下，以设定Delay间隔时间触发。
        /// </summary>
        public event OnTargetDelayArrivedTickChangedEventHandler OnTargetDelayArrivedTickChanged;

        public virtual bool ZeroEnabled
        {
            get { return true; }
        }

        public virtual bool Initialize()
        {
            return true;
        }

        public virtual bool Load()
        {
            return true;
        }

        public virtual bool UnLoad()
        {
            return true;
        }

        protected void TriggerResolutionChanged(IChannel sender, int digits, int decimals)
        {
            if (OnResolutionChanged != null)
                OnResolutionChanged(sender, digits, decimals);
        }
        protected void TriggerPVValueOverranged(IChannel sender, bool isOverrange)
        {
            if (OnPVValueOverranged != null)
                OnPVValueOverranged(sender, isOverrange);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at its declared default, including ChannelType None and an empty Id.
        /// </summary>
        protected BaseChannel()
        { }
        public BaseChannel(ChannelType type)
        {
            channelType = type;
        }

        /// <summary>
        /// Resolves the unit id through Units.GetUnitById and hands everything to the Unit-based
        /// constructor.
        /// </summary>
        public BaseChannel(Guid id, string name, ChannelType chType, int unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : this(id, name, chType, Units.GetUnitById(unitId), lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        { }
        /// <summary>
        /// Fields are assigned directly, so no events fire and the Digits range check is skipped;
        /// digits 9 with maxDigits 7 is stored as 9.
        /// </summary>
        public BaseChannel(Guid id, string name, ChannelType chType, Unit unit, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
        {
            _id = id;
            _name = name;
            channelType = chType;

            _unit = unit;
            _lrv = lrv;
            _urv = urv;
            _lowerLimit = lowerLimit;
            _upperLimit = upperLimit;
            _digits = digits;
            _DigitsLowerLimit = minDigits;
            _DigitsUpperLimit = maxDigits;
            _decimals = deciamls;
        }
        /// <summary>
        /// Copies only the configuration taken by the full constructor; process values, target
        /// state, images, accuracy and event subscribers start fresh.
        /// </summary>
        public BaseChannel(BaseChannel ch)
            : this(ch.Id, ch.Name, ch.ChannelType, ch.Unit, ch.LRV, ch.URV, ch.LowerLimit, ch.UpperLimit, ch.Digits, ch.DigitsLowerLimit, ch.DigitsUpperLimit, ch.Decimals)
        { }
        #endregion


        #region Public Methods
        /// <summary>
        /// Removes the subscribers of six events; OnResolutionChanged and OnPVValueOverranged keep
        /// theirs.
        /// </summary>
        protected void ClearAllEvents()
        {
            OnPVValueChanged = null;
            OnPVUnitChanged = null;
            OnPVStabledChanged = null;
            OnTargetValueChanged = null;
            OnTargetArrivalChanged = null;
            OnTargetDelayArrivedTickChanged = null;
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// The value is first pushed away from zero by 10^-(decimals+1) and then rounded, so 2.5 at
        /// 0 decimals becomes 2.6 and rounds to 3 rather than the even 2. A magnitude of 1 or more
        /// prints as a whole number or with one decimal: 100 gives "100" and 2.345 gives "2.3".
        /// Zero gives "0". A smaller magnitude is printed with the given number of decimals and cut
        /// after its first nonzero digit, so 0.0456 at 4 decimals gives "0.04".
        /// </summary>
        public static string TrimF(double value, int decimals)
        {
            double v = value;
            v = value > 0 ? value + Math.Pow(10, -(1 + decimals)) : value - Math.Pow(10, -(1 + decimals));
            v = Math.Round(v, decimals);

            double v2 = Math.Abs(v);
            if ((int)v2 > 0)
            {
                if ((int)v2 == Math.Abs(v))
                    return string.Format("{0:F0}", v);
                else
                    return string.Format("{0:F1}", v);
            }
            else if (0 == v2)
            {
                return "0";
            }
            else
            {
                string str = string.Format("{0:F" + decimals + "}", v);
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] >= '1' && str[i] <= '9')
                    {
                        return str.Substring(0, i + 1);
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Takes the larger magnitude of lrv and urv, truncates it to long and asks
        /// TextConverter.Integerbits for its integer width n; the result is digits minus n, or 0
        /// when n exceeds digits. If n is 3 for a range up to 250, a length of 7 leaves 4 decimals.
        /// </summary>
        public static int GetDecimals(int digits, double lrv, double urv)
        {
            int decimals = 0;
            double v = Math.Abs(lrv) > Math.Abs(urv) ? Math.Abs(lrv) : Math.Abs(urv);
            int n = TextConverter.Integerbits((long)v);
            if (n <= digits)
                decimals = digits - n;
            return decimals;
        }
        #endregion

    }
}
