/*
 * Holds the default dwell time plus two parallel sets of Celsius limits, prefixed L_ and H_. Each
 * set gives a warning limit, bounds for stability and target tolerance, and defaults.
 */
namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制器默认配置（摄氏温度）
    /// </summary>
    public static class DefaultConfig
    {
        /// <summary>
        /// 默认稳定时间（分钟）
        /// </summary>
        public const float DwellTime = 5f;

        public const float L_WarnLimit = 0.1f;
        public const float L_StableLowLimit = 0.005f;
        public const float L_StableHighLimit = 1.0f;
        public const float L_TargetToleranceLow = 0.01f;
        public const float L_TargetToleranceHigh = 5.0f;
        /// <summary>
        /// Each default lies within its bounds: 0.05 between 0.005 and 1.0, and 0.1 between 0.01
        /// and 5.0. The H_ set keeps the same relation.
        /// </summary>
        public const float L_DefaultStable = 0.05f;
        public const float L_DefaultTargetTolerance = 0.1f;

        public const float H_WarnLimit = 0.2f;
        public const float H_StableLowLimit = 0.01f;
        public const float H_StableHighLimit = 2.0f;
        public const float H_TargetToleranceLow = 0.05f;
        public const float H_TargetToleranceHigh = 10.0f;
        public const float H_DefaultStable = 0.1f;
        public const float H_DefaultTargetTolerance = 0.5f;
    }
}
