namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The errors of a run's process points: the largest error against the tolerance, the largest hysteresis (rising
    /// against falling) and the repeatability.
    /// </summary>
    public class MultiErrorResults
    {
        public ErrorResult MaxError { get; set; }
        public ErrorResult MaxHysteresis { get; set; }
        public ErrorResult RepeatabilityError { get; set; }

        /// <summary>
        /// Passed when no point's error is over its tolerance.
        /// </summary>
        public bool IsPassed
        {
            get { return !MaxError.IsOver; }
        }

        public MultiErrorResults()
        {
            MaxError = ErrorResult.Empty;
            MaxHysteresis = ErrorResult.Empty;
            RepeatabilityError = ErrorResult.Empty;
        }
    }
}
