using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    ///     开关量检定结果
    /// </summary>
    public class SwitchErrorResults
    {
        /// <summary>
        ///     设定点误差
        /// </summary>
        public ErrorResult SetpointError { get; set; }

        /// <summary>
        ///     回撤误差
        /// </summary>
        public ErrorResult Deadband { get; set; }

        /// <summary>
        ///     重复性误差
        /// </summary>
        public ErrorResult RepeatabilityError { get; set; }

        /// <summary>
        ///     是否通过
        /// </summary>
        public bool IsPassed
        {
            // Only the setpoint error decides pass or fail; Deadband and RepeatabilityError do not
            // affect it. SetpointError must not be null here.
            get { return !SetpointError.IsOver; }
        }

        /// <summary>
        ///     无参数初始化
        /// </summary>
        public SwitchErrorResults()
        {
            // Starting from ErrorResult.Empty lets IsPassed be read before any result has been
            // assigned.
            SetpointError = ErrorResult.Empty;
            Deadband = ErrorResult.Empty;
            RepeatabilityError = ErrorResult.Empty;
        }
    }
}
