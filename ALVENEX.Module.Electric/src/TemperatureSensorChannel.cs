/*
 * Models a thermocouple channel whose range, limits, decimals and unit follow the sensor held in
 * its TemperatureParams. LRV, URV, LowerLimit, UpperLimit and Decimals are computed on first read
 * and cached behind flags, using double-checked locking on syncObject. A sensor change through
 * ChannelParams, or a change of Unit, clears those flags so the next read recomputes for the new
 * sensor or unit. Sensors that cannot convert to temperature use their electrical range and the SV
 * unit instead. PVText and SVText show a row of dashes when the reading is NaN, infinite or
 * outside the limits.
 */
using System;

using SelreFen.Conversion;
using SelreFen.Comm;

using ALVENEX.Core.Module;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Formulae.Temperature;
using SelreFen.Application.Core;
using System.Drawing;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 国际标准化组织定义的热电偶类型
    /// </summary>
    public class TemperatureSensorChannel : ElectricalChannel
    {
        internal TemperatureSensorChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name,
            short unitId, double lrv, double urv, double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls, string accuracy, Image img, Image smallImg)
            : base(item, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, img, smallImg)
        {
        }

        /// <summary>
        /// 获取通道的详细范围
        /// </summary>
        public override string RangeText
        {
            // Shows the parameters' ToString, which for TemperatureParams is the sensor name or an
            // empty string.
            get { return ChannelParams != null ? ChannelParams.ToString() : string.Empty; }
        }

        #region Inital methods
        /// <summary>
        /// 设定热电偶参数
        /// </summary>
        /// <param name="param">热电偶参数</param>
        public override ElectricChannelParams ChannelParams
        {
            get { return base.ChannelParams; }
            set
            {
                // Values that are not TemperatureParams, or that have no sensor, are silently
                // ignored, and the previous parameters stay in place.
                TemperatureParams param = value as TemperatureParams;
                if (param != null && param.Sensor != null)
                {
                    // Read before base.ChannelParams changes, because afterwards TemperatureParams
                    // returns the new object.
                    TemperatureSensor originSensor = TemperatureParams != null ? TemperatureParams.Sensor : null;
                    base.ChannelParams = value;

                    // Checked again inside the lock, as in the cached getters; the flags are
                    // cleared only when the sensor object differs.
                    if (originSensor != param.Sensor)
                        lock (syncObject)
                            if (originSensor != param.Sensor)
                            {
                                // sensor changed
                                isLRVCalculated = false;
                                isURVCalculated = false;
                                isLowerLimitCalculated = false;
                                isUpperLimitCalculated = false;
                                isDeicmalsCalculated = false;
                            }
                }
            }
        }

        /// <summary>
        /// 热电偶参数
        /// </summary>
        public TemperatureParams TemperatureParams { get { return ChannelParams as TemperatureParams; } }
        /// <summary>
        /// 热电偶
        /// </summary>
        public TemperatureSensor Sensor
        {
            get
            {
                if (TemperatureParams != null)
                    return TemperatureParams.Sensor;
                else
                    return null;
            }
        }
        /// <summary>
        /// 热电偶是否有效
        /// </summary>
        public bool IsAvailable { get { return TemperatureParams != null && TemperatureParams.Sensor != null; } }
        /// <summary>
        /// 判断当前热电偶是否可转换为温度
        /// </summary>
        public bool IsTemperatureConvertible { get { return IsAvailable && TemperatureParams.Sensor.IsTemperatureConvertible; } }
        #endregion

        #region Override Methods
        /// <summary>
        /// Shared by the lazy range getters and the code that clears their flags, so that a
        /// recompute and a reset do not interleave.
        /// </summary>
        private object syncObject = new object();
        /// <summary>
        /// 获取该通道的模块类型
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            // Always None, whatever the sensor.
            get { return ElectricalChannelCode.None; }
        }
        #endregion

        #region Sensor Value Methods
        private static double GetLimitedValue(double value)
        {
            // Equals value * 1.05 with the sign kept, e.g. -100 gives -105; a zero input divides 0
            // by 0 and gives NaN.
            return value / Math.Abs(value) * (Math.Abs(value) * 1.05);
        }

        private static double GetLowLimitedValue(double value)
        {
            // Equals value * 0.95 with the sign kept, e.g. 200 gives 190; a zero input gives NaN,
            // as above.
            return value / Math.Abs(value) * (Math.Abs(value) * 0.95);
        }
        /// <summary>
        /// 设定是否显示热电偶SV数值
        /// </summary>
        public override bool SVVisible
        {
            // Shown only for sensors that convert to temperature; false when there is no sensor.
            get { return Sensor != null ? Sensor.IsTemperatureConvertible : false; }
        }
        /// <summary>
        /// 热电偶SV下限值
        /// </summary>
        /// <commentary>需要为-76的原因是满足某种变量的需要</commentary>
        public virtual double SVLRV
        {
            // Fixed value, independent of the sensor and the unit.
            get { return -76; }
        }
        /// <summary>
        /// 热电偶SV上限值
        /// </summary>
        public virtual double SVURV
        {
            get { return 4050; }
        }
        private bool IsSVOverLimit
        {
            // Uses the current SV with the current parameters; GetSVOverLimitValue decides when
            // this is true.
            get { return GetSVOverLimitState(SV, TemperatureParams); }
        }

        /// <summary>
        /// 获取热电偶传感器的SV值是否超范围
        /// </summary>
        /// <param name="sv">传感器</param>
        /// <param name="param">热电偶参数</param>
        /// <returns>如果超过了上下限，返回true，否则返回false</returns>
        protected static bool GetSVOverLimitState(double sv, TemperatureParams param)
        {
            // True when the mapped value is infinite, which covers NaN, values outside the limits
            // and an SV that is already infinite.
            return double.IsInfinity(GetSVOverLimitValue(sv,param));
        }
        /// <summary>
        /// 获取热电偶传感器的SV超范围之后允许的最大最给出侠小值
        /// </summary>
        /// <param name="sv">传感器SV值</param>
        /// <param name="param">热电偶参数</param>
        /// <returns>当没有超范围的时候，返回原来的SV值，如果超过下限则返回负无穷，如果超过上限，则返回正无穷</returns>
        protected static double GetSVOverLimitValue(double sv, TemperatureParams param)
        {
            double value = sv;
            // NaN is treated as over the upper limit.
            if (double.IsNaN(sv))
                value = double.PositiveInfinity;
            else if (param != null)
            {
                // For plain TemperatureParams, ElecChannel is null, so only NaN is mapped unless a
                // subclass supplies a channel; with a null param the SV is returned unchanged.
                ElectricalChannel channel = param.ElecChannel;
                if (channel != null)
                {
                    // The limits are inclusive, so an SV equal to LowerLimit or UpperLimit passes
                    // unchanged.
                    if (sv < channel.LowerLimit)
                    {
                        value = double.NegativeInfinity;
                    }
                    else if (sv > channel.UpperLimit)
                    {
                        value = double.PositiveInfinity;
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// 判断当前热电偶SV值是否在范围内，如果超过，返回无穷大
        /// </summary>
        /// <param name="value">需要被判断的SV值</param>
        /// <param name="lowerLimit">最小下限</param>
        /// <param name="upperLimit">最大上限</param>
        /// <returns>如果低于或者小于下限，则返回无穷大，否则返回原来的值</returns>
        protected static double SetValueIsOverLimit(double value, double lowerLimit, double upperLimit)
        {
            // For example, 5 with limits 0 and 3 gives positive infinity; NaN fails both
            // comparisons and is returned unchanged.
            if (value < lowerLimit)
                value = double.NegativeInfinity;
            else if (value > upperLimit)
                value = double.PositiveInfinity;

            return value;
        }

        /// <summary>
        /// Over limit when PV is NaN or infinite, or when SV is over its limit even if PV itself is
        /// in range.
        /// </summary>
        private bool IsPVOverLimit { get { return double.IsNaN(PV) || double.IsInfinity(PV) || IsSVOverLimit; } }

        /// <summary>
        /// 发出的热电偶值
        /// </summary>
        public override string PVText
        {
            get
            {
                // Shows as many dashes as Digits, e.g. Digits 5 gives "-----".
                if (IsPVOverLimit)
                    return new string('-', Digits);
                else
                {
                    string check = TextConverter.FormatEx(PV, Digits, Decimals, '-');
                    // Formatted text longer than nine characters is also shown as dashes.
                    if (check.Length > 9)
                        return new string('-', Digits);
                    else
                        return check;
                }
            }
        }

        /// <summary>
        /// 原来的热电偶值
        /// </summary>
        public override string SVText
        {
            get
            {
                if (IsSVOverLimit)
                {
                    return new string('-', Digits);
                }

                // Within the limits, the base formatting is used.
                return base.SVText;
            }
        }
        /// <summary>
        /// 热电偶能否超出范围测量
        /// </summary>
        public bool IsSVOverRange
        {
            get
            {
                return this.IsSVOverLimit;
            }
        }



        #endregion

        /// <summary>
        /// 是否测量超量程
        /// </summary>
        public override bool IsPVOverRange
        {
            get
            {
                // Tested against the widened LowerLimit and UpperLimit, not against LRV and URV; a
                // NaN PV compares false and reports not over range.
                return (PV < this.LowerLimit || PV > this.UpperLimit);
            }
        }


        /// <summary>
        /// 温度的单位
        /// </summary>
        public override Unit Unit
        {
            get
            {
                // A sensor that cannot convert to temperature reports SVUnit; with no sensor or a
                // convertible sensor, the base unit is used.
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    return SVUnit;
                }
                else
                    return base.Unit;
            }
            set
            {
                // Compares against the base getter, so the caches are reset only when the stored
                // unit actually changes; the flags are cleared before the new unit is stored,
                // under the same lock the getters use.
                if (base.Unit != value)
                    lock (syncObject)
                    {
                        isLRVCalculated = false;
                        isURVCalculated = false;
                        isUpperLimitCalculated = false;
                        isLowerLimitCalculated = false;
                        isDeicmalsCalculated = false;
                        base.Unit = value;
                    }
            }
        }
        /// <summary>
        /// 温度的单位
        /// </summary>
        public virtual SelreFen.Application.Core.TemperatureUnit TemperatureUnit
        {
            get
            {
                SelreFen.Application.Core.TemperatureUnit unit = Unit as SelreFen.Application.Core.TemperatureUnit;
                // Falls back to Celsius when Unit is not a TemperatureUnit.
                return unit != null ? unit : SelreFen.Application.Core.TemperatureUnit.C;
            }
            set
            {
                this.Unit = value;
            }
        }

        #region Convert Range methods
        /// <summary>
        /// 小数点位数
        /// </summary>
        public override int Decimals
        {
            get
            {
                if (Sensor != null && Sensor.IsTemperatureConvertible)
                {
                    if (!isDeicmalsCalculated)
                    {
                        // Takes the smaller of the configured temperature resolution and what
                        // GetDecimals gives for Digits over LRV..URV; reading LRV and URV here may
                        // compute them first.
                        base.Decimals = Math.Min(ElectricitySettings.CHTemperatureResolution, GetDecimals(Digits, LRV, URV));
                        // Cached until a sensor, unit, LRV or URV change clears the flag; a value
                        // set through the setter survives only while the flag stays true.
                        isDeicmalsCalculated = true;
                    }
                    return base.Decimals;
                }
                else
                {
                    // Non-convertible sensors always use the current/voltage resolution and ignore
                    // any stored value.
                    return ElectricitySettings.CurrentVoltageResolution;
                }
            }
            set { base.Decimals = value; }
        }
        /// <summary>
        /// 热电偶常规工程量程的下限值
        /// </summary>
        public override double LRV
        {
            get
            {
                if (!isLRVCalculated)
                    lock (syncObject)
                        if (!isLRVCalculated)
                        {
                            // Converts the sensor's Celsius minimum into the current
                            // TemperatureUnit. A non-convertible sensor uses its electrical
                            // minimum EMin, and no sensor gives double.MinValue.
                            if (Sensor != null)
                            {
                                if (Sensor.IsTemperatureConvertible)
                                {
                                    base.LRV = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(Sensor.TMin, TemperatureUnit);
                                }
                                else
                                    base.LRV = Sensor.EMin;
                            }
                            else
                                base.LRV = double.MinValue;

                            isLRVCalculated = true;
                        }

                return base.LRV;
            }
            protected set
            {
                // Marks the value as computed so the getter will not overwrite it, and clears the
                // decimals flag because decimals depend on LRV.
                base.LRV = value;
                isLRVCalculated = true;

                // 重新设置小数点位置
                isDeicmalsCalculated = false;
            }
        }

        /// <summary>
        /// 热电偶常规工程量程的上限值
        /// </summary>
        public override double URV
        {
            get
            {
                if (!isURVCalculated)
                    lock (syncObject)
                        if (!isURVCalculated)
                        {
                            // Same scheme as LRV, using TMax, EMax and double.MaxValue.
                            if (Sensor != null)
                            {
                                if (Sensor.IsTemperatureConvertible)
                                {
                                    base.URV = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(Sensor.TMax, TemperatureUnit);
                                }
                                else
                                    base.URV = Sensor.EMax;
                            }
                            else
                                base.URV = double.MaxValue;

                            isURVCalculated = true;
                        }

                return base.URV;
            }
            protected set
            {
                // As for LRV, the set value is kept and decimals are forced to be recomputed.
                base.URV = value;
                isURVCalculated = true;

                // 重新设置小数点位置
                isDeicmalsCalculated = false;
            }
        }
        /// <summary>
        /// 热电偶工程量程的最低下限值
        /// </summary>
        /// <remarks>
        /// 热电偶的下限是传感器温度下限-2
        /// </remarks>
        public override double LowerLimit
        {
            get
            {
                if (!isLowerLimitCalculated)
                    lock (syncObject)
                        if (!isLowerLimitCalculated)
                        {
                            if (Sensor != null)
                            {
                                // Widens by 2 in Celsius before converting, e.g. TMin -200 gives
                                // -202 °C; non-convertible sensors get EMin with no margin, which
                                // equals LRV.
                                if (Sensor.IsTemperatureConvertible)
                                    base.LowerLimit = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(Sensor.TMin - 2, TemperatureUnit);
                                else
                                    base.LowerLimit = Sensor.EMin;
                            }
                            else
                                base.LowerLimit = double.MinValue;

                            isLowerLimitCalculated = true;
                        }

                return base.LowerLimit;
            }
        }
        /// <summary>
        /// 热电偶通道工程量程最高上限值
        /// </summary>
        /// <remarks>
        /// 热电偶的上限是传感器温度上限+2
        /// </remarks>
        public override double UpperLimit
        {
            get
            {
                if (!isUpperLimitCalculated)
                    lock (syncObject)
                        if (!isUpperLimitCalculated)
                        {
                            if (Sensor != null)
                            {
                                // Widens by 2 in Celsius before converting, e.g. TMax 1300 gives
                                // 1302 °C; no sensor gives double.MaxValue.
                                if (Sensor.IsTemperatureConvertible)
                                    base.UpperLimit = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(Sensor.TMax + 2, TemperatureUnit);
                                else
                                    base.UpperLimit = Sensor.EMax;
                            }
                            else
                                base.UpperLimit = double.MaxValue;

                            isUpperLimitCalculated = true;
                        }

                return base.UpperLimit;
            }
        }
        #endregion
        #region Protected members
        /// <summary>
        /// User defined decimals or not.
        /// </summary>
        protected bool isDeicmalsCalculated = false;
        /// <summary>
        /// 热电偶常规模式下限值是否已经被计算过
        /// </summary>
        private bool isLRVCalculated = false;
        /// <summary>
        /// 热电偶常规模式上限值是否已经被计算过
        /// </summary>
        private bool isURVCalculated = false;
        /// <summary>
        /// 热电偶量程下限值是否已经被计算过
        /// </summary>
        private bool isLowerLimitCalculated = false;
        /// <summary>
        /// 热电偶量程上限值于是否已经被计算过
        /// </summary>
        private bool isUpperLimitCalculated = false;
        #endregion
    }
}
