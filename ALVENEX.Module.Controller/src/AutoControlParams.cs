/*
 * Carries one control status and its PID gains as values fixed at construction.
 */
namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 半自动控制参数（kd为摄氏温差）
    /// </summary>
    public class AutoControlParams
    {
        public ControlStatus Status { get; private set; }
        public float Kp { get; private set; }
        public float Ki { get; private set; }
        public float Kd { get; private set; }

        /// <summary>
        /// The private setters leave this constructor as the only place the values are set.
        /// </summary>
        public AutoControlParams(ControlStatus status, float kp, float ki, float kd)
        {
            Status = status;
            Kp = kp;
            Ki = ki;
            Kd = kd;
        }
    }
}
