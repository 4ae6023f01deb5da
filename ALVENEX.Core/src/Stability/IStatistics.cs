namespace ALVENEX.Core.Stability
{
    /// <summary>
    /// A window over the ring buffer of a SampledData that keeps the statistics of the samples
    /// inside it and slides one place with every new sample.
    /// </summary>
    public interface IStatistics
    {
        /// <summary>
        /// Buffer index of the oldest sample in the window.
        /// </summary>
        int Start { get; }

        /// <summary>
        /// Buffer index of the newest sample in the window.
        /// </summary>
        int End { get; }

        int Count { get; }

        bool IsEmpty { get; }

        SampledData SampledData { get; }

        StatisticInfo StatisticInfo { get; }

        /// <summary>
        /// Attaches the window to data so that it ends at currentHead, keeping its size.
        /// </summary>
        void Update(SampledData data, int currentHead);

        void MoveForward();
    }
}
