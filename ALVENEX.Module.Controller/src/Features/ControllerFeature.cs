/*
 * Holds the control limits, rates and calibration setpoints that depend on the controller type,
 * and reads range values live from the shared Controller.Entity. The internal constructor produces
 * a high-temperature dry block with fixed defaults. Subclasses instead call the protected
 * constructor with their own type and fill the protected setters themselves. The setpoint, range
 * and power members are virtual, so a subclass can change their units or limits.
 */
using System;

namespace ALVENEX.Module.Controller.Features
{
    /// <summary>
    /// 控制器类型相关的特性（摄氏温度）。高温干井直接使用本类，低温干井使用LowControllerFeature。
    /// </summary>
    public class ControllerFeature
    {
        /// <summary>
        /// This reads Controller.Entity on every access instead of storing it, so each range or
        /// power value follows whatever instance that property returns at the time.
        /// </summary>
        protected Controller _controller
        {
            get { return Controller.Entity; }
        }

        public ControllerType ControllerType { get; private set; }

        public double StableWarningLimit { get; protected set; }
        public double StabilityLowLimit { get; protected set; }
        public double StabilityHightLimit { get; protected set; }
        public double TargetToleranceLowerLimit { get; protected set; }
        public double TargetToleranceUpperLimit { get; protected set; }

        /// <summary>
        /// 最大/最小控温速率（℃/min）
        /// </summary>
        public float MaxControlRate { get; protected set; }
        public float MinControlRate { get; protected set; }

        public float TempFieldDDTR { get; protected set; }
        public float TempFieldTolerance { get; protected set; }
        public int TempFieldDwellMinutes { get; protected set; }
        public int ControllerCalDwellMinutes { get; protected set; }

        /// <summary>
        /// 是否以最大速率控温（系统设置未限制速率时）
        /// </summary>
        public bool IsMaxControlRate
        {
            // This is simply the inverse of the global slew rate setting; nothing in this class
            // changes that setting.
            get { return !SlewRateLimit; }
        }

        /// <summary>
        /// 是否限制控温速率
        /// </summary>
        public bool SlewRateLimit
        {
            get { return ALVENEX.Core.Settings.SystemSettings.SlewRateLimit; }
        }

        /// <summary>
        /// 下发给控制板的最大控温速率（℃/min）
        /// </summary>
        public double SendToControllerMaxControlRateCelsiusPerMin
        {
            // Returns MaxControlRate widened to double, with no change of unit.
            get { return MaxControlRate; }
        }

        /// <summary>
        /// 不受限制时的设定点下限/上限（℃）：控制器量程
        /// </summary>
        public double SetpointLowerNoLimit
        {
            get { return _controller.InnerLRV; }
        }

        public double SetpointUpperNoLimit
        {
            get { return _controller.InnerURV; }
        }

        public virtual double OutputPower
        {
            get { return _controller.Livedata.NetPower; }
        }

        public virtual double PVOverRangeTemperatureLower
        {
            // Adds ten degrees of margin beyond the range; for example, an InnerLRV of 50 gives
            // 40, and the upper property adds 10 the same way.
            get { return _controller.InnerLRV - 10; }
        }

        public virtual double PVOverRangeTemperatureUpper
        {
            get { return _controller.InnerURV + 10; }
        }

        /// <summary>
        /// The chained call sets ControllerType first, and then the body fills in the
        /// high-temperature defaults, which the protected constructor leaves at zero.
        /// </summary>
        internal ControllerFeature()
            : this(ControllerType.HighTemperatureDryBlock)
        {
            StableWarningLimit = DefaultConfig.H_WarnLimit;
            StabilityLowLimit = DefaultConfig.H_StableLowLimit;
            StabilityHightLimit = DefaultConfig.H_StableHighLimit;
            TargetToleranceLowerLimit = DefaultConfig.H_TargetToleranceLow;
            TargetToleranceUpperLimit = DefaultConfig.H_TargetToleranceHigh;
            MaxControlRate = 30.0f;
            MinControlRate = 0.01f;
            TempFieldDDTR = 0.5f;
            TempFieldTolerance = 0.02f;
            TempFieldDwellMinutes = 4;
            ControllerCalDwellMinutes = 10;
        }

        protected ControllerFeature(ControllerType type)
        {
            ControllerType = type;
        }

        /// <summary>
        /// 温场校准点：控制器量程内的默认点
        /// </summary>
        public virtual float[] TempFieldSetpoints()
        {
            // Reuses the PV points, so each call returns a newly built three-value array.
            return PVSetpoints();
        }

        /// <summary>
        /// PV校准点：控制器量程的下限、中点与上限
        /// </summary>
        public virtual float[] PVSetpoints()
        {
            float lrv = _controller.InnerLRV;
            float urv = _controller.InnerURV;
            // The midpoint rounds half to even: 50 and 651 average to 350.5, which becomes 350.
            return new float[] { lrv, (float)Math.Round((lrv + urv) / 2), urv };
        }

        /// <summary>
        /// This does nothing in this class; only an override changes stored setpoints.
        /// </summary>
        public virtual void ResetTempCalSetpoints(float[] setpoints, int[] facDDIndexs)
        {
        }
    }
}
