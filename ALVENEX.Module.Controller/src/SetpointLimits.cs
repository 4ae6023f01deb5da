/*
 * Holds an optional lower and upper bound for a setpoint in degrees Celsius, and can copy all
 * three values from another instance.
 */
namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 设定点限制（摄氏温度）
    /// </summary>
    public class SetpointLimits
    {
        /// <summary>
        /// 是否启用限制
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 下限
        /// </summary>
        public double Lower { get; set; }

        /// <summary>
        /// 上限
        /// </summary>
        public double Upper { get; set; }

        public SetpointLimits()
        {
        }

        /// <summary>
        /// Copies field by field, so later changes to src do not affect this instance; a null src
        /// throws when its properties are read.
        /// </summary>
        public SetpointLimits(SetpointLimits src)
        {
            Enabled = src.Enabled;
            Lower = src.Lower;
            Upper = src.Upper;
        }
    }
}
