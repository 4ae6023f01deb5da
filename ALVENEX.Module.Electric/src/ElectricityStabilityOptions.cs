/*
 * Bundles a stability tolerance and a stabilization time, with presets for electrical and
 * temperature channels and an empty preset built from -1 values. The tolerance is stored in
 * Celsius, and StabilityTolerance converts it to and from the current system temperature unit on
 * every access, so the same object reads differently after that unit changes. Clone, Equals and
 * the equality operators all go through that converted property. As a result, comparisons depend
 * on the unit in effect when they run.
 */
using ALVENEX.Core.Settings;

namespace ALVENEX.Module.Electric
{
    public class ElectricityStabilityOptions
    {
        /// <summary>
        /// 电量稳定默认容差
        /// </summary>
        public const double ELECTRICAL_STABILITY_TOLERANCE = 0.005;

        /// <summary>
        /// 电量稳定默认稳定时间.
        /// </summary>
        public const float ELECTRICAL_STABILIZATION_TIME = 0.05f;

        /// <summary>
        /// 温度通道的稳定时间默认最小容差.
        /// </summary>
        public const double TEMP_MIN_STABILITY_TOLERANCE = 0.01;

        /// <summary>
        /// 最小稳定时间.
        /// </summary>
        public const int TEMP_MIN_STABILIZATION_TIME = 1;

        /// <summary>
        /// 最大稳定时间.
        /// </summary>
        public const int TEMP_MAX_STABILIZATION_TIME = 120;

        #region 成员
        //容差值
        private double _stabilityTolerance = TEMP_MIN_STABILITY_TOLERANCE;
        //稳定时间
        private float _stabilizationTime = TEMP_MIN_STABILIZATION_TIME;

        /// <summary>
        /// 获取或设置容差值(摄氏度）.
        /// </summary>
        public double StabilityToleranceCelsius
        {
            get { return _stabilityTolerance; }
            set { _stabilityTolerance = value; }
        }

        /// <summary>
        /// 获取或设置容差值.
        /// </summary>
        public double StabilityTolerance
        {
            // The Diff conversion functions are used in both directions because the tolerance is a
            // temperature difference rather than an absolute temperature.
            get { return SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(StabilityToleranceCelsius, SystemSettings.SystemTemperatureUnit); }
            set { StabilityToleranceCelsius = SelreFen.Application.Core.TemperatureUnit.ConvertDiffToCelsius(value, SystemSettings.SystemTemperatureUnit); }
        }

        /// <summary>
        /// 获取或设置稳定时间.
        /// </summary>
        public float StabilizationTime
        {
            get { return _stabilizationTime; }
            set 
            { 
                _stabilizationTime= value; 
            }
        }

        #endregion

        /// <summary>
        /// The tolerance argument is taken in the current system unit and is stored in Celsius
        /// through the StabilityTolerance setter.
        /// </summary>
        public ElectricityStabilityOptions(double tolerance, float timeMin)
        {
            StabilityTolerance = tolerance;
            // The time is stored as given; the minimum and maximum time constants are not applied
            // here, which is how the -1 empty preset can exist.
            StabilizationTime = timeMin;
        }

        /// <summary>
        /// Leaves the field defaults of a 0.01 Celsius tolerance and a time of 1; being private,
        /// only code inside this class can call it.
        /// </summary>
        ElectricityStabilityOptions()
        {
        }

        /// <summary>
        /// 复制方法
        /// </summary>
        /// <returns></returns>
        public ElectricityStabilityOptions Clone()
        {
            // Passes the tolerance in the system unit and the constructor converts it back to
            // Celsius, so the copy holds the same Celsius value up to rounding in that round trip.
            return new ElectricityStabilityOptions(this.StabilityTolerance, this.StabilizationTime);
        }

        #region 运算符重载
        public override bool Equals(object obj)
        {
            ElectricityStabilityOptions channelparams = obj as ElectricityStabilityOptions;

            // Uses exact float and double equality on the unit-converted values, so tolerances
            // that differ only by conversion rounding compare unequal.
            if (channelparams != null  
                && StabilizationTime == channelparams.StabilizationTime
                && StabilityTolerance == channelparams.StabilityTolerance)
                return true;
            return false;
        }

        public static bool operator ==(ElectricityStabilityOptions config1, ElectricityStabilityOptions config2)
        {
            // If either side is null, the result is true only when both are null; otherwise the
            // runtime types must match exactly before Equals is consulted.
            if (object.Equals(config1, null) || object.Equals(config2, null))
                return object.Equals(config1, config2);
            else
                if (config1.GetType() == config2.GetType())
                    return config1.Equals(config2);
            else
                return false;
        }

        public static bool operator !=(ElectricityStabilityOptions config1, ElectricityStabilityOptions config2)
        {
            // Exact negation of the == operator, following the same null and type rules.
            if (object.Equals(config1, null) || object.Equals(config2, null))
                return !object.Equals(config1, config2);
            else
                if (config1.GetType() == config2.GetType())
                    return !config1.Equals(config2);
            else
                return true;
        }
        #endregion

        #region 预设型号
        /// <summary>
        /// 无参数.
        /// </summary>
        public static ElectricityStabilityOptions EmtryOptions = new ElectricityStabilityOptions(-1, -1);
        /// <summary>
        /// 电量参数
        /// </summary>
        public static ElectricityStabilityOptions ElectricalOptions = new ElectricityStabilityOptions(ELECTRICAL_STABILITY_TOLERANCE, ELECTRICAL_STABILIZATION_TIME);
        /// <summary>
        /// 温度参数
        /// </summary>
        public static ElectricityStabilityOptions TemperatureOptions = new ElectricityStabilityOptions(TEMP_MIN_STABILITY_TOLERANCE, TEMP_MIN_STABILIZATION_TIME);
        #endregion

    }
}
